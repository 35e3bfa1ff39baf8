/*
 * After a preparation_time delay, moves an obstacle straight toward end_pt at speed units per
 * second and optionally spins it. On arrival it destroys the obstacle, with an optional effect.
 * Subclasses override Move or Rotate to change the path.
 */
using UnityEngine;

public class ObstacleMove : MonoBehaviour
{
    public float speed = 0.5f;  // Move speed towards DestinationPoint

    public GameObject end_pt;  // DestinationPoint object

    public float RotateSpeed = 0.1f;
    public bool isRotate;
    public bool isRightPosition;

    /// <summary>
    /// Seconds after Start before the obstacle begins moving.
    /// </summary>
    public float preparation_time = 0.5f;
    float start_time;

    [SerializeField]
    protected GameObject end_effect; // To produce when triggered the end point

    // Start is called before the first frame update
    virtual protected void Start()
    {
        start_time = Time.time;

        if (isRightPosition) ChangeDirection();
    }

    virtual protected void LateUpdate() {
        if((Time.time - start_time) < preparation_time) return;
        Move(end_pt);
        if (isRotate) Rotate();
    }

    virtual protected void Move(GameObject destination) {
        // MoveTowards never overshoots, so the object reaches the point and meets the 0.1 check
        // below.
        transform.position = Vector2.MoveTowards(transform.position,
                                                destination.transform.position,
                                                speed * Time.deltaTime);

        if (Vector2.Distance(transform.position, destination.transform.position) < 0.1) {
            if (end_effect != null) {
                Instantiate(end_effect, transform.position, Quaternion.identity);
            }
            // Destroy takes effect at the end of the frame, so Rotate in LateUpdate still runs
            // once.
            Destroy(this.gameObject);
        }
    }

    virtual protected void Rotate() {
        // RotateSpeed is in degrees per second about the world z axis.
        transform.Rotate(0, 0, RotateSpeed * Time.deltaTime, Space.World);
    }

    private void ChangeDirection() {
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }
}
