using System;
using System.IO;
using Protocol;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its scene in static state: its tests run one at a time.
[Collection("engine")]
public class TutorialTests : IDisposable
{
    static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");
    // answers laid over the shipped ones once the tutorial is counted (the stand-in server keeps no state)
    string after = Directory.CreateTempSubdirectory("tutorial").FullName;
    GameServer.Server server;

    public TutorialTests()
    {
        // the server counts this login as the player's first
        server = LocalServer.Start(Data, Path.Combine(Data, "FirstLogin"), after);
    }

    public void Dispose()
    {
        LocalServer.Stop(server);
        Directory.Delete(after, true);
    }

    // The tutorial's way, in frames of 0.1 s, until the thing of that name (a panel, a hint) is shown.
    static void UntilShown(string name)
    {
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find(name) != null; }, 0.1f));
    }

    // A panel of the tutorial, shown over the paused race: each of its coins tapped in turn reveals the next grey part
    // of its texts (red now), then OK closes it.
    static void ReadPanel(string panel, int coins)
    {
        UntilShown(panel);
        // The race stays paused, as game over, while the panel shows.
        Assert.True(ssGameWorld.Instance.IsGameOver);
        for (int coin = 1; coin <= coins; coin++)
        {
            // Coins are tapped in order, each only once its message shows.
            UntilShown(panel + "/Coin" + coin + "/Msg");
            GameDriver.Tap(panel + "/Coin" + coin);
        }
        UntilShown(panel + "/OK");
        // Red text present and no grey left means every part of the texts has been revealed.
        Assert.Contains("[a70000]", GameObject.Find(panel + "/Content").GetComponent<UILabel>().text);
        foreach (UILabel text in GameObject.Find(panel).GetComponentsInChildren<UILabel>())
            Assert.DoesNotContain("e8e8e8", text.text);
        GameDriver.Tap(panel + "/OK");
    }

    // The hint of a button (its tip shown, the other buttons forbidden): the player presses it.
    static void FollowHint(string button)
    {
        UntilShown(button + "Tip");
        GameDriver.Press(button + "Button");
    }

    // The tutorial's steps, from its first panel to the end of its gas.
    static void PlaySteps()
    {
        ReadPanel("Step1GetCoin", 3);
        ReadPanel("Step2GetPass", 1);
        FollowHint("Right");
        // While the hint shows, the left turn is forbidden.
        Assert.True(GameObject.Find("ForbidLeft") != null);
        // After the right hint the car's target is lane 1. Left, right, left then brings it to 0.
        Assert.Equal(1, ssPlayerVehicle.Instance.TargetSubTrack);
        ReadPanel("Step3Combo", 1);
        FollowHint("Left");
        FollowHint("Right");
        FollowHint("Left");
        Assert.Equal(0, ssPlayerVehicle.Instance.TargetSubTrack);
        ReadPanel("Step4Capture", 1);
        FollowHint("Jump");
        // the car drives on until the little gas that the tutorial leaves it is out
        ReadPanel("Step5Oil", 1);
    }

    // A new player's first login leads to the tutorial: the server starts the rookie's game, its race goes through the
    // panels on coins, passing a car on the right and one on the left, two more passes on the hints alone, the jump at
    // a truck, and running out of gas; its end counted by the server shows the coins earned, and the player goes on to
    // the garage.
    [Fact]
    public void FirstLoginGoesThroughTheTutorialToTheGarage()
    {
        GameDriver.SignIn();
        Assert.True(GameDriver.RunUntil(delegate { return MenuToturialStart.HasInstance; }));
        Assert.Equal((byte)GameMode.GM_ROOKIE_TUTORIAL,
            server.Requests(CSMSGIDS.CS_MSG_GAME_REQ_START_GAME)[0].stMsgPara.stReqStartGamePara.bGameMode);
        Assert.True(ssGame.bTutorial);

        PlaySteps();

        UntilShown("Step6Static/Garage");
        CSReqEndGamePara end = server.Requests(CSMSGIDS.CS_MSG_GAME_REQ_END_GAME)[0].stMsgPara.stReqEndGamePara;
        // Reason 0 is the end that the tutorial's race reaches.
        Assert.Equal(0, end.bEndGameReason);
        Assert.Equal("40", GameObject.Find("Step6Static/Coins").GetComponent<UILabel>().text);
        // 5,000 + the 40 coins = 5,140.
        Assert.Equal(5140, ssPlayerInfo.Gold);
        Assert.False(ssGame.bTutorial);
        string player = "CS_MSG_PLAYERINFO_RES_PLAYERINFO.txt";
        // The server keeps no state, so the garage's player answer is rewritten with the new gold.
        // This relies on the shipped file holding exactly "dwGold = 5000"; if it does not, Replace
        // changes nothing and the garage shows 5,000.
        File.WriteAllText(Path.Combine(after, player), File.ReadAllText(Path.Combine(Data, player)).Replace("dwGold = 5000", "dwGold = 5140"));

        GameDriver.Tap("Garage");
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.HasInstance && MenuTopNav.Instance.m_LabelGold.text == "5,140"; }));
        Assert.NotNull(ViewGarage.Instance);
        Assert.False(MenuToturialStart.HasInstance);
    }

    // After the tutorial, the first login's garage: the login award taken, the entry tasks go on to the news of the
    // player and friends, which Done closes; the next task, the star race's quests, follows (a star race in progress).
    [Fact]
    public void NewsShowsAfterTheTutorialAndTheNextEntryTaskFollows()
    {
        // The star race's answers go into the overlay, over the first login's.
        foreach (string answer in Directory.GetFiles(Path.Combine(Data, "StarRace")))
            File.Copy(answer, Path.Combine(after, Path.GetFileName(answer)));
        GameDriver.SignIn();
        PlaySteps();
        UntilShown("Step6Static/Garage");
        GameDriver.Tap("Garage");
        Assert.True(GameDriver.RunUntil(delegate { return MenuLoginTask.HasInstance && MenuLoginTask.Instance.gameObject.active; }));
        // The news shows only after the award is taken.
        Assert.Null(GameObject.Find("MenuNews(Clone)"));

        GameDriver.Tap("Receive");
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("MenuNews(Clone)") != null; }));
        // Name0 may be any of the three players.
        Assert.Contains(GameObject.Find("MenuNews(Clone)/Star/Name0").GetComponent<UILabel>().text, new string[] { "Racer", "Lina", "Tom" });
        Assert.True(GameDriver.RunUntil(delegate { return ViewGarage.m_CurrentUIState == ViewGarage.UIState.STARQUEST; }));
        GameDriver.Tap("MenuNews(Clone)/Done");
        // A frame for Done to close the news.
        PlayerLoop.RunFrame(UnityPlayer.Player.FrameTime);
        Assert.Null(GameObject.Find("MenuNews(Clone)"));
    }
}
