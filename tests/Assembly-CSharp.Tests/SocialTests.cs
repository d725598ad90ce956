using System;
using System.IO;
using Protocol;
using UnityEngine;
using Xunit;

// The garage's social panel (MenuFriend) against the server's shipped answers: the friends' ranking, a tire for a
// friend and a friend's fund; the challenges with friends (MenuPVP) and challenging one; with the answers of a star
// race in progress laid over them, its quests, its teams and joining one.
[Collection("engine")]
public class SocialTests : IDisposable
{
    static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");
    GameServer.Server server;

    public void Dispose()
    {
        LocalServer.Stop(server);
    }

    static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    static string Sprite(string path)
    {
        return GameObject.Find(path).GetComponent<UISprite>().spriteName;
    }

    // The ranking shows Lina (this week's 12,500), Tom (last week's 8,000) and the player; a tire to Lina marks her
    // button sent; taking her fund in the funds' list adds its 200 gold and counts one more fund taken today.
    [Fact]
    public void FriendsRankingSendsATireAndTakesAFund()
    {
        server = LocalServer.Start(Data);
        GameDriver.SignInToGarage();
        GameDriver.Tap("Receive");
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "5,100"; }));
        Assert.Equal("Lina", Text("FriendList/Grid/125000/Name"));
        Assert.Equal("1", Text("FriendList/Grid/125000/Rank"));
        Assert.Equal("12,500", Text("FriendList/Grid/125000/Score"));
        Assert.Equal("Tom", Text("FriendList/Grid/-499920000/Name"));
        Assert.Equal("8,000", Text("FriendList/Grid/-499920000/lastScore"));
        Assert.Equal("Racer", Text("FriendList/Grid/-499999999/Name"));
        Assert.Equal("3", Text("FriendList/Grid/-499999999/Rank"));

        Assert.Equal("Pass", Sprite("125000/ButtonPass/Background"));
        GameDriver.Tap("125000/ButtonPass");
        Assert.True(GameDriver.RunUntil(delegate { return Sprite("125000/ButtonPass/Background") == "PassOK"; }));
        Assert.Equal(10002u, server.Requests(CSMSGIDS.CS_MSG_FRIEND_REQ_SEND_TIRE_GIFT)[0].stMsgPara.stReqSendFriendTireGiftPara.dwFriendUID);

        GameDriver.Tap("NormalFB/Fund");
        Assert.Equal("Lina", Text("FundList/Grid/0/Name"));
        Assert.Equal("200", Text("FundList/Grid/0/ButtonGet/TextVal"));
        GameDriver.Tap("FundList/Grid/0/ButtonGet");
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "5,300"; }));
        Assert.Equal("今日已领取3/5次，还可领取2次", Text("FundPanel/Friend/Top/Label_FundNum"));
        Assert.Equal("Tom", Text("FundList/Grid/0/Name"));
        Assert.Equal(10002u, server.Requests(CSMSGIDS.CS_MSG_FRIEND_REQ_GET_FUND)[0].stMsgPara.stReqFriendGetFundPara.dwFriendUID);
    }

    // A fund taken past the day's limit (data/FundLimit): the server's refusal, tip 5051, shows its text in the
    // game's popup and no gold is added.
    [Fact]
    public void FundPastTheDaysLimitShowsTheTipsText()
    {
        server = LocalServer.Start(Data, Path.Combine(Data, "FundLimit"));
        GameDriver.SignInToGarage();
        GameDriver.Tap("Receive");
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "5,100"; }));
        GameDriver.Tap("NormalFB/Fund");
        GameDriver.Tap("FundList/Grid/0/ButtonGet");
        Assert.True(GameDriver.RunUntil(delegate { return MenuPopUp.IsShow && Text("MenuPopUp(Clone)/MsgLeft") != ""; }));
        Assert.Equal("今天领取好友资助的次数已经用完了。", Text("MenuPopUp(Clone)/MsgLeft"));
        Assert.Equal("5,100", MenuTopNav.Instance.m_LabelGold.text);
    }

    // The award for inviting 2 friends refused by the server (tip 5070): its text shows in the game's popup and the
    // award can still be taken; taken (the shipped answer), it shows as taken.
    [Fact]
    public void InvitationAwardRefusedShowsTheTipsTextThenTaken()
    {
        string refused = Directory.CreateTempSubdirectory("invitation").FullName;
        string answer = Path.Combine(refused, "CS_MSG_FRIEND_RES_GET_INVITATION_AWARD.txt");
        File.WriteAllText(answer, "stResultInfo.wID = 5070\n");
        server = LocalServer.Start(Data, refused);
        GameDriver.SignInToGarage();
        GameDriver.Tap("Receive");
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("FriendBG/Bonus/Button2") != null; }));
        GameDriver.Tap("FriendBG/Bonus/Button2");
        GameDriver.Tap("Grid/ItemFriendBonus(Clone)");
        Assert.True(GameDriver.RunUntil(delegate { return MenuPopUp.IsShow && Text("MenuPopUp(Clone)/MsgCenter") != ""; }));
        Assert.Equal("邀请好友的奖励已经关闭。", Text("MenuPopUp(Clone)/MsgCenter"));
        Assert.NotNull(GameObject.Find("Grid/ItemFriendBonus(Clone)/CanGet"));

        File.Delete(answer);
        GameDriver.Tap("Grid/ItemFriendBonus(Clone)");
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("Grid/ItemFriendBonus(Clone)/AlreadyGot") != null; }));
        Directory.Delete(refused);
    }

    // PVP: the challenges from the server, Tom's waiting and a won result; clearing the result asks the server to
    // delete it. Challenging Lina takes the player to the garage's start with her as the rival, and the start of
    // the race names her to the server.
    [Fact]
    public void PvpListsTheChallengesClearsAResultAndChallengesAFriend()
    {
        server = LocalServer.Start(Data);
        GameDriver.SignInToGarage();
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("NormalFB/PVPFlag/count") != null; }));
        GameDriver.Tap("NormalFB/PVP");
        Assert.Equal("2", Text("PVPBG/Point/Num"));
        GameDriver.Tap("PVPBG/MyPVP");
        Assert.Equal("Tom", Text("MenuPVP(Clone)/Panel/Grid/0/Left/Name"));
        Assert.Equal("7,000", Text("MenuPVP(Clone)/Panel/Grid/0/Left/Score"));
        Assert.Equal("15,000", Text("MenuPVP(Clone)/Panel/Grid/1/Left/Score"));
        Assert.Equal("11,000", Text("MenuPVP(Clone)/Panel/Grid/1/Right/Score"));
        Assert.Equal("胜利", Text("MenuPVP(Clone)/Panel/Grid/1/ButtonPVP/Label"));

        GameDriver.Tap("MenuPVP(Clone)/Panel/Grid/1/ButtonPVP");
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("MenuPVP(Clone)/Panel/Grid/1") == null; }));
        Assert.Equal("Tom", Text("MenuPVP(Clone)/Panel/Grid/0/Left/Name"));
        CSReqDeleteMailPara delete = server.Requests(CSMSGIDS.CS_MSG_REQ_DELETE_MAIL)[0].stMsgPara.stReqDeleteMailPara;
        Assert.Equal((byte)ENMMAILTYPE.EMT_CHALLENGE_RESULT, delete.bType);
        Assert.Equal(1u, delete.stMailVersion.dwMajor);

        GameDriver.Tap("MenuPVP(Clone)/Close");
        GameDriver.Tap("125000/ButtonPVP");
        Assert.Equal(ViewGarage.UIState.GARAGE, ViewGarage.m_CurrentUIState);
        Assert.NotNull(GameObject.Find("MenuQuickStart(Clone)/PVP"));
        Assert.Equal("PKStartButton", GameObject.Find("MenuQuickStart(Clone)/StartButton/BG").GetComponent<UISlicedSprite>().spriteName);
        GameDriver.Tap("MenuQuickStart(Clone)/StartButton");
        GameDriver.Tap("MenuQuickStart(Clone)/StartButton");
        Assert.True(GameDriver.RunUntil(delegate { return server.Requests(CSMSGIDS.CS_MSG_GAME_REQ_START_GAME).Count > 0; }));
        CSReqStartGamePara start = server.Requests(CSMSGIDS.CS_MSG_GAME_REQ_START_GAME)[0].stMsgPara.stReqStartGamePara;
        Assert.Equal((byte)GameMode.GM_FRIEND_CHALLENGE, start.bGameMode);
        Assert.Equal(10002u, start.dwChallengeFriendUID);
    }

    // A star race in progress: after today's award the garage shows its quests, the first done; taking its award
    // marks it done. The teams ranked by score, Aria's racers, and joining Aria from its page: the server gets the
    // change of team and Aria shows as the player's team.
    [Fact]
    public void StarRaceQuestAwardTeamsAndJoiningATeam()
    {
        server = LocalServer.Start(Data, Path.Combine(Data, "StarRace"));
        GameDriver.SignInToGarage();
        GameDriver.Tap("Receive");
        Assert.True(GameDriver.RunUntil(delegate { return ViewGarage.m_CurrentUIState == ViewGarage.UIState.STARQUEST; }));
        Assert.Equal("Race 3 times for your team", Text("Bronze/Task0/TaskContent"));
        Assert.Equal("1/3", Text("Bronze/Progress"));
        Assert.Null(GameObject.Find("Bronze/Task0/Done"));
        GameDriver.Tap("Bronze/Task0/Button");
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("Bronze/Task0/Done") != null; }));
        Assert.Equal(101u, server.Requests(CSMSGIDS.CS_MSG_MATCH_REQ_TASK_AWARD)[0].stMsgPara.stReqGetMatchTaskAwardPara.dwTaskID);

        GameDriver.Tap("MenuTopNav(Clone)/Back");
        GameDriver.Tap("ButtonStarRace");
        Assert.Equal("Aria", Text("StarRaceList/Grid/32000800/Name"));
        Assert.Equal("1", Text("StarRaceList/Grid/32000800/Rank"));
        Assert.Equal("Comet", Text("StarRaceList/Grid/21000400/Name"));
        GameDriver.Tap("StarRaceList/Grid/32000800");
        Assert.True(GameDriver.RunUntil(delegate { return ViewGarage.m_CurrentUIState == ViewGarage.UIState.STARINFO; }));
        Assert.Equal("Faster than the wind", Text("MenuStarInfo(Clone)/Slogan"));
        Assert.Equal("Mia", Text("RacerPanel/Grid/320000/Name"));
        Assert.Equal("加入战队", Text("ChangeTeam/Label"));

        GameDriver.Tap("ChangeTeam");
        Assert.Equal("Blaze", Text("MenuStarSelect(Clone)/PanelSelect/Grid/275000/Name"));
        GameDriver.Tap("MenuStarSelect(Clone)/PanelSelect/Grid/320000/ButtonJoin");
        Assert.True(GameDriver.RunUntil(delegate { return MenuStarShare.getInstance() != null; }));
        Assert.Equal((ushort)1, server.Requests(CSMSGIDS.CS_MSG_MATCH_REQ_CHANGE_TEAM)[0].stMsgPara.stReqChangeMatchTeamPara.wNewTeamID);
        GameDriver.Tap("MenuStarShare(Clone)/OK");
        Assert.True(GameDriver.RunUntil(delegate
        {
            GameObject aria = GameObject.Find("StarRaceList/Grid/32000800/BackGround");
            return aria != null && aria.GetComponent<UISlicedSprite>().spriteName == "InsidePanelBG1";
        }));
    }
}
