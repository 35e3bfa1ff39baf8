using UnityEngine;

/// <summary>
/// On player contact spawns destroy_effect, which must be assigned, and removes itself.
/// </summary>
public class ObstacleHitDetector : MonoBehaviour
{
    [SerializeField]
    GameObject destroy_effect;

    // This method is called when this object hit by another game object
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.CompareTag("Player")) {
            Instantiate(destroy_effect, this.transform.position, Quaternion.identity);
            Destroy(this.gameObject);
        }
    }
}
