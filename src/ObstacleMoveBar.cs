/*
 * On start, looks up the RoutPtManager on "RoutePt" and the object named "Player"; LateUpdate does
 * nothing.
 */
using UnityEngine;

public class ObstacleMoveBar : MonoBehaviour
{
    private GameObject target;
    private RoutPtManager rote_pt_maganer;

    void Start()
    {
        GameObject route = GameObject.Find("RoutePt");
        rote_pt_maganer = route.GetComponent<RoutPtManager>();
        target = GameObject.Find("Player");
    }

    private void LateUpdate()
    {
    }
}
