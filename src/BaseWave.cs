/*
 * Shared base for waves: Start caches the RoutPtManager from "RoutePt", and subclasses set isEnd
 * when finished.
 */
using UnityEngine;

public class BaseWave : MonoBehaviour
{
    protected RoutPtManager rote_pt_maganer;
    public bool isEnd;

    protected virtual void Start()
    {
        GameObject route = GameObject.Find("RoutePt");
        rote_pt_maganer = route.GetComponent<RoutPtManager>();
    }

    protected virtual void LateUpdate()
    {
    }
}
