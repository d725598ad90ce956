using System;
using System.IO;
using UnityEngine;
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

    // A new player from scene 0: the splash shows the terms, agreeing shows the login buttons, the quick login signs
    // in through the platform plugin, the game logs in to the server and goes through the Loading scene to the garage,
    // which shows the player's gold from the server's answer and today's login award; receiving it adds 100.
    [Fact]
    public void NewPlayerSignsInReachesTheGarageAndTakesTodaysAward()
    {
        GameDriver.SignInToGarage();
        Assert.Null(ViewSplash.Instance);               // the Entry scene is gone, ssGame stays
        Assert.NotNull(ViewGarage.Instance);
        Assert.Equal("Racer", ssPlayerInfo.NickName);
        // The server's 5,000 gold shows with a thousands separator.
        Assert.Equal("5,000", MenuTopNav.Instance.m_LabelGold.text);

        GameDriver.Tap("Receive");
        // The award's 100 is added only after the server answers, hence the wait: 5,000 + 100 =
        // 5,100.
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "5,100"; }));
    }
}
