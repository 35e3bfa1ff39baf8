/*
 * On click, loads stage_name. Once the scene is loaded, it sets the "CameraShow" object's isActive
 * from the toggle and unsubscribes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageSelectButton : MonoBehaviour
{
    [SerializeField]
    private string stage_name = "Stage1";
    [SerializeField]
    private GameObject toggle_use_cam;
    private Toggle toggle;

    private void Start()
    {
        // Cached so the callback can read the toggle's state after the load.
        toggle = toggle_use_cam.GetComponent<Toggle>();

        GetComponent<Button>().onClick.AddListener(() =>
        {
            SceneManager.sceneLoaded += GameSceneLoaded;
            SceneManager.LoadScene(stage_name);
        });
    }

    private void GameSceneLoaded(Scene next, LoadSceneMode mode)
    {
        // Runs before the new scene's Start calls, so CameraShow reads this value in its Start.
        GameObject.Find("CameraShow").GetComponentInChildren<CameraShow>().isActive = toggle.isOn;
        SceneManager.sceneLoaded -= GameSceneLoaded;
    }
}
