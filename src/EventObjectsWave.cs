/*
 * Wave that drops stop_eventer objects until end_time seconds after its start. Every interval_time
 * seconds it places num_generate of them at random whole-number cells from -4 to 4 on both axes
 * and marks each ObstacleEventCount as isOnce. When time runs out it sets isEnd and destroys
 * itself.
 */
using UnityEngine;

public class EventObjectsWave : BaseWave
{
    [SerializeField]
    private int end_time = 30;
    [SerializeField]
    private float interval_time = 2.0f;
    [SerializeField]
    private int num_generate = 2;
    [SerializeField]
    private GameObject stop_eventer;
    private float time;
    private float pre_time;
    private  float start_time;

    protected override void Start()
    {
        base.Start();
        start_time = Time.time;
        // Reseeds the shared generator, so the cell sequence repeats for the same order of calls.
        Random.InitState(58);
    }

    protected override void LateUpdate()
    {
        if ((Time.time - start_time > end_time))
        {
            isEnd = true;
            Destroy(gameObject);
            // Returning skips spawning on the ending frame, since Destroy only takes effect at the
            // end of the frame.
            return;
        }
        // pre_time starts at 0 and is measured from game start, not wave start, so a wave that
        // begins later than interval_time spawns its first batch on its first LateUpdate.
        time = Time.time - pre_time;

        if (time > interval_time)
        {
            for (int i = 0; i < num_generate; i++)
            {
                GenerateEventer();
            }
            pre_time = Time.time;
        }
    }

    private void GenerateEventer()
    {
        Vector2 position;
        // The int Range gives whole cells from -4 to 4.
        position.x = Random.Range(0, 9) - 4;
        position.y = Random.Range(0, 9) - 4;
        GameObject obj = Instantiate(stop_eventer,
                                     position,
                                     Quaternion.identity);
        ObstacleEventCount script = obj.GetComponent<ObstacleEventCount>();
        script.isOnce = true;
    }
}
