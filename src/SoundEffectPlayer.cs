using UnityEngine;

/// <summary>
/// Plays a sound and spawns an effect once, at Start, at this object's position.
/// </summary>
public class SoundEffectPlayer : MonoBehaviour
{
    [SerializeField]
    AudioSource start_sound; // The sound to play immediately.

    [SerializeField]
    GameObject start_effect; // The manager of the effect to generate immediately

    // Start is called before the first frame update
    void Start()
    {
        PlaySound(start_sound);
        GenerateEffect(start_effect);
    }

    // Play the sound.
    private void PlaySound(AudioSource sound)
    {
        // Either field may be left empty in the inspector; a null one is skipped.
        if (sound != null) {
            sound.Play();
        }
    }

    private void GenerateEffect(GameObject effect)
    {
        if (effect != null) {
            // The effect is spawned with no rotation and is not parented to this object.
            Instantiate(effect, this.transform.position, Quaternion.identity);
        }
    }
}
