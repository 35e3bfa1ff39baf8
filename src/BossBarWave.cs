/*
 * Wave that spawns a single boss_bar at (-10, 4) when it starts, then after end_time seconds sets
 * isEnd and destroys itself.
 */
using UnityEngine;

public class BossBarWave : BaseWave
{
    [SerializeField]
    private int end_time = 30;
    private float time;
    private  float start_time;
    [SerializeField]
    private GameObject boss_bar;

    protected override void Start()
    {
        base.Start();
        start_time = Time.time;
        GenerateObstacle();
    }

    protected override void LateUpdate()
    {
        // The strict comparison ends the wave on the first frame after end_time seconds (30 by
        // default).
        if ((Time.time - start_time > end_time))
        {
            isEnd = true;
            Destroy(gameObject);
        }
    }

    private void GenerateObstacle()
    {
        GameObject obj = Instantiate(boss_bar,
                                     new Vector2(-10f, 4),
                                     Quaternion.identity);

    }
}
