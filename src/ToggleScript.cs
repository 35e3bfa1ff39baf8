using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Click handler that flips isActive on each call, logging the new value.
/// </summary>
public class ToggleScript : MonoBehaviour
{
    private Toggle toggle;
    public bool isActive;

    public void OnPointerClick()
    {
        if(isActive)
        {
            Debug.Log("Change false");
            isActive=false;
        }
        else
        {
            Debug.Log("Change true");
            isActive=true;
        }
    }
}
