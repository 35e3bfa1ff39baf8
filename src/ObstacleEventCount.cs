/*
 * Counts down interval_time on a text label. Each time it runs out, it spawns an obstacle and an
 * effect at this position; with isOnce it removes itself after the first spawn.
 */
using TMPro;
using UnityEngine;

public class ObstacleEventCount : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI count_text;
    float time;
    [SerializeField]
    float interval_time = 4f;

    [SerializeField]
    GameObject generate_obstacle;
    [SerializeField]
    GameObject event_effect;

    public bool isOnce;

    // Start is called before the first frame update
    void Start()
    {
        time = interval_time;
    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime;
        // Shows whole seconds left, rounded down: 3.98 displays 3.
        float tmp = Mathf.Floor(time);
        count_text.text = tmp.ToString("F0");

        if (time < 0f) {
            Instantiate(generate_obstacle, transform.position, Quaternion.identity);
            Instantiate(event_effect, transform.position, Quaternion.identity);
            if (isOnce) {
                Destroy(this.gameObject);
            }

            // Resets instead of carrying over the overshoot.
            time = interval_time;
        }
    }
}
