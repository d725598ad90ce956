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
    GameServer.Server server = LocalServer.Start(Path.Combine(AppContext.BaseDirectory, "data"));

    public void Dispose()
    {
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
        GameDriver.SignInToGarage();
        GameDriver.Tap("MenuQuickStart(Clone)/Garage");
        GameDriver.Tap("MenuGarage(Clone)/ButtonModi");
        Assert.Equal("3 Km/s", Label("Refit/Accel/Km").text);
        Assert.Equal("500", Label("Refit/Accel/Gold").text);
        Assert.Null(GameObject.Find("Refit/Accel/Flag1"));     // the first of the four level marks

        GameDriver.Tap("Refit/Accel/Button");
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "4,500"; }));
        Assert.Equal("3.2 Km/s", Label("Refit/Accel/Km").text);
        Assert.Equal("1,000", Label("Refit/Accel/Gold").text);
        Assert.NotNull(GameObject.Find("Refit/Accel/Flag1"));

        List<CSMsg> refits = server.Requests(CSMSGIDS.CS_MSG_VEHICLE_REQ_REFIT_VEHICLE);
        Assert.Single(refits);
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
        Assert.Equal("", Label("MenuShop2(Clone)/Panel/Grid/18/Num").text);

        GameDriver.Tap("MenuShop2(Clone)/Panel/Grid/18/ButtonBuy");
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "4,000"; }));
        Assert.Equal("1", Label("MenuShop2(Clone)/Panel/Grid/18/Num").text);

        List<CSMsg> buys = server.Requests(CSMSGIDS.CS_MSG_SHOP_REQ_BUY_COMMODITY);
        Assert.Single(buys);
        Assert.Equal(18u, buys[0].stMsgPara.stReqBuyCommodityPara.dwCommodityID);
        Assert.Equal((byte)ENMPAYTYPE.EPT_PAY_GOLD, buys[0].stMsgPara.stReqBuyCommodityPara.bPayType);
    }
}
