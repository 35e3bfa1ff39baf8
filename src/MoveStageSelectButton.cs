/*
 * Stage button whose load callback writes silhouette_isOn into the new scene's "UseCameraToggle"
 * toggle, then unsubscribes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MoveStageSelectButton : SceneLoader
{
    protected override void GameSceneLoaded(Scene next, LoadSceneMode mode)
    {
        GameObject.Find("UseCameraToggle").GetComponentInChildren<Toggle>().isOn = silhouette_isOn;
        SceneManager.sceneLoaded -= GameSceneLoaded;
    }
}
