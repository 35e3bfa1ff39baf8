/*
 * Moves this object each frame to keypoint num_point of BlazeFace, mapped into world units with x
 * mirrored.
 */
using UnityEngine;

public class HeadMove: MonoBehaviour
{
    [SerializeField]
    private GameObject Blaze;
    private BlazeFace blaze;
    [SerializeField]
    private int num_point; 
    private int index_x;
    private int index_y;

    private float x;
    private float y;

    // Start is called before the first frame update
    void Start()
    {
        index_x = num_point*3;
        index_y = num_point*3+1;
        blaze = Blaze.GetComponent<BlazeFace>();
    }

    void LateUpdate()
    {
        // Input 0.2 gives x = (2 - 5) * -1 = 3, and y 0.2 gives -3.
        x = (blaze.x[num_point]*10-5)*-1;
        y = blaze.y[num_point]*10-5;
        transform.position = new Vector2(x,y);
    }
}
