/*
 * Places a bar using BlazeFace keypoints 2, 4 and 5 (taken here as nose and ears) each frame. It
 * centres the bar between the two ears, stretches its x scale to their distance and rotates it to
 * the ear-to-ear angle.
 */
using UnityEngine;

public class BarMove: MonoBehaviour
{
    [SerializeField]
    private GameObject Blaze;
    private BlazeFace blaze;
        
    // Start is called before the first frame update
    void Start()
    {
        blaze = Blaze.GetComponent<BlazeFace>();
    }

    void LateUpdate()
    {
        Vector2 pos_nose = new Vector2(blaze.x[2], blaze.y[2]);  
        Vector2 pos_r_ear = new Vector2(blaze.x[5], blaze.y[5]);
        Vector2 pos_l_ear = new Vector2(blaze.x[4], blaze.y[4]);
        ChangeBarParametar(pos_nose,pos_r_ear,pos_l_ear);
    }

    private void ChangeBarParametar(Vector2 pos_nose, Vector2 pos_r_ear, Vector2 pos_l_ear)
    {
        // The midpoint of the ears is the bar's centre, e.g. ears at (0.4, 0.6) and (0.6, 0.6)
        // give (0.5, 0.6).
        Vector2 pos_bar = (pos_r_ear+pos_l_ear)/2;
        ChangePosition(pos_bar);
        ChangeWidth(pos_r_ear, pos_l_ear);
        // Both ears are passed, so the angle is of the vector from the left ear to the right ear.
        ChangeRotation(pos_r_ear, pos_l_ear);
    }
    private void ChangePosition(Vector2 pos_bar)
    {    
        // Subtracting 0.5 and scaling by 10 maps input 0.5 to 0 and 0.7 to 2 in world units, so
        // (0.5, 0.6) lands at (0, 1).
        pos_bar.x-=0.5f;
        pos_bar.y-=0.5f;
        transform.position = pos_bar*10;
    }
    private void ChangeWidth(Vector2 pos_r_ear, Vector2 pos_l_ear)
    {
        float bar_width;
        Vector3 scale = transform.lossyScale;
        // An ear distance of 0.2 gives a bar width of 2.
        bar_width = Vector2.Distance(pos_r_ear,pos_l_ear)*10;
        scale.x = bar_width;
        transform.localScale = scale;
    }
    private void ChangeRotation(Vector2 pos_bar, Vector2 pos_nose)
    {
        Vector3 rotation = transform.eulerAngles;
        float angle = CalculateAngle(pos_bar, pos_nose);
        rotation.z = angle;
        transform.eulerAngles = rotation;
    }
    private float CalculateAngle(Vector2 pos1, Vector2 pos2)
    {
        Vector2 dt = pos1-pos2;
        float angle = Mathf.Atan2(dt.y, dt.x)*Mathf.Rad2Deg;
        Debug.Log("angle");
        Debug.Log(angle);

        return angle;
    }
}
