/*
 * Holds the route point grid as lists of GameObjects, indexed by {list, point} pairs. SetRoute and
 * SetPt look points up. The random versions pick list 0 or 1 and point 0 to 8, and a random
 * route's start and end are always on different lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoutPtManager : MonoBehaviour
{
    public List<PointsList> route_pt = new List<PointsList>();
    
    void Start()
    {
        // Reseeds the shared generator, as other scripts also do with the same value in their
        // Start.
        Random.InitState(58);
    }
      
    public GameObject[] SetRoute(int[] start_pt, int[] end_pt)
    {      
        return new GameObject[2] {route_pt[start_pt[0]].point_list[start_pt[1]],
                                  route_pt[end_pt[0]].point_list[end_pt[1]]};
    }

    public GameObject[] SetRandamRoute()
    {      
        int[] start_index = new int[2];
        int[] end_index = new int[2];

        // The int Range leaves out its top, giving 0 or 1 for the side and 0 to 8 for the point.
        start_index[0] = Random.Range(0, 2);
        start_index[1] = Random.Range(0, 9);
        // With two lists, the loop redraws until end takes the other one, e.g. start list 0 forces
        // end list 1.
        do
        {
            end_index[0] = Random.Range(0, 2);
        } while (start_index[0] == end_index[0]);
        end_index[1] = Random.Range(0, 9);
        
        return SetRoute(start_index,end_index);
    }

    public GameObject SetPt(int[] pt)
    {
        // Indices beyond the configured lists throw.
        return route_pt[pt[0]].point_list[pt[1]];
    }
    
    public GameObject SetRandamPt()
    {      
        int[] start_index = new int[2];

        start_index[0] = Random.Range(0, 2);
        start_index[1] = Random.Range(0, 9);
        
        return SetPt(start_index);
    }
    
    /// <summary>
    /// Serializable so the inspector can edit the nested point arrays, which a plain jagged array
    /// would not show.
    /// </summary>
    [System.Serializable]
    public class PointsList
    {
        public GameObject[] point_list;
    }
}
