using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityPlayer;
using Xunit;

// The engine stand-in keeps its scene in static state: its tests run one at a time.
[Collection("engine")]
public class StartTests : IDisposable
{
    // The stand-in server with its shipped answers (the player Racer).
    GameServer.Server server = LocalServer.Start(Path.Combine(AppContext.BaseDirectory, "data"));

    public void Dispose()
    {
        LocalServer.Stop(server);
    }

    // Frames, with a moment for the server's answers, until the condition holds.
    static bool RunUntil(Func<bool> done)
    {
        for (int frame = 0; frame < 3000 && !done(); frame++)
        {
            PlayerLoop.RunFrame(Player.FrameTime);
            Thread.Sleep(1);
        }
        return done();
    }

    // The player's tap: NGUI's OnClick to the active object of that name.
    static void Tap(string name)
    {
        GameObject.Find(name).SendMessage("OnClick");
    }

    // A new player from scene 0: the splash shows the terms, agreeing shows the login buttons, the quick login signs
    // in through the platform plugin, the game logs in to the server and goes through the Loading scene to the garage,
    // which shows the player's gold from the server's answer and today's login award; receiving it adds 100.
    [Fact]
    public void NewPlayerSignsInReachesTheGarageAndTakesTodaysAward()
    {
        Player.Start();
        Assert.True(RunUntil(delegate { return GameObject.Find("AgreeBtn") != null; }));
        Tap("AgreeBtn");
        Assert.True(RunUntil(delegate { return GameObject.Find("ButtonQuick") != null; }));
        Tap("ButtonQuick");

        Assert.True(RunUntil(delegate { return MenuLoginTask.HasInstance && MenuLoginTask.Instance.gameObject.active; }));
        Assert.Null(ViewSplash.Instance);               // the Entry scene is gone, ssGame stays
        Assert.NotNull(ViewGarage.Instance);
        Assert.Equal("Racer", ssPlayerInfo.NickName);
        Assert.Equal("5,000", MenuTopNav.Instance.m_LabelGold.text);

        Tap("Receive");
        Assert.True(RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "5,100"; }));
    }
}
