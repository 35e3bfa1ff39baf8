/*
 * ObstacleMove variant that ignores destination and bobs its local y along a sine wave with local
 * x held at 0.
 */
using UnityEngine;

public class ObstacleWaveMove : ObstacleMove
{
    public float wave_axcis_pos;
    public float wave_speed = 0.5f;
    public float wave_amplitude = 1.5f;
    public float wave_time_lag;
    
    protected override void Move(GameObject destination)
    {
        // wave_speed 0.5 gives a 2 s period, with y swinging by wave_amplitude around
        // wave_axcis_pos and shifted in time by wave_time_lag.
        float x = Mathf.Sin(2 * Mathf.PI * wave_speed * (Time.time + wave_time_lag)) * wave_amplitude + wave_axcis_pos;
        transform.localPosition = new Vector2(0, x);
    }
}
