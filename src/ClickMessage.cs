/*
 * Closes the paused help when pressed. isPressed is ignored, so any OnPress call reaches StopPause
 * whatever its value.
 */
using UnityEngine;

public class ClickMessage : MonoBehaviour 
{
    void OnPress(bool isPressed)
    {

        HelpRoot help = ssHelpManager.HelpRootCom;
        if (null == help)
        {
            return;
        }
        help.StopPause();
    }
}
