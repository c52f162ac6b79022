/*
 * Button handlers that load the help scene or the start screen.
 */
using UnityEngine;

public class OpenHelp : MonoBehaviour {

    public void OpenHelpScene()
    {
        Application.LoadLevel("SceneHelp");
    }

    public void OpenBack()
    {
        Application.LoadLevel("StartScreenMobile");
    }
}
