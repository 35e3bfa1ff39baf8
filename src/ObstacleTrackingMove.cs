/*
 * ObstacleChasingMove variant that only rotates during preparation_time. Afterwards it turns at
 * chase_rotate_speed and moves forward along its facing, then spawns end_effect and destroys
 * itself after end_time seconds.
 */
using UnityEngine;

public class ObstacleTrackingMove : ObstacleChasingMove
{
    public float end_time = 6.0f;
    public float chase_rotate_speed = 0.05f;

    protected override void LateUpdate()
    {
        if (Time.time - start_time < preparation_time)
        {
            Rotate();
            return;
        }
        rotate_speed = chase_rotate_speed;
        Rotate();
        Move();
    }

    protected override void Move()
    {
        // The z angle in degrees becomes a heading: +90 when isY, -180 when isRightPosition. For
        // example, 30° with isRightPosition gives -150°, moving left and down.
        float rad = this.transform.eulerAngles.z;

        if (isY) {
            rad+=90;
        }
        if (isRightPosition) {
            rad-=180;
        }
        rad *= Mathf.Deg2Rad;

        Vector3 speed_vec = new Vector3(Mathf.Cos(rad), Mathf.Sin(rad), 0);

        this.transform.position += speed_vec * speed * Time.deltaTime;
        
        if ((Time.time - start_time) > end_time)
        {
            if (end_effect != null)
            {
                Instantiate(end_effect, transform.position, Quaternion.identity);
            }
            Destroy(gameObject);
        }
    }

}
