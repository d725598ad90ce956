using System;
using System.IO;
using Protocol;
using UnityEngine;
using UnityPlayer;
using Xunit;

// A player's card (MenuPlayerInfo) and its medals (MenuMedal, MenuAchievementInfo) from the friends' ranking; with
// the answers of a new week laid over the shipped ones (data/WeekResult), the crown and last week's ranking at the
// garage's start; the players near by (MenuLocation) for a WeChat login.
[Collection("engine")]
public class PlayerCardTests : IDisposable
{
    static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");
    static readonly string WeekResult = Path.Combine(Data, "WeekResult");
    /// <summary>
    /// Each test gets its own temporary folder for answers laid over the others.
    /// </summary>
    string over = Directory.CreateTempSubdirectory("week").FullName;
    GameServer.Server server;

    public void Dispose()
    {
        // The server is stopped before the folder it reads is deleted.
        LocalServer.Stop(server);
        Directory.Delete(over, true);
    }

    static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    // Lina's line of the ranking opens her card (the server's answer for her uid): name, level, score, crowns, car and
    // its refits; Medal lists her achievements with their values, one opens its info with the threshold of its next
    // level; each Close goes back, and Back from the card to the garage's home.
    [Fact]
    public void CardFromTheRankingListsItsMedalsAndOpensOne()
    {
        server = LocalServer.Start(Data);
        GameDriver.SignInToGarage();
        // Taking the login award clears its popup so the friend list can be tapped.
        GameDriver.Tap("Receive");
        GameDriver.Tap("FriendList/Grid/125000");
        Assert.True(GameDriver.RunUntil(delegate { return ViewGarage.m_CurrentUIState == ViewGarage.UIState.PLAYER_INFO; }));
        // The ranking line sends Lina's uid in the card request.
        Assert.Equal(10002u, server.Requests(CSMSGIDS.CS_MSG_PLAYERINFO_REQ_GET_VISIBLE_INFO)[0].stMsgPara.stReqGetPlayerVisibleInfoPara.dwUID);
        Assert.Equal("Lina", Text("MenuPlayerInfo(Clone)/Name"));
        Assert.Equal("3", Text("MenuPlayerInfo(Clone)/Level"));
        Assert.Equal("12,500", Text("MenuPlayerInfo(Clone)/Score"));
        Assert.Equal("2", Text("MenuPlayerInfo(Clone)/Crowns/Crown/Gold"));
        Assert.Equal("3", Text("MenuPlayerInfo(Clone)/Crowns/Crown/Bronze"));
        Assert.Equal("Car10040", Text("MenuPlayerInfo(Clone)/Car/Name"));
        Assert.Equal("Lv3", Text("MenuPlayerInfo(Clone)/Car/Lv1"));

        GameDriver.Tap("MenuPlayerInfo(Clone)/Medal");
        Assert.Equal(13, GameObject.Find("MenuMedal(Clone)/Grid").transform.childCount);
        Assert.Equal("120", Text("MenuMedal(Clone)/Grid/0/Value"));
        Assert.Equal("1.2M", Text("MenuMedal(Clone)/Grid/10/Value"));
        GameDriver.Tap("MenuMedal(Clone)/Grid/2");
        Assert.True(MenuAchievementInfo.Instance.gameObject.active);
        Assert.Equal("累计连击10,000次", Text("MenuAchievementInfo(Clone)/Desc"));

        GameDriver.Tap("MenuAchievementInfo(Clone)/Close");
        Assert.False(MenuAchievementInfo.Instance.gameObject.active);
        GameDriver.Tap("MenuMedal(Clone)/Close");
        // Closing the medals returns to the card, which still shows Lina.
        Assert.Equal(ViewGarage.UIState.PLAYER_INFO, ViewGarage.m_CurrentUIState);
        Assert.Equal("Lina", Text("MenuPlayerInfo(Clone)/Name"));
        GameDriver.Tap("MenuTopNav(Clone)/Back");
        Assert.Equal(ViewGarage.UIState.HOME, ViewGarage.m_CurrentUIState);
    }

    // A new week: third of the friends last week, the player sees the bronze crown, then last week's ranking with
    // the player third; Confirm (once the server cleared last week's rank) goes on to today's login award.
    [Fact]
    public void WeekResultShowsTheCrownThenTheRanksThenTheLoginAward()
    {
        server = LocalServer.Start(Data, WeekResult);
        // SignIn stops before the garage, because the week result and the login award come first.
        GameDriver.SignIn();
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("MenuCongratulation(Clone)/Crown") != null; }));
        Assert.Equal("Crown3", GameObject.Find("MenuCongratulation(Clone)/Crown").GetComponent<UISprite>().spriteName);

        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("MenuWeekResult(Clone)/Confirm") != null; }));
        Assert.Equal("Lina", Text("MenuWeekResult(Clone)/Panel/Grid/150000/Name"));
        Assert.Equal("1", Text("MenuWeekResult(Clone)/Panel/Grid/150000/Rank"));
        Assert.Equal("Racer", Text("MenuWeekResult(Clone)/Panel/Grid/90001/Name"));
        Assert.Equal("3", Text("MenuWeekResult(Clone)/Panel/Grid/90001/Rank"));
        Assert.Equal("4", Text("MenuWeekResult(Clone)/Panel/Grid/80000/Rank"));
        // The bronze crown count follows from the third place of last week.
        Assert.Equal(1u, ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwWeekBronzeCrownCount);

        GameDriver.Tap("MenuWeekResult(Clone)/Confirm");
        Assert.True(GameDriver.RunUntil(delegate { return MenuLoginTask.HasInstance && MenuLoginTask.Instance.gameObject.active; }));
    }

    // Fourth last week (the server's rank counted from 1; Tom now above the player): no crown, the first three
    // friends and the player's own line with rank 4.
    [Fact]
    public void WeekResultBelowTheFirstThreeShowsThePlayersRank()
    {
        string list = "CS_MSG_FRIEND_RES_GET_FRIEND_LIST.txt";
        // This copy, laid over WeekResult, changes the player's rank from 3 to 4 and raises a
        // last-week score from 8,000 to 10,000.
        File.WriteAllText(Path.Combine(over, list), File.ReadAllText(Path.Combine(WeekResult, list))
            .Replace("wLastWeekRank = 3", "wLastWeekRank = 4").Replace("LastWeek = 8000", "LastWeek = 10000"));
        server = LocalServer.Start(Data, WeekResult, over);
        GameDriver.SignIn();
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("MenuWeekResult(Clone)/Confirm") != null; }));
        // A rank of 4 gives no crown, so MenuCongratulation never opens.
        Assert.Null(GameObject.Find("MenuCongratulation(Clone)"));
        Assert.Equal("3", Text("MenuWeekResult(Clone)/Panel/Grid/100000/Rank"));
        Assert.Equal("Racer", Text("MenuWeekResult(Clone)/Panel/Grid/90001/Name"));
        Assert.Equal("4", Text("MenuWeekResult(Clone)/Panel/Grid/90001/Rank"));
    }

    // Fourth last week with only Lina scored besides the player: the ranking lists the two of them, the player with
    // rank 4, and Confirm comes.
    [Fact]
    public void WeekResultBelowTheFirstThreeWithFewerScoresShowsThePlayersRank()
    {
        string list = "CS_MSG_FRIEND_RES_GET_FRIEND_LIST.txt";
        File.WriteAllText(Path.Combine(over, list), File.ReadAllText(Path.Combine(WeekResult, list))
            .Replace("wLastWeekRank = 3", "wLastWeekRank = 4").Replace("LastWeek = 8000", "LastWeek = 0")
            .Replace("LastWeek = 11000", "LastWeek = 0"));
        server = LocalServer.Start(Data, WeekResult, over);
        GameDriver.SignIn();
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("MenuWeekResult(Clone)/Confirm") != null; }));
        // Only Lina and the player are listed, since friends with no score are left out.
        Assert.Equal(2, GameObject.Find("MenuWeekResult(Clone)/Panel/Grid").transform.childCount);
        Assert.Equal("1", Text("MenuWeekResult(Clone)/Panel/Grid/150000/Rank"));
        Assert.Equal("4", Text("MenuWeekResult(Clone)/Panel/Grid/90001/Rank"));
    }

    // A card with no cars shown (the server's answer lists none) opens with the player's name and score.
    [Fact]
    public void CardWithNoCarsOpens()
    {
        string card = "CS_MSG_PLAYERINFO_RES_GET_VISIBLE_INFO.txt";
        File.WriteAllText(Path.Combine(over, card), File.ReadAllText(Path.Combine(Data, card))
            .Replace("wVehicleRefitNum = 1", "wVehicleRefitNum = 0"));
        server = LocalServer.Start(Data, over);
        GameDriver.SignInToGarage();
        GameDriver.Tap("Receive");
        GameDriver.Tap("FriendList/Grid/125000");
        Assert.True(GameDriver.RunUntil(delegate { return ViewGarage.m_CurrentUIState == ViewGarage.UIState.PLAYER_INFO; }));
        Assert.Equal("Lina", Text("MenuPlayerInfo(Clone)/Name"));
        Assert.Equal("12,500", Text("MenuPlayerInfo(Clone)/Score"));
    }

    // A WeChat login (offered when the preference EnableWeChat is 1) shows Location among the friends' buttons: the
    // plugin's stand-in finds the position, the game reports it and lists the two players near by with their
    // distance, and the player last.
    [Fact]
    public void LocationListsTheNearPlayersWithTheirDistance()
    {
        server = LocalServer.Start(Data);
        // The UI state is static, so a value left by an earlier test is reset to HOME first.
        ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
        // The preference is set before Player.Start, because the login offer is decided at start.
        PlayerPrefs.SetInt("EnableWeChat", 1);
        Player.Start();
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("AgreeBtn") != null; }));
        GameDriver.Tap("AgreeBtn");
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("ButtonWX") != null; }));
        GameDriver.Tap("ButtonWX");
        Assert.True(GameDriver.RunUntil(delegate { return MenuLoginTask.HasInstance && MenuLoginTask.Instance.gameObject.active; }));
        GameDriver.Tap("Receive");
        GameDriver.Tap("OtherButtons/Normal/More");
        GameDriver.Tap("MoreOption/Location");
        // This Ok agrees to share the position before the Location menu opens.
        GameDriver.Tap("MenuPopUp(Clone)/Ok");

        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("MenuLocation(Clone)/Panel/Grid/9500") != null; }));
        // The position is reported exactly once before the near players are listed.
        Assert.Single(server.Requests(CSMSGIDS.CS_MSG_LBS_REQ_SET_PLAYERPOSITION));
        Assert.Equal("Kai", Text("MenuLocation(Clone)/Panel/Grid/9500/Name"));
        Assert.Equal("100米以内", Text("MenuLocation(Clone)/Panel/Grid/9500/Distance"));
        Assert.Equal("Yuki", Text("MenuLocation(Clone)/Panel/Grid/6200/Name"));
        Assert.Equal("1300米以内", Text("MenuLocation(Clone)/Panel/Grid/6200/Distance"));
        Assert.Equal("3", Text("MenuLocation(Clone)/Panel/Grid/0/Rank"));
    }
}
