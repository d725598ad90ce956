using System;
using System.Threading;
using UnityEngine;
using UnityPlayer;
using Xunit;

// The person at the player: frames of the game, taps on its buttons, the way from scene 0 to the garage.
static class GameDriver
{
    // Frames, with a moment for the server's answers, until the condition holds.
    public static bool RunUntil(Func<bool> done)
    {
        for (int frame = 0; frame < 3000 && !done(); frame++)
        {
            PlayerLoop.RunFrame(Player.FrameTime);
            Thread.Sleep(1);
        }
        return done();
    }

    // The player's tap: NGUI's OnClick to the active object of that name.
    public static void Tap(string name)
    {
        GameObject.Find(name).SendMessage("OnClick");
    }

    // A new player from scene 0 through the terms and the quick login to the garage, which opens today's login award.
    public static void SignInToGarage()
    {
        Player.Start();
        Assert.True(RunUntil(delegate { return GameObject.Find("AgreeBtn") != null; }));
        Tap("AgreeBtn");
        Assert.True(RunUntil(delegate { return GameObject.Find("ButtonQuick") != null; }));
        Tap("ButtonQuick");
        Assert.True(RunUntil(delegate { return MenuLoginTask.HasInstance && MenuLoginTask.Instance.gameObject.active; }));
    }
}
