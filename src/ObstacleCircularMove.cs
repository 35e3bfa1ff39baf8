/*
 * Replaces travel to end_pt with motion on an ellipse around the parent's origin.
 */
using UnityEngine;

public class ObstacleCircularMove : ObstacleMove
{
    public float circlar_speed = 0.5f;

    public float circle_x_radius = 1.5f;
    public float circle_y_radius = 1.5f;

    // Add circular motion
    protected override void Move(GameObject destination) {
        // circlar_speed is in turns per second, so 0.5 completes a loop every 2 s.
        float pos_y = Mathf.Sin(2f * Mathf.PI * circlar_speed * Time.time) * circle_y_radius;
        float pos_x = Mathf.Cos(2f * Mathf.PI * circlar_speed * Time.time) * circle_x_radius;

        transform.localPosition = new Vector2(pos_x, pos_y);
    }
}
