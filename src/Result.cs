/*
 * Result screen state. Other scripts set result, cam_IsOn and stage_name before Start, which then
 * shows result in the Text and passes cam_IsOn to the stage-select button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Result : MonoBehaviour
{
    public string result = "FAIL";
    public bool cam_IsOn;
    public string stage_name = "StageOneScene";
    

    [SerializeField]
    private Text result_text;
    [SerializeField]
    private MoveStageSelectButton move_stage_select_button;

    void Start()
    {
        result_text.text = result;
        move_stage_select_button.silhouette_isOn = cam_IsOn;
    }

}
