using System;
using System.IO;
using Protocol;
using UnityEngine;
using UnityPlayer;
using Xunit;

// The race's own screens, from a race started in the garage: the pause menu, the emergency gas bought with gold, the
// result of a friend's challenge and a medal at the end (the answers of data/PvP laid over the shipped ones).
[Collection("engine")]
public class RaceScreensTests : IDisposable
{
    static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");
    GameServer.Server server;

    /// <summary>
    /// Each test starts its own server; it is stopped here.
    /// </summary>
    public void Dispose()
    {
        LocalServer.Stop(server);
    }

    static string Text(string path)
    {
        // GameObject.Find returns null for a missing path, so a missing label fails here.
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    static UILabel Score()
    {
        return MenuInGame.Instance.transform.Find("CoinAndScore/Score").GetComponent<UILabel>();
    }

    // The garage's start button (home, garage, shop) to the race, until the car drives and scores.
    static void RaceFromGarage()
    {
        GameDriver.SignInToGarage();
        GameDriver.Tap("Receive");
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "5,100"; }));
        GameDriver.Tap("StartButton");
        // These taps do not wait between the garage and shop steps.
        GameDriver.Tap("StartButton");
        GameDriver.Tap("StartButton");
        // The race counts as started once its UI is cloned and the timeline is in PLAY.
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("MenuInGame(Clone)") != null && ssGameWorld.Instance.m_GameTimeLineState == ssGameWorld.GameTimelineState.PLAY; }));
    }

    // The score board names the next friend to beat; the Pause button stops the race in its play and shows the pause
    // menu; Continue counts 3 s down and the score goes on; paused again, Home gives the race up with the server and the garage asks for the player again.
    [Fact]
    public void PauseStopsTheRaceContinueResumesItAndHomeLeavesToTheGarage()
    {
        server = LocalServer.Start(Data);
        RaceFromGarage();
        Assert.Equal("下一个目标", Text("GameRecord/TitleNext"));
        GameDriver.Tap("Pause");
        Assert.True(ssGame.Paused);
        Assert.True(MenuPause.Instance.gameObject.active);
        int paused = RaceFromGarageTests.Number(Score());
        // 60 frames while paused must leave the score unchanged.
        for (int frame = 0; frame < 60; frame++)
            PlayerLoop.RunFrame(Player.FrameTime);
        Assert.Equal(paused, RaceFromGarageTests.Number(Score()));

        GameDriver.Tap("Continue");
        Assert.False(MenuPause.Instance.gameObject.active);
        // Continue counts 3 s down before the score moves again.
        Assert.True(GameDriver.RunUntil(delegate { return RaceFromGarageTests.Number(Score()) > paused; }));

        GameDriver.Tap("Pause");
        GameDriver.Tap("Home");
        Assert.True(GameDriver.RunUntil(delegate { return server.Requests(CSMSGIDS.CS_MSG_GAME_REQ_END_GAME).Count > 0; }));
        // Home from the pause menu ends the game with the active-quit reason.
        Assert.Equal((byte)CLIENTENDGAMEREASON.ECEGR_QUIT_GAME_ACTIVE,
            server.Requests(CSMSGIDS.CS_MSG_GAME_REQ_END_GAME)[0].stMsgPara.stReqEndGamePara.bEndGameReason);
        // Two player requests: one at sign-in, one after coming back to the garage.
        Assert.True(GameDriver.RunUntil(delegate { return server.Requests(CSMSGIDS.CS_MSG_PLAYERINFO_REQ_PLAYERINFO).Count == 2; }));
    }

    // With the tank empty, the gas offered for gold (the player's 5,100, the price 1,000) is bought from the server:
    // the tank has the server's 4 l, the gold drops by the price and the race goes on. Empty again, the gas is offered
    // for diamonds, more than the player's 100: the game's message says so.
    [Fact]
    public void EmergencyGasBoughtWithGoldRefillsTheTankAndTheRaceGoesOn()
    {
        server = LocalServer.Start(Data);
        RaceFromGarage();
        // The gold offer appears only once the tank is empty.
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("EmergentGas/GoldBuyUse") != null; }));
        Assert.Equal("5,100", Text("EmergentGas/TypeCount"));
        Assert.Equal("1,000", Text("EmergentGas/GoldBuyUse/Count"));
        GameDriver.Tap("EmergentGas/GoldBuyUse");
        Assert.True(GameDriver.RunUntil(delegate { return ssPlayerVehicle.Instance.HasGas && !ssGame.Paused; }));
        Assert.Equal((byte)ENMPAYTYPE.EPT_PAY_GOLD, server.Requests(CSMSGIDS.CS_MSG_GAME_REQ_BUY_EMERGENCY_GAS)[0].stMsgPara.stReqBuyEmergencyGasPara.bPayType);
        // 5,100 - 1,000 = 4,100, the price taken off.
        Assert.Equal(4100, ssPlayerInfo.Gold);
        Assert.Equal(ssGameWorld.GameTimelineState.PLAY, ssGameWorld.Instance.m_GameTimeLineState);
        int score = RaceFromGarageTests.Number(Score());
        // A rise of 50 shows the race goes on with the refilled tank.
        Assert.True(GameDriver.RunUntil(delegate { return RaceFromGarageTests.Number(Score()) > score + 50; }));

        // The next empty tank offers the gas for diamonds.
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("EmergentGas/TrophyBuyUse") != null; }));
        GameDriver.Tap("EmergentGas/TrophyBuyUse");
        Assert.True(GameDriver.RunUntil(delegate { return MenuPopUp.IsShow && Text("MenuPopUp(Clone)/MsgCenter") != ""; }));
        Assert.Equal("钻石不足，无法购买紧急加油。", Text("MenuPopUp(Clone)/MsgCenter"));
        // Still one request: the diamond purchase the player cannot afford never reaches the
        // server.
        Assert.Single(server.Requests(CSMSGIDS.CS_MSG_GAME_REQ_BUY_EMERGENCY_GAS));
    }

    // Tom's challenge taken up and raced to its end (data/PvP: won, 10,400 to his 7,000, both awards): the PvP result
    // names the winner, then shows both scores, Tom's flag the loser's; Home goes back to the garage.
    [Fact]
    public void TomsChallengeRacedToItsEndShowsThePvpResultAndGoesBackToTheGarage()
    {
        // The answers of data/PvP are laid over the shipped ones.
        server = LocalServer.Start(Data, Path.Combine(Data, "PvP"));
        GameDriver.SignInToGarage();
        // The challenge count appears on the PvP flag once the server has answered.
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("NormalFB/PVPFlag/count") != null; }));
        GameDriver.Tap("NormalFB/PVP");
        GameDriver.Tap("PVPBG/MyPVP");
        // Row 0 is Tom's challenge.
        GameDriver.Tap("MenuPVP(Clone)/Panel/Grid/0/ButtonPVP");
        GameDriver.Tap("MenuQuickStart(Clone)/StartButton");
        // Two taps on the quick-start button, as on the garage's steps.
        GameDriver.Tap("MenuQuickStart(Clone)/StartButton");
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("GameRecord/TitleNext") != null; }));
        Assert.Equal("超过对手的成绩", Text("GameRecord/TitleNext"));

        Assert.True(GameDriver.RunUntil(delegate { return MenuEndPVP.HasInstance && MenuEndPVP.Instance.gameObject.active; }));
        // The win is shown first, with the scores' panel hidden until later.
        Assert.True(MenuEndPVP.Instance.m_Win.active);
        Assert.False(MenuEndPVP.Instance.m_Panel.active);
        Assert.Equal("Racer", MenuEndPVP.Instance.m_Winner.text);
        Assert.Equal(200u, ssPvpData.m_PvpInfo.m_SelfAwardGold);
        Assert.Equal(50u, ssPvpData.m_PvpInfo.m_OthorAwardGold);
        Assert.True(GameDriver.RunUntil(delegate { return MenuEndPVP.Instance.m_Panel.active; }));
        // The player's score, 10,400, beats Tom's 7,000.
        Assert.Equal("10,400", MenuEndPVP.Instance.Score1.text);
        Assert.Equal("Tom", MenuEndPVP.Instance.Name2.text);
        Assert.Equal("7,000", MenuEndPVP.Instance.Score2.text);
        Assert.Equal("PKLose", MenuEndPVP.Instance.m_WinFlag2.spriteName);

        GameDriver.Tap("MenuEndPVP(Clone)/Panel/Home");
        Assert.True(GameDriver.RunUntil(delegate { return server.Requests(CSMSGIDS.CS_MSG_PLAYERINFO_REQ_PLAYERINFO).Count == 2; }));
        // Home leaves the end screen at the garage's home state.
        Assert.Equal(ViewGarage.UIState.HOME, ViewGarage.m_CurrentUIState);
    }

    // The score boost bought in the shop before the race is used by itself at its start: its notice shows (the
    // race's buttons and score board hidden meanwhile), then goes, the buttons and the score board come back, seen
    // again, and the race goes on.
    [Fact]
    public void ScoreBoostBroughtIntoTheRaceShowsItsNoticeThenTheButtonsComeBack()
    {
        server = LocalServer.Start(Data);
        GameDriver.SignInToGarage();
        GameDriver.Tap("Receive");
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "5,100"; }));
        GameDriver.Tap("StartButton");
        GameDriver.Tap("StartButton");
        // Row 18 of the shop is the score boost; the wait below checks it arrived.
        GameDriver.Tap("MenuShop2(Clone)/Panel/Grid/18/ButtonBuy");
        Assert.True(GameDriver.RunUntil(delegate { return ssPlayerInfo.Instance.GetItemCount(18) == 1; }));
        GameDriver.Tap("StartButton");

        string notice = Localization.instance.Get("NotifyBuffer_SCORE_ENHANCER");
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("NotifyBuffer/Item0/Label") != null && Text("NotifyBuffer/Item0/Label") == notice; }));
        // Only one notice: the boost is the only item brought in.
        Assert.Null(GameObject.Find("NotifyBuffer/Item1"));
        Assert.True(ssBufferMgr.Instance.IsBufferActive(EBufferType.EBT_SCORE_ENHANCER));
        MenuInGame menu = MenuInGame.Instance;
        // The race's buttons and score board stay hidden while the notice shows.
        Assert.False(menu.m_inputBtns[0].active);
        Assert.False(menu.m_gameRecord.active);

        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("ViewInGame(Clone)/NotifyBuffer") == null; }));
        Assert.True(menu.m_inputBtns[0].active && menu.m_inputBtns[2].active && menu.m_gameRecord.active);
        UILabel title = menu.m_gameRecord.transform.Find("TitleNext").GetComponent<UILabel>();
        // The score board fades back in until its title is fully opaque.
        Assert.True(GameDriver.RunUntil(delegate { return title.alpha == 1f; }));
        int score = RaceFromGarageTests.Number(Score());
        Assert.True(GameDriver.RunUntil(delegate { return RaceFromGarageTests.Number(Score()) > score + 50; }));
    }

    // A medal won in the race (data/PvP's end: the bronze of the best score in one race) grows in on the exp step
    // with its icon and its text.
    [Fact]
    public void MedalWonShowsAtTheEndOfTheRace()
    {
        server = LocalServer.Start(Data, Path.Combine(Data, "PvP"));
        RaceFromGarage();
        Assert.True(GameDriver.RunUntil(delegate { return MenuEndNormal.HasInstance && MenuEndNormal.Instance.gameObject.active; }));
        GameDriver.Tap("Next");
        // The medal is added to step 4 after Next.
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("Step4/ItemEndGameMedal(Clone)") != null; }));
        Transform medal = GameObject.Find("Step4/ItemEndGameMedal(Clone)").transform;
        Assert.Equal("获得铜牌：最高分", Text("ItemEndGameMedal(Clone)/Anim/Content"));
        Assert.Equal("Achievement4_1", medal.Find("Anim/Medal/Icon").GetComponent<UISymmetricSprite>().spriteName);
        // The medal grows in until its scale reaches one.
        Assert.True(GameDriver.RunUntil(delegate { return medal.localScale == Vector3.one; }));
    }
}
