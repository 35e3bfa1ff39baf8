/*
 * Binds a slider to the global AudioListener volume: Start shows the current volume, and
 * ChangeVolume applies the slider value.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSlider : MonoBehaviour
{
    private Slider volume_slider;

    private void Start()
    {
        volume_slider = GetComponent<Slider>();
        volume_slider.value = AudioListener.volume;
    }

    public void ChangeVolume()
    {
        AudioListener.volume = volume_slider.value;
    }
}
