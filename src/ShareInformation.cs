/*
 * Holds the silhouette flag handed between scenes, true by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareInformation : MonoBehaviour
{
    public bool silhouette_isOn = true;
}
