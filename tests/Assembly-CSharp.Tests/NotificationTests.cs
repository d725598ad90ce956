using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityPlayer;
using Xunit;

// The server's notifications (sequence 0), each through the game's Network and the handler that ssGame registers:
// with the answers of data/Notices laid over the shipped ones, a system broadcast and a kick-off; a notification too
// long for one message, in segments.
[Collection("engine")]
public class NotificationTests : IDisposable
{
    static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");
    /// <summary>
    /// This folder is laid over the shipped answers only by the segmented test.
    /// </summary>
    string more = Directory.CreateTempSubdirectory("notices").FullName;
    GameServer.Server server;

    public void Dispose()
    {
        // The server is stopped before its answer folder is deleted.
        LocalServer.Stop(server);
        Directory.Delete(more, true);
    }

    // The garage's tire refill brings the plain broadcast: ViewBroadcast shows its text, scrolling to the left.
    [Fact]
    public void BroadcastScrollsAcrossTheGarage()
    {
        server = LocalServer.Start(Data, Path.Combine(Data, "Notices"));
        GameDriver.SignInToGarage();
        Assert.True(GameDriver.RunUntil(delegate { return ViewBroadcast.Instance.BroadcastLabel.text == "Double gold this weekend!"; }));
        Assert.True(ViewBroadcast.Instance.gameObject.active);
        Transform label = ViewBroadcast.Instance.BroadcastLabel.transform;
        float x = label.localPosition.x;
        // One frame of game time is enough for the label to move left.
        PlayerLoop.RunFrame(Player.FrameTime);
        Assert.True(label.localPosition.x < x);
    }

    // The heartbeat's answer (a minute after the login) brings the kick-off: the game's popup, whose Done goes back
    // to the splash.
    [Fact]
    public void KickOffGoesBackToTheSplash()
    {
        server = LocalServer.Start(Data, Path.Combine(Data, "Notices"));
        GameDriver.SignInToGarage();
        Assert.True(GameDriver.RunUntil(delegate { return MenuPopUp.IsShow; }));
        // The popup's message is read one frame after it shows.
        PlayerLoop.RunFrame(Player.FrameTime);
        Assert.Equal(Localization.instance.Get("ServerKickOff"), GameObject.Find("MenuPopUp(Clone)/MsgCenter").GetComponent<UILabel>().text);
        GameDriver.Tap("MenuPopUp(Clone)/Done");
        // ButtonQuick belongs to the splash, and the garage is gone.
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("ButtonQuick") != null; }));
        Assert.Null(GameObject.Find("ViewGarage"));
    }

    // A broadcast longer than a segment (1024 bytes) comes cut in CS_MSG_NTY_MSG_SEGMENT notifications: the game
    // joins them and handles the broadcast whole.
    [Fact]
    public void SegmentedBroadcastIsJoinedAndShown()
    {
        StringBuilder text = new StringBuilder();
        for (int i = 0; i < 40; i++)
        {
            text.Append("Segment " + i + " of a long broadcast. ");
        }
        // The answer file for CS_MSG_RES_GET_ADS names the broadcast as its notify, so the
        // garage's ads request brings the long broadcast.
        File.WriteAllText(Path.Combine(more, "CS_MSG_RES_GET_ADS.txt"), "notify = CS_MSG_NTY_SYSTEM_BROADCAST\n");
        File.WriteAllText(Path.Combine(more, "CS_MSG_NTY_SYSTEM_BROADCAST.txt"),
            "stSystemBroadcast.szContent = " + text + "\nstSystemBroadcast.bLoopNum = 1\n");
        // The text is 10 × 31 + 30 × 32 = 1,270 characters, all ASCII, so 1,270 bytes, which is
        // more than one 1,024-byte segment.
        Assert.True(text.Length > 1024);
        server = LocalServer.Start(Data, more);
        GameDriver.SignInToGarage();
        // Trim drops the trailing space of the last sentence before the comparison.
        Assert.True(GameDriver.RunUntil(delegate { return ViewBroadcast.Instance.BroadcastLabel.text == text.ToString().Trim(); }));
    }
}
