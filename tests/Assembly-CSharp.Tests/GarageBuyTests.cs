using System;
using System.Collections.Generic;
using System.IO;
using Protocol;
using UnityEngine;
using Xunit;

// Buying the garage's second car and the second racer, each with its buy answer (data/Buy/Car, data/Buy/Racer) laid
// over the shipped answers.
[Collection("engine")]
public class GarageBuyTests : IDisposable
{
    /// <summary>
    /// The data folder sits beside the test assembly.
    /// </summary>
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

    // The showroom's car moves for half a second; the arrows and the top bar's name wait for it.
    static void WaitForTheCar()
    {
        // 0.6 s covers the car's half-second move, with a frame or so to spare.
        float moved = Time.time + 0.6f;
        GameDriver.RunUntil(delegate { return Time.time >= moved; });
    }

    // Garage, then Right: car 10050 for 3,000 gold; Left goes back to car 10040, which the player owns. Right again and
    // buying it: the server's answer (2,000 gold left) makes it the player's, no longer locked.
    [Fact]
    public void BrowsingToTheSecondCarAndBuyingIt()
    {
        server = LocalServer.Start(Data, Path.Combine(Data, "Buy", "Car"));
        GameDriver.SignInToGarage();
        GameDriver.Tap("MenuQuickStart(Clone)/Garage");
        GameDriver.Tap("MenuArrow(Clone)/Right");
        // The price shows as soon as the arrow is tapped. Only the name waits for the car.
        Assert.Equal("3,000", Text("MenuGarage(Clone)/ButtonBuyCar/Cost"));
        WaitForTheCar();
        Assert.Equal("Car10050", Text("MenuTopNav(Clone)/Class/CarName"));
        GameDriver.Tap("MenuArrow(Clone)/Left");
        // The owned car 10040 has no buy button.
        Assert.Null(GameObject.Find("MenuGarage(Clone)/ButtonBuyCar"));
        WaitForTheCar();
        Assert.Equal("Car10040", Text("MenuTopNav(Clone)/Class/CarName"));

        GameDriver.Tap("MenuArrow(Clone)/Right");
        GameDriver.Tap("MenuGarage(Clone)/ButtonBuyCar");
        // The gold label changes only when the server's buy answer arrives, so this also waits for
        // that answer.
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "2,000"; }));
        // The car is the player's only after that answer.
        Assert.NotNull(ssVehicleData.QueryVehicleInfo(10050));
        Assert.Null(GameObject.Find("MenuGarage(Clone)/CarLock"));
        Assert.Null(GameObject.Find("MenuGarage(Clone)/ButtonBuyCar"));

        List<CSMsg> buys = server.Requests(CSMSGIDS.CS_MSG_SHOP_REQ_BUY_COMMODITY);
        // Exactly one buy request is sent: browsing sends none, and tapping buy sends one.
        Assert.Single(buys);
        Assert.Equal(10050u, buys[0].stMsgPara.stReqBuyCommodityPara.dwCommodityID);
        Assert.Equal((byte)ENMPAYTYPE.EPT_PAY_GOLD, buys[0].stMsgPara.stReqBuyCommodityPara.bPayType);
    }

    // Garage, then Racers: racer 20002 for 2,500 gold beside the player's 20001; buying it (and saying yes) leaves the
    // server's 2,500 gold and shows it owned: its upgrade button in place of its buy button.
    [Fact]
    public void BuyingTheSecondRacerShowsItOwned()
    {
        server = LocalServer.Start(Data, Path.Combine(Data, "Buy", "Racer"));
        GameDriver.SignInToGarage();
        GameDriver.Tap("MenuQuickStart(Clone)/Garage");
        GameDriver.Tap("MenuQuickStart(Clone)/Racer/RacerButton");
        Assert.NotNull(GameObject.Find("MenuRacer(Clone)/Panel/Grid/20001/ButtonUpgrade"));
        Assert.Equal("2,500", Text("MenuRacer(Clone)/Panel/Grid/20002/ButtonBuyRacer/BuyLabel"));

        GameDriver.Tap("MenuRacer(Clone)/Panel/Grid/20002/ButtonBuyRacer");
        // The buy request goes out only after the pop-up's Ok.
        GameDriver.Tap("MenuPopUp(Clone)/Ok");
        Assert.True(GameDriver.RunUntil(delegate { return MenuTopNav.Instance.m_LabelGold.text == "2,500"; }));
        Assert.Null(GameObject.Find("MenuRacer(Clone)/Panel/Grid/20002/ButtonBuyRacer"));
        Assert.NotNull(GameObject.Find("MenuRacer(Clone)/Panel/Grid/20002/ButtonUpgrade"));
        // This expects at least one buy request; with none, the index throws.
        Assert.Equal(20002u, server.Requests(CSMSGIDS.CS_MSG_SHOP_REQ_BUY_COMMODITY)[0].stMsgPara.stReqBuyCommodityPara.dwCommodityID);
    }
}
