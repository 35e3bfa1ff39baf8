using UnityEngine;

/// <summary>
/// Destroys its own GameObject once display_time seconds have passed since Start, so a spawned
/// effect cleans itself up.
/// </summary>
public class EffectManager : MonoBehaviour
{
    [SerializeField]
    private float display_time = 1f;  // This one will determine the duration of the effect

    private float start_time;  // The time when EffectManager was triggered

    // Start is called before the first frame update
    void Start()
    {
        start_time = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        EffectTimer();
    }

    private void EffectTimer() {
        // The effect is removed after display_time seconds have passed.
        if ((Time.time - start_time) > display_time) {
            Destroy(this.gameObject);
        }
    }
}
