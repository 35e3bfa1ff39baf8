/*
 * Every interval_time seconds, spawns num_generate obstacles picked at random from
 * generate_obstacles, each on a random route, and after end_time seconds sets isEnd and destroys
 * itself. Each spawned obstacle gets its settings from whichever of ObstacleMove or
 * ObstacleChasingMove it carries.
 */
using UnityEngine;

public class RandomWave : BaseWave
{
    [SerializeField] private GameObject[] generate_obstacles;
    [SerializeField] private int end_time = 60;
    [SerializeField] private float interval_time = 3.0f;
    [SerializeField] private int num_generate = 2;


    private int num_generate_obstacles;
    private float time;
    private float pre_time, start_time;

    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();
        // A fixed seed makes the global generator repeat the same picks on each run, unless other
        // code draws from it in between.
        Random.InitState(58);
        num_generate_obstacles = generate_obstacles.Length;
        start_time = Time.time;
    }

    // Update is called once per frame
    protected override void LateUpdate()
    {
        if (Time.time - start_time > end_time)
        {
            isEnd = true;
            Destroy(this.gameObject);
            return;
        }
        else
        {
            // pre_time starts at 0, not start_time, so a wave created 10 s into the scene spawns
            // its first batch on its first LateUpdate.
            time = Time.time - pre_time;
            if (time > interval_time)
            {
                for (int i = 0; i < num_generate; ++i)
                {
                    RandomGenerateObstacle();
                }
                pre_time = Time.time;
            }
        }
    }

    void RandomGenerateObstacle()
    {
        GameObject[] points = rote_pt_maganer.SetRandamRoute();
        int generate_no = Random.Range(0, num_generate_obstacles);
        GameObject generate_obj = Instantiate(generate_obstacles[generate_no], points[0].transform.position, Quaternion.identity);
        SetObstacleStatus(generate_obj, points);
    }

    void SetObstacleStatus(GameObject obj, GameObject[] points)
    {
        //壁障害物
        try
        {
            // If the object has no ObstacleMove, setting its fields throws and control drops to
            // the ObstacleChasingMove branch; an x above 0 marks a spawn on the right side.
            ObstacleMove obstacle = obj.GetComponent<ObstacleMove>();
            obstacle.end_pt = points[1];
            obstacle.isRotate = true;
            //rightだったら
            if (obj.transform.position.x > 0)
            {
                obstacle.isRightPosition = true;
            }
        }
        //ドット障害物
        catch (System.Exception)
        {
            try
            {
                ObstacleChasingMove obstacle = obj.GetComponent<ObstacleChasingMove>();
                if (obj.transform.position.x > 0)
                {
                    obstacle.isRightPosition = true;
                }
                return;
            }
            catch (System.Exception)
            {
                return;
            }
        }
    }
}
