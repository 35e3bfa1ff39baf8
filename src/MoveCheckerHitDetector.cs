/*
 * Removes this object as soon as a collider tagged "Player" enters its trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveCheckerHitDetector : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Destroy(gameObject);
        }
    }
}
