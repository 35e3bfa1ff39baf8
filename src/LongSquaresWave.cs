/*
 * Spawns one rotating obstacle at Start on the route from (0,4) to (4,0), then after end_time
 * seconds sets isEnd and destroys its own object.
 */
using UnityEngine;

public class LongSquaresWave : BaseWave
{
    [SerializeField] private GameObject long_squares_obstacle;
    [SerializeField] private int end_time = 15;

    private float time;
    private float start_time;

    protected override void Start()
    {
        base.Start();
        start_time = Time.time;
        GenerateObstacle();
    }

    protected override void LateUpdate()
    {
        if (Time.time - start_time > end_time)
        {
            isEnd = true;
            Destroy(this.gameObject);
            return;
        }
        else return;
    }

    void GenerateObstacle()
    {
        int[] start = { 0, 4 };
        int[] end = { 4, 0 };
        // Element 0 of the returned points is used as the spawn position and element 1 as the
        // obstacle's end point.
        GameObject[] obstacle_pts = rote_pt_maganer.SetRoute(start, end);
        ObstacleMove obj = Instantiate(long_squares_obstacle, obstacle_pts[0].transform.position, Quaternion.identity).GetComponent<ObstacleMove>();
        obj.end_pt = obstacle_pts[1];
        obj.isRotate = true;
    }
}
