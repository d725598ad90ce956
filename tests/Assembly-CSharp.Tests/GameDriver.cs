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
        return RunUntil(done, Player.FrameTime);
    }

    // The same with frames of that length (0.1 s: a slow device, for the long ways of a race).
    public static bool RunUntil(Func<bool> done, float frameTime)
    {
        // The loop stops after 3000 frames at most, so a condition that never holds still returns.
        for (int frame = 0; frame < 3000 && !done(); frame++)
        {
            PlayerLoop.RunFrame(frameTime);
            Thread.Sleep(1);
        }
        // done() is checked once more after the last frame. Callers can then assert on the result,
        // and false means time ran out.
        return done();
    }

    // The player's tap: NGUI's OnClick to the active object of that name.
    public static void Tap(string name)
    {
        // GameObject.Find sees only active objects. A missing or hidden button makes this line
        // throw, rather than tap nothing.
        GameObject.Find(name).SendMessage("OnClick");
    }

    // The player's finger on a button held for a frame: NGUI's OnPress(true), then OnPress(false) (the race's steering).
    public static void Press(string name)
    {
        GameObject button = GameObject.Find(name);
        // The button is released only after one frame, so the steering sees it held for that
        // frame.
        button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        PlayerLoop.RunFrame(Player.FrameTime);
        button.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
    }

    // A new player from scene 0 through the terms to the quick login.
    public static void SignIn()
    {
        // as in a new process, the garage opens on its home (the state of the last test's garage is static)
        ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
        Player.Start();
        // Waiting inside Assert.True makes a time-out fail at this step, not at the tap that
        // follows.
        Assert.True(RunUntil(delegate { return GameObject.Find("AgreeBtn") != null; }));
        Tap("AgreeBtn");
        Assert.True(RunUntil(delegate { return GameObject.Find("ButtonQuick") != null; }));
        Tap("ButtonQuick");
    }

    // The same to the garage, which opens today's login award.
    public static void SignInToGarage()
    {
        SignIn();
        Assert.True(RunUntil(delegate { return MenuLoginTask.HasInstance && MenuLoginTask.Instance.gameObject.active; }));
    }
}
