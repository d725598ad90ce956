using System;
using System.IO;
using Protocol;
using UnityEngine;
using Xunit;

// The lottery, the day's quests and the mail, each from the garage in the player against the stand-in server's
// shipped answers.
[Collection("engine")]
public class LotteryQuestMailTests : IDisposable
{
    /// <summary>
    /// A new server is started for each test, as with every test class in the engine collection.
    /// </summary>
    GameServer.Server server = LocalServer.Start(Path.Combine(AppContext.BaseDirectory, "data"));

    public void Dispose()
    {
        LocalServer.Stop(server);
    }

    // The garage after taking today's login award: 5,100 gold.
    static void ToGarage()
    {
        GameDriver.SignInToGarage();
        GameDriver.Tap("Receive");
        // The gold is 5,000 + 100 from the login award = 5,100.
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "5,100"; }));
    }

    // The friends' panel opens the server's gold lottery (five awards, three draws); drawing one card for 500 gold
    // flips the cards to the one drawn, 1,000 gold, and the gold the server counted: 5,100 - 500 + 1,000.
    [Fact]
    public void LotteryDrawsOneCard()
    {
        ToGarage();
        // The lottery info arrives from the server after the garage opens, so the test waits for
        // it to be open before tapping.
        Assert.True(GameDriver.RunUntil(delegate { return ssLotteryData.m_ValidLotteryInfoPara.bIsOpen > 0; }));
        GameDriver.Tap("FriendBG/Lottery");
        MenuLottery lottery = MenuLottery.Instance;
        Assert.True(lottery.gameObject.active);
        Assert.Equal("Gold Lottery", lottery.m_typeBtnCfg[0].m_lab.text);
        Assert.Equal("500", lottery.m_objDrawBtns[0].transform.Find("Label_Cost").GetComponent<UILabel>().text);
        Assert.Equal(5, lottery.GetComponentsInChildren<ItemLotteryData>().Length);
        // Before a draw, this label shows the player's gold.
        Assert.Equal("5,100", lottery.m_labCost.text);

        GameDriver.Tap("DrawBtn0");
        // The gold is 5,100 - 500 + 1,000 = 5,600.
        Assert.True(GameDriver.RunUntil(delegate { return lottery.m_labCost.text == "5,600"; }));
        CSReqDrawLotteryPara draw = server.Requests(CSMSGIDS.CS_MSG_REQ_DRAW_LOTTERY)[0].stMsgPara.stReqDrawLotteryPara;
        Assert.Equal(1, draw.stDrawInfo.bDrawNum);
        Assert.Equal(500u, draw.stDrawInfo.dwConsumeGold);
        ItemLotteryData[] shown = lottery.GetComponentsInChildren<ItemLotteryData>();
        // After the draw, the five award cards give way to the one drawn.
        Assert.Single(shown);
        Assert.Equal("x1,000", shown[0].lb.text);
        Assert.True(lottery.m_objDrawAgainBtn.active);
    }

    // The quests' button lists the server's four quests; the award of the one done, 300 gold, is taken and it shows taken.
    [Fact]
    public void QuestDoneGivesItsAward()
    {
        ToGarage();
        GameDriver.Tap("Task");
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("MenuQuest(Clone)/Panel/Grid/1001") != null; }));
        // This path is shorter than the one waited on, and it finds the same quest row.
        ItemQuest done = GameObject.Find("Grid/1001").GetComponent<ItemQuest>();
        Assert.Equal("First Race", done.m_TaskName.text);
        Assert.Equal("x300", done.m_ItemNum.text);
        Assert.Equal("1/3", GameObject.Find("Grid/1002").GetComponent<ItemQuest>().m_ProgressLabel.text);
        Assert.Equal("Good Friend", GameObject.Find("Grid/1004").GetComponent<ItemQuest>().m_TaskName.text);

        GameDriver.Tap("1001/Parent/Button");
        // The gold is 5,100 + 300 = 5,400.
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "5,400"; }));
        Assert.Equal(1001u, server.Requests(CSMSGIDS.CS_MSG_TASK_REQ_GET_TASK_AWARD)[0].stMsgPara.stReqGetTaskAwardPara.dwTaskID);
        // A taken award hides its button and shows the second mask.
        Assert.False(done.m_Button.active);
        Assert.True(done.m_Mask2.active);
    }

    // The mail button opens the mail; the system mails' tab lists the server's mail with its 200 gold; taking all
    // deletes it in one batch, adds the gold and leaves the empty list's tip.
    [Fact]
    public void MailGivesItsAwardToGetAll()
    {
        ToGarage();
        GameDriver.Tap("FriendBG/Mail");
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("MenuMail(Clone)/SysMail") != null; }));
        // SysMail is tapped only after this frame, so Start's choice of the gifts' tab comes first
        // and does not undo the tap.
        PlayerLoop.RunFrame(UnityPlayer.Player.FrameTime);  // its Start: the gifts' tab first
        GameDriver.Tap("SysMail");
        MenuMail menu = MenuMail.Instance;
        // the mails that the garage asked for come on the network's own time (today's award is taken without the server)
        Assert.True(GameDriver.RunUntil(delegate { return menu.m_Grid.GetComponentsInChildren<ItemMail>().Length > 0; }));
        ItemMail[] items = menu.m_Grid.GetComponentsInChildren<ItemMail>();
        Assert.Single(items);
        Assert.Equal(Localization.instance.Get("SpeedUpTeam"), items[0].mailSender.text);
        Assert.Equal("200", items[0].GiftCount.text);
        // The mail flag counts the one unread system mail.
        Assert.Equal("1", menu.m_objMailFlag.transform.Find("count").GetComponent<UILabel>().text);

        GameDriver.Tap("GetAll");
        // The gold is 5,100 + 200 = 5,300.
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "5,300"; }));
        CSReqDeleteMailBatchPara batch = server.Requests(CSMSGIDS.CS_MSG_REQ_DELETE_MAIL_BATCH)[0].stMsgPara.stReqDeleteMailBatchPara;
        Assert.Equal((byte)ENMMAILTYPE.EMT_SYSTEM_MSG, batch.bType);
        Assert.Equal(1, batch.wNum);
        // The batch names the mail by its version, and minor 1 is the one mail listed.
        Assert.Equal(1u, batch.astMailVersion[0].dwMinor);
        // This result is not asserted. The check that follows fails on its own if the list never
        // empties.
        GameDriver.RunUntil(delegate { return menu.m_Grid.GetComponentsInChildren<ItemMail>().Length == 0; });
        Assert.Empty(menu.m_Grid.GetComponentsInChildren<ItemMail>());
        Assert.Equal(Localization.instance.Get("NonSystemMail"), menu.m_MailTipsText.text);
    }
}
