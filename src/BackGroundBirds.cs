/*
 * Spawns background obstacles on a timer along random routes. In LateUpdate, once more than
 * interval_time seconds have passed since the last batch, it spawns num_generate obstacles. For
 * each one it asks the RoutPtManager on the "RoutePt" object for a random start/end pair,
 * instantiates a random prefab at the start point and gives the end point to its ObstacleMove.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class BackGroundBirds : MonoBehaviour
{
    [SerializeField]
    private RoutPtManager rote_pt_maganer;
    [SerializeField]
    private GameObject[] generate_obstacles;
    private int num_generate_obstacles;
    private float time;

    [SerializeField]
    private float interval_time = 3.0f;
    [SerializeField]
    private int num_generate = 2;

    private float pre_time;

    void Start()
    {
        GameObject route = GameObject.Find("RoutePt");
        rote_pt_maganer = route.GetComponent<RoutPtManager>();
        // Seeds Unity's shared random generator with a fixed value, so prefab picks repeat for the
        // same order of calls. RoutPtManager and EventObjectsWave seed the same global generator
        // in their own Start.
        Random.InitState(58);
        num_generate_obstacles = generate_obstacles.Length;
    }

    private void LateUpdate()
    {
        // pre_time starts at 0, so the first batch comes once Time.time passes interval_time (3 s
        // by default).
        time = Time.time - pre_time;

        if (time > interval_time)
        {
            for (int i = 0; i < num_generate; i++)
            {
                RandomGenerateObstacle();
            }
            pre_time = Time.time;
        }
    }

    private void RandomGenerateObstacle()
    {
        GameObject[] points = rote_pt_maganer.SetRandamRoute();
        // The int Range gives an index from 0 to Length - 1.
        int rand_num = Random.Range(0, num_generate_obstacles);
        GameObject obj = Instantiate(generate_obstacles[rand_num],
                                     points[0].transform.position,
                                     Quaternion.identity);
        SetObstacleStatus(obj, points);
    }

    private void SetObstacleStatus(GameObject obj, GameObject[] points)
    {
        // A prefab without ObstacleMove throws here, the exception is caught, and the obstacle is
        // left as spawned.
        try
        {
            ObstacleMove move_script = obj.GetComponent<ObstacleMove>();

            move_script.end_pt = points[1];
            move_script.isRotate = false;
            // A spawn point right of the world origin marks the obstacle as coming from the right.
            if (obj.transform.position.x > 0)
            {
                move_script.isRightPosition = true;
            }
            return;
        }
        catch (Exception)
        {
            return;
        }
    }
}
