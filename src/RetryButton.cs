/*
 * Reloads the stage named in Result when clicked. In the new scene it sets the "CameraShow"
 * object's isActive to the result's camera flag and unsubscribes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RetryButton : MonoBehaviour
{
    public string stage_name = "StageOneScene";
    public Result result;
    private void Start()
    {
        // Copied in Start, so Result must hold the stage name before this runs.
        stage_name = result.stage_name;
        GetComponent<Button>().onClick.AddListener(() =>
        {
            SceneManager.sceneLoaded += GameSceneLoaded;
            SceneManager.LoadScene(stage_name);
        });
    }

    private void GameSceneLoaded(Scene next, LoadSceneMode mode)
    {
        // sceneLoaded runs before the new scene's Start calls, so CameraShow sees this flag in its
        // Start.
        GameObject.Find("CameraShow").GetComponentInChildren<CameraShow>().isActive = result.cam_IsOn;
        SceneManager.sceneLoaded -= GameSceneLoaded;
    }
}
