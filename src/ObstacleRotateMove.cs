/*
 * ObstacleMove variant that moves toward its destination at speed and stops once within 0.1 units.
 * After end_time seconds stopped, it spawns end_effect if one is set and destroys itself.
 */
using UnityEngine;

public class ObstacleRotateMove : ObstacleMove
{
    [SerializeField]
    private float end_time = 20.0f;
    private bool isStop;
    private float stop_time;

    protected override void Move(GameObject destination)
    {
        if (isStop)
        {
            if ((Time.time - stop_time) > end_time)
            {
                if (end_effect != null)
                {
                    Instantiate(end_effect, transform.position, Quaternion.identity);
                }
                Destroy(gameObject);
            }
            return;
        }

        transform.position = Vector2.MoveTowards(transform.position, destination.transform.position, speed * Time.deltaTime);
        // A 0.1 threshold avoids needing an exact float match, and stop_time starts the end_time
        // countdown.
        if (Vector2.Distance(transform.position, destination.transform.position) < 0.1)
        {
            stop_time = Time.time;
            isStop = true;
        }
    }
}
