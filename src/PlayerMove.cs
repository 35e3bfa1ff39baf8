/*
 * Drives the player from BlazeFace keypoints 2, 4 and 5 each frame. It moves toward the ears'
 * midpoint, mirrored in x and mapped to world units, at up to 30 units per second. It scales x and
 * y to the ear distance and rotates to the ear-to-ear angle.
 */
using UnityEngine;

public class PlayerMove: MonoBehaviour
{
    [SerializeField]
    private GameObject Blaze;
    private BlazeFace blaze;
    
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
        Vector2 pos_player = (pos_r_ear+pos_l_ear)/2;
        ChangePosition(pos_player);
        ChangeWidth(pos_r_ear, pos_l_ear);
        ChangeRotation( pos_l_ear,pos_r_ear);
    }

    private void ChangePosition(Vector2 pos_player)
    {    
        // A midpoint x of 0.3 becomes -0.2, then 0.2, then 2 in world units, and a y of 0.3
        // becomes -2.
        pos_player.x -= 0.5f;
        pos_player.x *= -1;

        pos_player.y -= 0.5f;
        transform.position = Vector2.MoveTowards(transform.position,
                                                 pos_player*10,
                                                 30 * Time.deltaTime);
    }

    private void ChangeWidth(Vector2 pos_r_ear, Vector2 pos_l_ear)
    {
        float player_size;
        Vector3 scale = transform.lossyScale;
        // An ear distance of 0.15 gives size 1.5 on both axes.
        player_size = Vector2.Distance(pos_r_ear,pos_l_ear)*10;
        scale.x = player_size;
        scale.y = player_size;
        transform.localScale = scale;
    }
    private void ChangeRotation(Vector2 pos_player, Vector2 pos_nose)
    {       
        Vector3 rotation = transform.eulerAngles;
        float angle = CalculateAngle(pos_player, pos_nose);
        // The angle is of the vector from the right ear to the left ear, in 0 to 360. It is
        // negated and shifted by -180, e.g. 10 becomes -190, which equals 170.
        rotation.z = angle/(-1) - 180;
        transform.eulerAngles = rotation;
    }
    private float CalculateAngle(Vector2 pos1, Vector2 pos2)
    {
        float angle;
        Vector2 dt = pos1-pos2;
        angle = Mathf.Atan2(dt.y, dt.x)*Mathf.Rad2Deg;
        // Negative atan2 results wrap into 0 to 360, e.g. -30 becomes 330.
        if(angle<0)angle+=360;

        return angle;
    }
}
