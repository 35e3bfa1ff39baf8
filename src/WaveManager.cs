/*
 * Plays the wave prefabs in list order, instantiating the next one only after the current wave
 * sets isEnd and no objects tagged Obstacle or Eventer remain. After the last wave it loads
 * ResultScene and, once that scene has loaded, fills its Result component with the clear text,
 * stage name and camera state, then plays the clear sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WaveManager : MonoBehaviour
{
    [SerializeField] private List<BaseWave> waves;
    [SerializeField] private GameObject camera_show_obj;

    private BaseWave now_wave;
    private int now_wave_index;
    private string stage_name;
    private CameraShow camera_show;

    // Start is called before the first frame update
    void Start()
    {
        stage_name = SceneManager.GetActiveScene().name;
        StartWave();
    }

    // Update is called once per frame
    void Update()
    {
        if (now_wave.isEnd)
        {
            //フィールド内の障害物がすべて無くなったら次へ
            if (GameObject.FindGameObjectsWithTag("Obstacle").Length != 0 || GameObject.FindGameObjectsWithTag("Eventer").Length != 0)
                return;
            //stage終わり
            if (now_wave_index == waves.Count - 1)
            {
                camera_show = camera_show_obj.GetComponent<CameraShow>();
                // The handler is subscribed just before the load so that it runs for ResultScene,
                // and it removes itself after running.
                SceneManager.sceneLoaded += GameSceneLoaded;
                SceneManager.LoadScene("ResultScene");
                return;
            }
            //wave終わり
            ++now_wave_index;
            StartWave();
        }      
    }

    void StartWave()
    {
        now_wave = Instantiate(waves[now_wave_index]);
    }

    private void GameSceneLoaded(Scene next, LoadSceneMode mode)
    {
        Result result = GameObject.Find("ResultManager").GetComponent<Result>();
        // For a scene named Stage1 this gives "Clear Stage1!!".
        result.result = "Clear " + stage_name + "!!";
        result.stage_name = stage_name;
        result.cam_IsOn = camera_show.isActive;
        GameObject.Find("ClearSound").GetComponent<AudioSource>().Play();
        SceneManager.sceneLoaded -= GameSceneLoaded;
    }
}
