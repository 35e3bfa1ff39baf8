/*
 * Moves an obstacle back and forth between point height of route list 0 and the same point of list
 * 1, spinning if isRotate is set. Start resolves both points through RoutPtManager, so height must
 * be set before Start and be a valid index in both lists.
 */
using UnityEngine;

public class ObstacleRoundTripMove : MonoBehaviour
{
    protected RoutPtManager rote_pt_maganer;
    protected GameObject[] target_pts;
    /// <summary>
    /// Starts at 0, so the first leg heads to list 0's point.
    /// </summary>
    protected int target_pt_index;
    public float rotate_speed = 1.0f;
    public bool isRotate;
    public float speed = 0.75f;
    public int height;

    protected virtual void Start()
    {
        GameObject route = GameObject.Find("RoutePt");
        rote_pt_maganer = route.GetComponent<RoutPtManager>();

        int[] pt_1 = { 0, height };
        int[] pt_2 = { 1, height };
        target_pts = rote_pt_maganer.SetRoute(pt_1, pt_2);
    }

    protected virtual void LateUpdate()
    {
        Move();
        if (isRotate)
        {
            Rotate();
        }
    }

    protected virtual void Move()
    {
        transform.position = Vector2.MoveTowards(transform.position, target_pts[target_pt_index].transform.position, speed * Time.deltaTime);
        // Within 0.1 units of the target, the index flips between 0 and 1 to reverse direction.
        if (Vector2.Distance(transform.position, target_pts[target_pt_index].transform.position) < 0.1)
        {
            if (target_pt_index == 0)
            {
                target_pt_index = 1;
            }
            else
            {
                target_pt_index = 0;
            }
        }
    }
    
    protected virtual void Rotate()
    {
        // rotate_speed is in degrees per second about the world z axis.
        transform.Rotate(0,0,rotate_speed * Time.deltaTime, Space.World);
    }
}
