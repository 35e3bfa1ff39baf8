/*
 * Turns an obstacle toward the Player for preparation_time seconds, then flies it straight in the
 * direction it faces until it is more than 10 units from the world origin. Rotation and motion
 * share the same angle offsets. isY makes the local up axis the front. isRightPosition mirrors the
 * object in x and turns it by 180 degrees.
 */
using UnityEngine;

public class ObstacleChasingMove : MonoBehaviour
{
    protected GameObject target;

    public float speed = 0.75f;

    /// <summary>
    /// Degrees per second that Rotate may turn.
    /// </summary>
    public float rotate_speed = 1f;

    public float start_time;
    public float preparation_time = 2f;

    public bool isY, isRightPosition;

    [SerializeField]
    protected GameObject end_effect; // To produce when triggered the end point

    // Start is called before the first frame update
    virtual protected void Start()
    {
        target = GameObject.Find("Player");
        start_time = Time.time;

        if (isRightPosition) ChangeDirection();
    }

    virtual protected void LateUpdate() {
        if((Time.time - start_time) < preparation_time) {
            Rotate();
        } else {
            Move();
        }
    }

    // Aim the player
    virtual protected void Rotate() {
        Vector3 angle;
        float current_angle;
        float target_angle;

        float max_angle;

        angle = transform.eulerAngles;
        current_angle = angle.z;
        target_angle = CalculateAngle(target.transform.position, transform.position);

        // Takes the short way around. For example, current 350 and target 10 differ by 340, so the
        // target becomes 370 and the object turns +20 rather than -340.
        if (Mathf.Abs(current_angle - target_angle) > 180) {
            if (current_angle > target_angle) {
                target_angle += 360;
            } else {
                current_angle += 360;
            }
        }

        // Steps at most max_angle per frame and snaps to the target once within one step, so it
        // doesn't oscillate.
        max_angle = rotate_speed * Time.deltaTime;
        if (current_angle - target_angle > max_angle) {
            angle.z -= max_angle;
        } else if (current_angle - target_angle < -max_angle) {
            angle.z += max_angle;
        } else {
            angle.z = target_angle;
        }

        transform.eulerAngles = angle;
    }

    // Calculate the angle between GameObject and EndPoint
    protected float CalculateAngle(Vector2 pos1, Vector2 pos2) {
        Vector2 distance;
        float angle;

        distance = pos1 - pos2;
        // Atan2 gives -180 to 180 degrees. The wrap below maps it to 0 to 360, the range
        // eulerAngles.z uses.
        angle = Mathf.Atan2(distance.y, distance.x) * Mathf.Rad2Deg;

        if (angle < 0) {
            angle += 360;
        }

        if (isY) {
            angle -= 90;
            if (angle < 0) {
                angle += 360;
            }
        }

        if (isRightPosition) {
            angle -= 180;
            if (angle < 0) {
                angle += 360;
            }
        }

        return angle;
    }

    // Move GameObject in the direction of its head.
    virtual protected void Move() {
        float angle;
        Vector3 move_pos;

        angle = transform.eulerAngles.z;

        if (isY) {
            // Undoes the offsets that CalculateAngle applied, turning the z rotation back into a
            // world heading.
            angle += 90;
        }

        if (isRightPosition) {
            angle -= 180;
        }

        angle *= Mathf.Deg2Rad;

        move_pos = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);

        transform.position += move_pos * speed * Time.deltaTime;

        // Distance is measured from the world origin, not from the start point.
        if(transform.position.magnitude > 10f) {
            if (end_effect != null) {
                Instantiate(end_effect, transform.position, Quaternion.identity);
            }
            Destroy(gameObject);
        }
    }

    // Horizontally invert
    virtual protected void ChangeDirection() {
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }
}
