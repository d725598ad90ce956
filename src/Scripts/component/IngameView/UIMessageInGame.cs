/*
 * Sends presses on the in-game control buttons to the player vehicle, choosing the action by this
 * GameObject's name. While this button's help is unfinished, each press also goes to the help
 * manager. Every press is passed to the start tutorial menu when one exists. Start decides whether
 * help still runs from a PlayerPrefs entry keyed by the object name.
 */
using UnityEngine;

public class UIMessageInGame : MonoBehaviour
{
    private bool helpFinished = true;

    void Start()
    {
        helpCheck();
    }

    void OnPress(bool isPressed)
    {
        if (this.name == "JumpButton")
        {
            // Only press-down sets the jump flag; a release does not reset it here.
            if (isPressed)
            {
                ssPlayerVehicle.Instance.JumpBtnDown = isPressed;
            } 
        }
        else if (this.name == "LeftButton")
        {
            ssPlayerVehicle.Instance.LeftBtnPressed = isPressed;
        }
        else if (this.name == "RightButton")
        {
            ssPlayerVehicle.Instance.RightBtnPressed = isPressed;
        }

        if (helpFinished == false && ssHelpManager.HelpRootCom != null)
        {
            helpFinished = ssHelpManager.HelpRootCom.HelpNoPause(this.name);
        }

        if (MenuComponent<MenuToturialStart>.HasInstance)
        {
            MenuComponent<MenuToturialStart>.Instance.OnInGamePress(isPressed, this.name);
        }
    }

    private void helpCheck()
    {
        // Help stays pending only when the key exists and holds 0; a missing key counts as
        // finished.
        if (PlayerPrefs.HasKey(this.name) && PlayerPrefs.GetInt(this.name) == 0)
        {
            helpFinished = false;
        }
    }
}
