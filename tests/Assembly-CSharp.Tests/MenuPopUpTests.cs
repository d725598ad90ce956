/*
 * A popup built straight from MenuPopUp.Create, with no server: its message formatted from the
 * given text and argument, its Ok label in the chosen language, and a tap on Ok calling the
 * sender's named method and closing the popup.
 */
using UnityEngine;
using Xunit;

[Collection("engine")]
public class MenuPopUpTests
{
    class Sender : MonoBehaviour
    {
        public int okCalls;

        void OnQuitConfirmed()
        {
            okCalls++;
        }
    }

    [Fact]
    public void PopUpShowsItsMessageAndTheTappedButtonCallsTheSender()
    {
        // A fresh engine, Chinese labels and a camera tagged UICamera, all set before the popup is
        // made.
        PlayerLoop.Reset();
        Localization.instance.currentLanguage = "Chinese";
        GameObject uiCamera = new GameObject("UICamera");
        uiCamera.AddComponent<Camera>();
        uiCamera.tag = "UICamera";
        Sender sender = new GameObject("Sender").AddComponent<Sender>();

        MenuPopUp menu = MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, sender.gameObject, "OnQuitConfirmed", "OnQuitCancelled", "Quit {0}?", "race");
        PlayerLoop.RunFrame(0.02f);
        Assert.Equal("Quit race?", menu.m_MsgCenter.text);
        GameObject ok = menu.m_Button[(int)MenuPopUp.eButtonType.Ok].gameObject;
        Assert.Equal("确定", ok.GetComponentInChildren<UILabel>().text);

        // OnClick sent to the Ok button, as a tap sends it, reaches OnQuitConfirmed on the sender;
        // one frame later the popup is gone.
        ok.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        PlayerLoop.RunFrame(0.02f);
        Assert.Equal(1, sender.okCalls);
        Assert.False(MenuPopUp.IsShow);
        Assert.Null(GameObject.Find("MenuPopUp(Clone)"));
    }
}
