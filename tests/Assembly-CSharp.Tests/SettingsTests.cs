using System;
using System.IO;
using UnityEngine;
using Xunit;

// The garage's settings (the top bar's Setting) in the player against the stand-in server's shipped answers.
[Collection("engine")]
public class SettingsTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts its own server and Dispose
    /// stops it.
    /// </summary>
    GameServer.Server server = LocalServer.Start(Path.Combine(AppContext.BaseDirectory, "data"));

    public void Dispose()
    {
        // the language is kept in the preferences: the next test starts in Chinese again
        Localization.instance.currentLanguage = "Chinese";
        LocalServer.Stop(server);
    }

    // The login award's menu with its title in that text: the award taken, the garage's entry tasks go on to the
    // announcements.
    static void TakeLoginAward(string title)
    {
        Assert.True(GameDriver.RunUntil(delegate
        {
            GameObject label = GameObject.Find("MenuLoginTask(Clone)/Title");
            return label != null && label.GetComponent<UILabel>().text == title;
        }));
        GameDriver.Tap("Receive");
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("MenuAnnouncement(Clone)") != null; }));
    }

    // The message box's text, a frame after it opens.
    static string PopUpMessage()
    {
        PlayerLoop.RunFrame(UnityPlayer.Player.FrameTime);
        return GameObject.Find("MenuPopUp(Clone)/MsgCenter").GetComponent<UILabel>().text;
    }

    // The language menu: a language chosen and confirmed, the game logs in again and the garage shows that language's
    // texts (the login award's title); back to Chinese the same way.
    [Fact]
    public void LanguageMenuSwitchesTheGarageToEnglishAndBack()
    {
        GameDriver.SignInToGarage();
        TakeLoginAward("每日登录奖励");
        // Each pair holds the language tapped and the login award's title expected in it. The last
        // switch ends in Chinese, the same language Dispose sets.
        string[][] switches = { new string[] { "English", "Daily login award" }, new string[] { "Chinese", "每日登录奖励" } };
        foreach (string[] to in switches)
        {
            GameDriver.Tap("Setting");
            GameDriver.Tap("Language");
            GameDriver.Tap(to[0]);
            GameDriver.Tap("Confirm");
            // Once the language is confirmed the game logs in again, and that login has to reach
            // this test's server, so the port is set again on each switch.
            LocalServer.PointAt(server.Port);
            // The garage closing shows the new login has begun. Without this wait, TakeLoginAward
            // could match the award menu still open from before the switch.
            Assert.True(GameDriver.RunUntil(delegate { return ViewGarage.Instance == null; }));
            TakeLoginAward(to[1]);
        }
    }

    // The feedback: nothing typed, the game asks for a text; a typed one is sent through the platform and thanked.
    [Fact]
    public void TypedFeedbackIsSentAndThanked()
    {
        GameDriver.SignInToGarage();
        GameDriver.Tap("Setting");
        GameDriver.Tap("FeedBack");
        GameDriver.Tap("Send");
        Assert.Equal("请先输入内容", PopUpMessage());
        GameDriver.Tap("MenuPopUp(Clone)/Done");
        // A frame for Done to take effect before the input is typed into.
        PlayerLoop.RunFrame(UnityPlayer.Player.FrameTime);

        GameObject.Find("MenuFeedBack(Clone)/Input").GetComponent<UIInput>().text = "More tracks, please";
        GameDriver.Tap("Send");
        // The text goes to the platform with the "SSGame: " prefix. The empty send added nothing,
        // so the list holds only this one.
        Assert.Equal(new string[] { "SSGame: More tracks, please" }, SSGamePlugin.SSGamePluginManager.Feedbacks);
        Assert.Equal("感谢您的反馈！", PopUpMessage());
        Assert.False(MenuFeedBack.Instance.gameObject.active);
    }
}
