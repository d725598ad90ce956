using System;
using System.Collections.Generic;
using System.IO;
using Protocol;
using UnityEngine;
using Xunit;

// The garage's refit and the shop's power-up, from the garage's home against the server's shipped answers.
[Collection("engine")]
public class GarageShopTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own server and its own
    /// game state pointed at it.
    /// </summary>
    GameServer.Server server = LocalServer.Start(Path.Combine(AppContext.BaseDirectory, "data"));

    public void Dispose()
    {
        // This runs after each test. The next test's Start points the game at a new server.
        LocalServer.Stop(server);
    }

    static UILabel Label(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>();
    }

    // Garage, then Refit: the first refit of the car's acceleration costs 500 of the 5,000 gold; the server's answer
    // (level 1, 4,500 gold left) shows in the top bar and in the refit menu (the next level's value and price).
    [Fact]
    public void RefittingTheCurrentCarSpendsGoldAndShowsTheNextLevel()
    {
        // The sign-in gives 5,000 gold, and every amount below is counted from that.
        GameDriver.SignInToGarage();
        GameDriver.Tap("MenuQuickStart(Clone)/Garage");
        GameDriver.Tap("MenuGarage(Clone)/ButtonModi");
        Assert.Equal("3 Km/s", Label("Refit/Accel/Km").text);
        Assert.Equal("500", Label("Refit/Accel/Gold").text);
        // With no level mark yet, the acceleration is still at level 0.
        Assert.Null(GameObject.Find("Refit/Accel/Flag1"));     // the first of the four level marks

        GameDriver.Tap("Refit/Accel/Button");
        // RunUntil's result is asserted, so a missing server answer fails here rather than at the
        // labels below. The gold is 5,000 - 500 = 4,500.
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "4,500"; }));
        Assert.Equal("3.2 Km/s", Label("Refit/Accel/Km").text);
        // The price shown is now the next level's: 500 for level 1, 1,000 for level 2.
        Assert.Equal("1,000", Label("Refit/Accel/Gold").text);
        Assert.NotNull(GameObject.Find("Refit/Accel/Flag1"));

        List<CSMsg> refits = server.Requests(CSMSGIDS.CS_MSG_VEHICLE_REQ_REFIT_VEHICLE);
        Assert.Single(refits);
        // This is the vehicle the garage holds as current when the test begins.
        Assert.Equal(10040u, refits[0].stMsgPara.stReqRefitVehiclePara.dwVehicleID);
        Assert.Equal((byte)REFIT_TYPE.ERT_ACCEL, refits[0].stMsgPara.stReqRefitVehiclePara.bRefitType);
    }

    // Garage, then Start opens the shop: the score boost (commodity 18) for 1,000 gold; buying it leaves the server's
    // 4,000 gold in the top bar and one of it on its card.
    [Fact]
    public void BuyingAPowerUpWithGoldShowsItOnItsCard()
    {
        GameDriver.SignInToGarage();
        GameDriver.Tap("MenuQuickStart(Clone)/Garage");
        GameDriver.Tap("MenuQuickStart(Clone)/StartButton");
        Assert.Equal("1,000", Label("MenuShop2(Clone)/Panel/Grid/18/Cost").text);
        // An empty count means none of it is owned yet.
        Assert.Equal("", Label("MenuShop2(Clone)/Panel/Grid/18/Num").text);

        GameDriver.Tap("MenuShop2(Clone)/Panel/Grid/18/ButtonBuy");
        // The gold is 5,000 - 1,000 = 4,000.
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "4,000"; }));
        Assert.Equal("1", Label("MenuShop2(Clone)/Panel/Grid/18/Num").text);

        List<CSMsg> buys = server.Requests(CSMSGIDS.CS_MSG_SHOP_REQ_BUY_COMMODITY);
        Assert.Single(buys);
        Assert.Equal(18u, buys[0].stMsgPara.stReqBuyCommodityPara.dwCommodityID);
        Assert.Equal((byte)ENMPAYTYPE.EPT_PAY_GOLD, buys[0].stMsgPara.stReqBuyCommodityPara.bPayType);
    }

    // The shop's random card (300 gold) shows its default text; buying it shows the server's item (25: gold +10% in
    // the next race) and its 4,700 gold left in the top bar.
    [Fact]
    public void TheRandomCardShowsTheItemAndTheGoldLeft()
    {
        GameDriver.SignInToGarage();
        GameDriver.Tap("MenuQuickStart(Clone)/Garage");
        GameDriver.Tap("MenuQuickStart(Clone)/StartButton");
        // The random card comes after the shop opens, so the test waits for it before reading its
        // labels.
        Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("MenuShop2(Clone)/Panel/Grid/-1000") != null; }));
        Assert.Equal("300", Label("MenuShop2(Clone)/Panel/Grid/-1000/Cost").text);
        Assert.NotNull(GameObject.Find("MenuShop2(Clone)/Panel/Grid/-1000/Detail_Default"));

        GameDriver.Tap("MenuShop2(Clone)/Panel/Grid/-1000/ButtonBuy");
        // The expected text is built from the language table with the 10 of the server's item, so
        // it follows the current language.
        string item = string.Format(Localization.instance.Get("RandItemV2_GOLD_BONUS"), 10);
        Assert.True(GameDriver.RunUntil(delegate { return Label("MenuShop2(Clone)/Panel/Grid/-1000/Detail").text == item; }));
        // The gold is 5,000 - 300 = 4,700.
        Assert.Equal("4,700", MenuTopNav.Instance.m_LabelGold.text);
        // Once an item is drawn, the default text is gone and only the item's detail remains.
        Assert.Null(GameObject.Find("MenuShop2(Clone)/Panel/Grid/-1000/Detail_Default"));
        Assert.Single(server.Requests(CSMSGIDS.CS_MSG_REQ_GET_RANDOM_ITEM));
    }

    // The top bar's "+" of the diamonds opens the store on its diamonds tab: the billing store's six packs. Closed and
    // opened again, the packs come at once from the billing's cache while the tab still fades in, hidden: the same six,
    // each button sending to the new store.
    [Fact]
    public void TheDiamondsTabOpenedTwiceListsTheSixPacks()
    {
        GameDriver.SignInToGarage();
        // The second opening takes the cached path, where the packs arrive while the tab is still
        // hidden.
        for (int opening = 0; opening < 2; opening++)
        {
            GameDriver.Tap("MenuTopNav(Clone)/Diamond/Add");
            Assert.True(GameDriver.RunUntil(delegate { return GameObject.Find("MenuShopGold(Clone)/Diamonds/Grid/1") != null; }));
            MenuShopGold store = MenuShopGold.Instance;
            Assert.Equal(6, store.m_GridDiamond.GetComponentsInChildren<UIButtonMessage>().Length);
            foreach (UIButtonMessage button in store.m_GridDiamond.GetComponentsInChildren<UIButtonMessage>())
                Assert.Same(store.gameObject, button.target);
            GameDriver.Tap("MenuShopGold(Clone)/Close");
            // One frame lets the close finish before the next "+" tap opens the store again.
            PlayerLoop.RunFrame(UnityPlayer.Player.FrameTime);
        }
    }
}
