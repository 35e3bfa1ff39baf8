/*
 * Wave that spawns a gate_squares_obstacle every interval_time seconds, sending it from point 4 of
 * route list 0 to point 4 of list 1. After end_time seconds from its start it sets isEnd and
 * destroys itself.
 */
using UnityEngine;

public class GateSquaresWave : BaseWave
{
    [SerializeField]
    private int end_time = 30;
    [SerializeField]
    private float interval_time = 7.5f;
    [SerializeField]
    private GameObject gate_squares_obstacle;
    private float time;
    private float pre_time;
    private  float start_time;

    protected override void Start()
    {
        base.Start();
        start_time = Time.time;
    }

    protected override void LateUpdate()
    {
        if ((Time.time - start_time > end_time))
        {
            isEnd = true;
            Destroy(gameObject);
            return;
        }
        // pre_time starts at 0 from game start, so a wave starting after 7.5 s spawns at once on
        // its first LateUpdate.
        time = Time.time - pre_time;

        if (time > interval_time)
        {
            GenerateObstacle();
            pre_time = Time.time;
        }
    }

    private void GenerateObstacle()
    {
        // Each pair is {list, point} into RoutPtManager.route_pt, at the same height on both
        // sides.
        int[] pt_1 = {0, 4};
        int[] pt_2 = {1, 4};
        GameObject[] points = rote_pt_maganer.SetRoute(pt_1, pt_2);
        GameObject obj = Instantiate(gate_squares_obstacle,
                                     points[0].transform.position,
                                     Quaternion.identity);
        ObstacleMove move_script = obj.GetComponent<ObstacleMove>();

        move_script.end_pt = points[1];

    }
}
