/*
 * Spawns obstacle prefabs loaded from Resources under Prefabs/ObstacleObject, placing them at
 * route points from a RoutPtManager. Start seeds Unity's random generator and places one
 * EventMoveSquare on a fixed route. The other methods place a named prefab on a random or fixed
 * route, set its ObstacleMove destination to the route's second point and may turn on rotation.
 */
using UnityEngine;

public class ObstacleGenerator : MonoBehaviour
{
    [SerializeField]
    GameObject RoutPtManager;
    RoutPtManager rote_pt_maganer;

    float interval_time = 2f;  // Determine the interval of generating obstacles

    float time;  // Time since the last obstacle generation
    float pre_time;
    float lag;

    // Start is called before the first frame update
    void Start()
    {
        this.rote_pt_maganer = RoutPtManager.GetComponent<RoutPtManager>();
        // A fixed seed makes the random routes repeat in the same order on every run.
        Random.InitState(58);

        string kind_obstacle;

        // Example of Obstacles
        kind_obstacle = "EventMoveSquare";
        int[] pt_up = {0, 4};
        int[] pt_bt = {1, 4};
        // Element 0 is the spawn point; this obstacle's destination is not set here.
        GameObject[] environment_route = rote_pt_maganer.SetRoute(pt_up, pt_bt);

        kind_obstacle = "Prefabs/ObstacleObject/" + kind_obstacle;
        // Resources.Load returns null when no prefab exists at that path, and Instantiate then
        // fails.
        GameObject tmp1 = Instantiate((GameObject)Resources.Load(kind_obstacle), environment_route[0].transform.position, Quaternion.identity);
    }

    void RandomGenerateObstacle() {
        string kind_obstacle;
        kind_obstacle = "Square";

        GameObject[] environment_route = rote_pt_maganer.SetRandamRoute();

        kind_obstacle = "Prefabs/ObstacleObject/" + kind_obstacle;
        GameObject obs1 = Instantiate((GameObject)Resources.Load(kind_obstacle), environment_route[0].transform.position, Quaternion.identity);
        ObstacleMove obs_move1 = obs1.GetComponent<ObstacleMove>();
        obs_move1.end_pt = environment_route[1];
        obs_move1.isRotate = true;
    }

    void RandomGenerateObstacle2() {
        string kind_obstacle;
        kind_obstacle = "Triangle";

        // Only a single point, so no end_pt is assigned for this kind.
        GameObject environment_route = rote_pt_maganer.SetRandamPt();            

        kind_obstacle = "Prefabs/ObstacleObject/" + kind_obstacle;
        GameObject obs1 = Instantiate((GameObject)Resources.Load(kind_obstacle), environment_route.transform.position, Quaternion.identity);
        ObstacleMove obs_move1 = obs1.GetComponent<ObstacleMove>();
    }

    void RandomGenerateObstacle3() {
        string kind_obstacle;
        kind_obstacle = "WaveSquare";

        GameObject[] environment_route = rote_pt_maganer.SetRandamRoute();

        kind_obstacle = "Prefabs/ObstacleObject/" + kind_obstacle;
        GameObject obs1 = Instantiate((GameObject)Resources.Load(kind_obstacle), environment_route[0].transform.position, Quaternion.identity);
        ObstacleMove obs_move1 = obs1.GetComponent<ObstacleMove>();
        obs_move1.end_pt = environment_route[1];
    }

    void GenerateObstacle(string kind_obstacle) {
        int[] pt_up = {0, 4};
        int[] pt_bt = {1, 4};
        GameObject[] environment_route = new GameObject[2];
        // The same fixed points as in Start, looked up one at a time.
        environment_route[0] = rote_pt_maganer.SetPt(pt_up);
        environment_route[1] = rote_pt_maganer.SetPt(pt_bt);

        kind_obstacle = "Prefabs/ObstacleObject/" + kind_obstacle;
        GameObject obs1 = Instantiate((GameObject)Resources.Load(kind_obstacle), environment_route[0].transform.position, Quaternion.identity);
        ObstacleMove obs_move1 = obs1.GetComponent<ObstacleMove>();
        obs_move1.end_pt = environment_route[1];
        obs_move1.isRotate = true;
    }
}
