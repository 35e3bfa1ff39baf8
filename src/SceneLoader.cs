/*
 * Stage-loading button. On click it takes silhouette_isOn from the first source set among toggle,
 * CameraShow and ShareInformation, and loads stage_name. Its sceneLoaded callback writes the flag
 * into the new scene's "ShareInformation" and unsubscribes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoader : MonoBehaviour
{
    public bool silhouette_isOn;
    [SerializeField]
    protected string stage_name;
    [SerializeField]
    protected Toggle toggle_use_cam;
    [SerializeField]
    protected CameraShow cam_show;
    [SerializeField]
    protected ShareInformation share_information;

    protected virtual void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            // If no source is set, the flag keeps its current value, which Result may have set.
            if (toggle_use_cam != null)
            {
                silhouette_isOn = toggle_use_cam.isOn;
            }
            else if(cam_show != null)
            {
                silhouette_isOn = cam_show.isActive;
            }
            else if(share_information != null)
            {
                silhouette_isOn = share_information.silhouette_isOn;
            }
            SceneManager.sceneLoaded += GameSceneLoaded;
            SceneManager.LoadScene(stage_name);
        });
    }

    protected virtual void GameSceneLoaded(Scene next, LoadSceneMode mode)
    {
        GameObject.Find("ShareInformation").GetComponentInChildren<ShareInformation>().silhouette_isOn = silhouette_isOn;
        // Unsubscribing limits the handler to this one load.
        SceneManager.sceneLoaded -= GameSceneLoaded;
    }
}
