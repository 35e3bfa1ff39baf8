/*
 * Countdown shown before play. Time ticks down only while the player is within 5 units of the
 * origin on both axes, and the floored seconds are displayed. Once time drops below zero, it
 * activates the wave manager and removes itself.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CountUIManager : MonoBehaviour
{
    [SerializeField]
    private GameObject player;
    
    [SerializeField]
    private float time = 4.0f;
    [SerializeField]
    private TextMeshProUGUI count_text;
    [SerializeField]
    private GameObject wave_manager;

    void Update()
    {
        if (Mathf.Abs(player.transform.position.x) <5 &&
            Mathf.Abs(player.transform.position.y) <5){
            time -= Time.deltaTime;
            // Flooring makes 3.4 seconds show as 3.
            float num=Mathf.Floor(time);
            count_text.text = num.ToString("F0");
        }
        
        if (time<0){
            wave_manager.SetActive(true);
            Destroy(gameObject);
        }
    }
}
