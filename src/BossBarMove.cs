/*
 * Moves the boss bar back and forth between two target points along x while following the Player's
 * y.
 */
using UnityEngine;

public class BossBarMove : ObstacleRoundTripMove
{
    protected GameObject player;

    // Start is called before the first frame update
    override protected void Start()
    {
        base.Start();

        // Looks up by name, so an object named exactly Player must exist when Start runs.
        player = GameObject.Find("Player");
    }

    // Move along with Player
    override protected void Move() {
        Vector2 destination;

        destination = new Vector2(target_pts[target_pt_index].transform.position.x, 
                                    player.transform.position.y);

        transform.position = Vector2.MoveTowards(transform.position,
                                                destination,
                                                speed * Time.deltaTime);

        // Only x decides arrival, since y keeps chasing the player. Within 0.1 of the target x, it
        // switches to the other point.
        if (Mathf.Abs(transform.position.x - target_pts[target_pt_index].transform.position.x) < 0.1) {
            if (target_pt_index == 0) {
                target_pt_index = 1;
            } else {
                target_pt_index = 0;        
            }
        }
    }

}
