/*
 * Button handler that closes the application through Application.Quit, which does nothing in the
 * Unity editor.
 */
using UnityEngine;

public class QuitGameButton : MonoBehaviour
{
    public void OnClickExit()
    {
        Application.Quit();
    }
}
