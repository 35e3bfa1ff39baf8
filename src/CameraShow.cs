/*
 * Shows the BlazeFace output texture in this object's RawImage when isActive is set. isActive is
 * checked in Start, so it must be set before then, as the sceneLoaded handlers elsewhere do.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraShow : MonoBehaviour
{
    [SerializeField]
    private GameObject Blaze;
    private BlazeFace blaze;
    private RawImage rawImage;
    public bool isActive;

    void Start()
    {
        blaze = Blaze.GetComponent<BlazeFace>();
        rawImage = GetComponent<RawImage>();
        if(isActive)
        {
            rawImage.texture = blaze.OutputTexture;
        }
    }
}
