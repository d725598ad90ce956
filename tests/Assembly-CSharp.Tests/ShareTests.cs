using System;
using System.IO;
using Protocol;
using UnityEngine;
using UnityPlayer;
using Xunit;

// Sharing after a Facebook login (the login answer lets the account share): the game's Share sends the share to the
// platform plugin's stand-in, and on its answer (a success) tells the server.
[Collection("engine")]
public class ShareTests : IDisposable
{
    static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");
    /// <summary>
    /// Set in each test, since the two tests start the server on different answers.
    /// </summary>
    GameServer.Server server;

    public void Dispose()
    {
        LocalServer.Stop(server);
    }

    // A new player from scene 0 through the terms to the Facebook login, the garage and today's award.
    static void SignInWithFacebook()
    {
        // m_CurrentUIState is static. It is set back to HOME because an earlier test in the
        // collection may have left it in another state.
        ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
        Player.Start();
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("AgreeBtn") != null; }));
        GameDriver.Tap("AgreeBtn");
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("ButtonFB") != null; }));
        GameDriver.Tap("ButtonFB");
        // The login award's menu showing means the garage has been reached.
        Assert.True(GameDriver.RunUntil(delegate { return MenuLoginTask.HasInstance && MenuLoginTask.Instance.gameObject.active; }));
        GameDriver.Tap("Receive");
    }

    // A race from the garage ends with a new record that may be shown off: Share opens the share page with the score,
    // its Facebook button shares the picture and the server is told of the new record; Back closes the page.
    [Fact]
    public void ANewRecordIsSharedFromTheRacesEnd()
    {
        server = LocalServer.Start(Data);
        SignInWithFacebook();
        // Each StartButton moves one step: HOME to GARAGE, GARAGE to SHOP, then the race. Waiting
        // for each state keeps the next tap from landing on the screen before.
        GameDriver.Tap("StartButton");
        Assert.True(GameDriver.RunUntil(delegate { return ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE; }));
        GameDriver.Tap("StartButton");
        Assert.True(GameDriver.RunUntil(delegate { return ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHOP; }));
        GameDriver.Tap("StartButton");
        Assert.True(GameDriver.RunUntil(delegate { return MenuEndNormal.HasInstance && MenuEndNormal.Instance.gameObject.active; }));

        GameDriver.Tap("Step1/Share");
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("StepShare/FBShareToAll") != null; }));
        // The race's new record, 400, shows on the share page.
        Assert.Equal("400", GameObject.Find("StepShare/Score").GetComponent<UILabel>().text);
        GameDriver.Tap("StepShare/FBShareToAll");
        // The server is told only after the plugin's answer, so this waits for the request.
        // Exactly one record tip is expected.
        Assert.True(GameDriver.RunUntil(delegate { return server.Requests(CSMSGIDS.CS_MSG_REQ_SEND_OPEN_PLAT_TIPS).Count == 1; }));
        CSReqSendOpenPlatTipsPara tips = server.Requests(CSMSGIDS.CS_MSG_REQ_SEND_OPEN_PLAT_TIPS)[0].stMsgPara.stReqSendOpenPlatTipsPara;
        Assert.Equal((ushort)ENMOPENPLATTIPSTYPE.EOPTT_NEW_RECORD, tips.wID);
        // The Facebook button is greyed once the share is done.
        Assert.Equal("FBShareBtn_Grey", MenuEndNormal.Instance.m_FBShareToAllBG.spriteName);

        GameDriver.Tap("StepShare/Back");
        Assert.False(MenuEndNormal.Instance.m_StepShare.active);
        Assert.True(MenuEndNormal.Instance.m_Step1.active);
    }

    // With a star race in progress, joining Aria opens its share page: Share shares the picture, the server counts the
    // team's share and its award (5 diamonds) shows.
    [Fact]
    public void TheStarTeamIsSharedAfterJoiningAndItsAwardShows()
    {
        // The star race's answers are laid over the shipped ones.
        server = LocalServer.Start(Data, Path.Combine(Data, "StarRace"));
        SignInWithFacebook();
        // After today's award, the entry tasks move on to the star race's quests. Back leaves
        // them.
        Assert.True(GameDriver.RunUntil(delegate { return ViewGarage.m_CurrentUIState == ViewGarage.UIState.STARQUEST; }));
        GameDriver.Tap("MenuTopNav(Clone)/Back");
        GameDriver.Tap("ButtonStarRace");
        GameDriver.Tap("StarRaceList/Grid/32000800");
        Assert.True(GameDriver.RunUntil(delegate { return ViewGarage.m_CurrentUIState == ViewGarage.UIState.STARINFO; }));
        GameDriver.Tap("ChangeTeam");
        GameDriver.Tap("MenuStarSelect(Clone)/PanelSelect/Grid/320000/ButtonJoin");
        Assert.True(GameDriver.RunUntil(delegate { return MenuStarShare.getInstance() != null; }));

        GameDriver.Tap("MenuStarShare(Clone)/Share");
        // The tips show once the share is done, and only then is the server's request checked.
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("MenuStarShare(Clone)/ShareTips") != null; }));
        Assert.Equal((ushort)ENMOPENPLATTIPSTYPE.EOPTT_MATCH_JOINTEAM_SHARE, server.Requests(CSMSGIDS.CS_MSG_MATCH_REQ_SHARE)[0].stMsgPara.stReqMatchSharePara.wID);
    }
}
