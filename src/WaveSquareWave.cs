/*
 * Spawns pairs of wave-square obstacles in lanes obstacle_pos1 and obstacle_pos2 at randomized
 * intervals, each pair with a larger wave lag, and ends itself after end_time seconds.
 */
using UnityEngine;

public class WaveSquareWave : BaseWave
{
    [SerializeField] private GameObject wave_squares_obstacle;
    [SerializeField] private int obstacle_pos1 = 2;
    [SerializeField] private int obstacle_pos2 = 7;
    [SerializeField] private float interval_time = 2.0f;
    [SerializeField] private float value_lag = 0.15f;
    [SerializeField] private int end_time = 15;

    private float time;
    private float start_time;
    private float pre_time, lag;

    protected override void Start()
    {
        base.Start();
        start_time = Time.time;
    }

    protected override void LateUpdate()
    {
        void GenerateObstacle(int[] s, int[] e)
        {
            GameObject[] obstacle_pts = rote_pt_maganer.SetRoute(s, e);
            GameObject obj = Instantiate(wave_squares_obstacle, obstacle_pts[0].transform.position, Quaternion.identity);
            obj.GetComponent<ObstacleMove>().end_pt = obstacle_pts[1];
            obj.transform.GetChild(0).gameObject.GetComponent<ObstacleWaveMove>().wave_time_lag = lag;
        }

        if (Time.time - start_time > end_time)
        {
            isEnd = true;
            Destroy(this.gameObject);
            return;
        }
        else
        {
            time = Time.time - pre_time;
            if (time > interval_time)
            {
                // Once the interval has passed, a pair spawns only when the overshoot reaches
                // Random.value: with an interval of 2, a frame at 2.3 s spawns with about a 30%
                // chance, and an overshoot of 1 s or more always spawns.
                if (time - interval_time < Random.value)
                {
                    return;
                }
                int[] start = { 0, obstacle_pos1 };
                int[] end = { 1, obstacle_pos1 };
                GenerateObstacle(start, end);
                start[1] = obstacle_pos2;
                end[1] = obstacle_pos2;
                GenerateObstacle(start, end);
                // With the default value_lag, the lag runs 0, 0.15, 0.30 and so on, one step per
                // pair.
                lag += value_lag;
                pre_time = Time.time;
            }
        }
    }
}
