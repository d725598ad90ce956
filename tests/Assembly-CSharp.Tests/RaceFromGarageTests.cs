using System;
using System.IO;
using Protocol;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its scene in static state: its tests run one at a time.
[Collection("engine")]
public class RaceFromGarageTests : IDisposable
{
    /// <summary>
    /// These are the shipped server answers, copied next to the test binaries.
    /// </summary>
    static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");
    // answers laid over the shipped ones once the race is counted (the stand-in server keeps no state)
    string after = Directory.CreateTempSubdirectory("race").FullName;
    GameServer.Server server;

    public RaceFromGarageTests()
    {
        server = LocalServer.Start(Data, after);
    }

    public void Dispose()
    {
        LocalServer.Stop(server);
        Directory.Delete(after, true);
    }

    internal static int Number(UILabel label)
    {
        // An empty label counts as 0, and the thousands commas are stripped, so "5,140" reads as
        // 5140.
        return label.text.Length == 0 ? 0 : int.Parse(label.text.Replace(",", ""));
    }

    // The garage's start button (home, garage, then the shop before the race) asks the server to start; the Loading
    // scene brings the race, which counts down and runs (the score rises) until the small tank is empty; no gas is
    // bought in the 3 s offered, the game ends with the server and shows its result (the player's gold is the server's
    // new total, 5,100 + 40), and Home goes back to the garage, which asks for the player again: the server's player
    // now has that gold.
    [Fact]
    public void RaceFromTheGarageRunsOutOfGasAndTheGarageShowsTheServersGold()
    {
        GameDriver.SignInToGarage();
        GameDriver.Tap("Receive");
        // The shipped player has 5,000 gold; Receive brings it to 5,100.
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "5,100"; }));
        GameDriver.Tap("StartButton");
        // Each StartButton tap moves one step (home, garage, shop) and waits for it before the
        // next tap.
        Assert.True(GameDriver.RunUntil(delegate { return ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE; }));
        GameDriver.Tap("StartButton");
        Assert.True(GameDriver.RunUntil(delegate { return ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHOP; }));
        GameDriver.Tap("StartButton");

        Assert.True(GameDriver.RunUntil(delegate { return MenuInGame.HasInstance && MenuInGame.Instance.m_CountDown != null; }));
        Assert.Single(server.Requests(CSMSGIDS.CS_MSG_GAME_REQ_START_GAME));
        UILabel score = MenuInGame.Instance.transform.Find("CoinAndScore/Score").GetComponent<UILabel>();
        Assert.True(GameDriver.RunUntil(delegate { return Number(score) > 0; }));
        int early = Number(score);
        // Passing 100 above the first value seen shows the score keeps rising, not just its first
        // tick.
        Assert.True(GameDriver.RunUntil(delegate { return Number(score) > early + 100; }));

        Assert.True(GameDriver.RunUntil(delegate { return MenuEndNormal.HasInstance && MenuEndNormal.Instance.gameObject.active; }));
        Assert.True(server.Requests(CSMSGIDS.CS_MSG_GAME_REQ_END_GAME)[0].stMsgPara.stReqEndGamePara.stEndGameData.dwScore > early + 100);
        Assert.Equal("400", MenuEndNormal.Instance.m_TotalScore.text);
        Assert.Equal("40", MenuEndNormal.Instance.m_Score1.text);
        // 5,100 + 40 = 5,140 is the server's total, taken as the player's gold.
        Assert.Equal(5140, ssPlayerInfo.Gold);
        string player = "CS_MSG_PLAYERINFO_RES_PLAYERINFO.txt";
        // This must be written before Home, since the garage's next player request reads it; the
        // shipped answer still says 5,000.
        File.WriteAllText(Path.Combine(after, player), File.ReadAllText(Path.Combine(Data, player)).Replace("dwGold = 5000", "dwGold = 5140"));

        GameDriver.Tap("Next");
        Assert.True(GameDriver.RunUntil(delegate { return MenuEndNormal.Instance.m_Step4.active; }));
        GameDriver.Tap("Home");
        // asking for the player and taking in its answer, the garage asks for the tires' refill each time (once at the
        // sign-in, when the player was not known yet)
        Assert.True(GameDriver.RunUntil(delegate { return server.Requests(CSMSGIDS.CS_MSG_REQ_REFILL_TIRE).Count == 3; }));
        Assert.Equal("5,140", MenuTopNav.Instance.m_LabelGold.text);
    }

    // The server's player has a task for one race (a score of 10,000, for 100 gold): the shop step shows it, and the
    // race counts the score on its label in thousands, then shows the task done (with its effect).
    [Fact]
    public void RaceCountsTheSingleTaskToItsCompletion()
    {
        GameDriver.SignInToGarage();
        GameDriver.Tap("StartButton");
        Assert.True(GameDriver.RunUntil(delegate { return ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE; }));
        GameDriver.Tap("StartButton");
        Assert.True(GameDriver.RunUntil(delegate { return ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHOP; }));
        Assert.Equal("本局得分达到10,000 奖励：100金币", GameObject.Find("SingleTask/Objective").GetComponent<UILabel>().text);
        GameDriver.Tap("StartButton");

        Assert.True(GameDriver.RunUntil(delegate { return MenuInGame.HasInstance && MenuInGame.Instance.m_CountDown != null; }));
        UILabel task = MenuInGame.Instance.m_SingleTaskLabel;
        Assert.True(GameDriver.RunUntil(delegate { return task.text == "得分 0千/10千"; }));
        Assert.True(GameDriver.RunUntil(delegate { return task.text != "得分 0千/10千"; }));
        Assert.Matches("^得分 [1-9]千/10千$", task.text);
        Assert.True(GameDriver.RunUntil(delegate { return task.text == "单局任务完成：得分！"; }));
        Assert.True(MenuInGame.Instance.wordAnim.gameObject.active);
        Assert.True(ssScoreMgr.Instance.Score >= 10000);
    }
}
