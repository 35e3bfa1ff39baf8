/*
 * Watches the player's child hp bars and loads "ResultScene" once all are inactive. Its
 * sceneLoaded callback fills Result with a fail message, the stage name and the camera flag, plays
 * "FailSound" and unsubscribes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerHP : MonoBehaviour
{
    [SerializeField]
    private GameObject camera_show_obj;
    
    private GameObject[] hp_bar;
    private int num_hp_bar;
    private string stage_name;
    private CameraShow camera_show;

    void Start()
    {
        stage_name = SceneManager.GetActiveScene().name;
        num_hp_bar = 3;
        hp_bar = new GameObject[num_hp_bar];
        // Collecting stops at the first child not tagged "hp_bar", so the bars must be the first
        // children.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).tag != "hp_bar")
            {
                return;
            }
            hp_bar[i] = transform.GetChild(i).gameObject;
        }
    }

    private void Update()
    {
        for(int i=0;i<num_hp_bar; i++)
        {
            // Any active bar keeps the stage running.
            if (hp_bar[i].activeSelf) return;
        }

        // Fetched before the load so the callback can read isActive.
        camera_show = camera_show_obj.GetComponent<CameraShow>();
        SceneManager.sceneLoaded += GameSceneLoaded;
        SceneManager.LoadScene("ResultScene");
    }

    private void GameSceneLoaded(Scene next, LoadSceneMode mode)
    {
        Result result_manager = GameObject.Find("ResultManager").GetComponent<Result>();
        result_manager.result = ("Fail in " + stage_name);
        result_manager.stage_name = stage_name;
        result_manager.cam_IsOn = camera_show.isActive;
        GameObject.Find("FailSound").GetComponent<AudioSource>().Play();
        SceneManager.sceneLoaded -= GameSceneLoaded;
    }
}
