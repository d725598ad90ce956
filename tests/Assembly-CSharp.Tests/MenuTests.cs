/*
 * Menus built through MenuComponent<T>.Create against a listener standing in for the server.
 * Showing a shown menu lays it out again from the mail data. A hidden menu keeps its instance,
 * while a released one is built again by name and registered with its container. Each test starts
 * from empty mail and friend lists and an ssGame.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Protocol;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class MenuTests : IDisposable
{
    /// <summary>
    /// Port 0 lets the system pick a free port, which Select points the server list at; the
    /// listener only holds that port and writes no answer.
    /// </summary>
    TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

    public MenuTests()
    {
        listener.Start();
        LocalServer.Select(((IPEndPoint)listener.LocalEndpoint).Port);
        ssMailData.m_MailList.Clear();
        ssFriendData.m_FriendList.Clear();
        if (ssGame.Instance == null)
            new GameObject("ssGame").AddComponent<ssGame>();
    }

    public void Dispose()
    {
        Network.Instance.Reset();
        listener.Stop();
    }

    /// <summary>
    /// A tire gift from the given uid, keyed "1," plus its minor version (minor 1 gives "1,1"); a
    /// second call with the same minor replaces the first.
    /// </summary>
    static void AddGift(uint from, uint minor)
    {
        MailInfo mail = new MailInfo();
        mail.stHead.dwSrcUID = from;
        mail.stHead.stVersion.dwMajor = 1;
        mail.stHead.stVersion.dwMinor = minor;
        mail.stContent.bType = (byte)ENMMAILTYPE.EMT_TIRE_GIFT;
        ssMailData.m_MailList["1," + minor] = mail;
    }

    // ViewGarage shows the same menu in several states: showing a menu that is shown lays it out again from the data of now.
    [Fact]
    public void ShowingAShownMenuBuildsItAgain()
    {
        MenuMail menu = MenuComponent<MenuMail>.Create(null, new GameObject("ViewGarage"), null, "UI/MenuMail", false);
        menu.Visable(true);
        PlayerLoop.RunFrame(0.02f);
        Assert.Empty(menu.m_Grid.GetComponentsInChildren<ItemMail>());
        // Friend 7 and a gift from uid 7 are added, then the menu is shown again: the grid now
        // holds one item.
        ssFriendData.m_FriendList[7] = new PlayerVisibleBaseInfoForFriendList();
        AddGift(7, 1);
        menu.Visable(true);
        PlayerLoop.RunFrame(0.02f);
        Assert.Single(menu.m_Grid.GetComponentsInChildren<ItemMail>());
    }

    class View : MonoBehaviour, IMenuComponentContainer
    {
        public MenuComponentBase registered;

        public void SetMenuComponent<T>(T menuComp) where T : MenuComponent<T>
        {
            registered = menuComp;
        }
    }

    [Fact]
    public void HiddenMenuKeepsItsInstanceAndAReleasedOneIsBuiltAgainByName()
    {
        View view = new GameObject("ViewGarage").AddComponent<View>();
        MenuMail menu = MenuComponent<MenuMail>.Create(view, view.gameObject, null, "UI/MenuMail", false);
        Assert.False(menu.gameObject.active);
        menu.Visable(true);
        menu.Visable(false);
        Assert.False(menu.gameObject.active);
        menu.Visable(true);
        Assert.True(menu.gameObject.active);
        Assert.Same(menu, MenuComponent<MenuMail>.Instance);

        // After ReleaseObject and one frame no instance is left; CreateInstanceByName builds a new
        // one that registers with the view as Create did.
        MenuMail.ReleaseObject();
        PlayerLoop.RunFrame(0.02f);
        Assert.False(MenuComponent<MenuMail>.HasInstance);
        MenuComponentBase again = MenuComponentBase.CreateInstanceByName("MenuMail");
        Assert.Same(again, MenuComponent<MenuMail>.Instance);
        Assert.Same(again, view.registered);
        Assert.NotSame(menu, again);
    }
}
