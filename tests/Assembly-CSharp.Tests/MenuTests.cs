using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Protocol;
using tsf4g_tdr_csharp;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class MenuTests : IDisposable
{
    TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    Socket server;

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
        if (server != null)
            server.Close();
        listener.Stop();
    }

    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++)
        {
            PlayerLoop.RunFrame(0.02f);
            Thread.Sleep(2);
        }
    }

    // The next request that reaches the stand-in server.
    CSMsg Receive()
    {
        RunUntil(delegate { return server != null || listener.Pending() && (server = listener.AcceptSocket()) != null; });
        Assert.NotNull(server);
        byte[] data = new byte[4096];
        int len = 0;
        while (len < 4 || len < (data[0] << 24 | data[1] << 16 | data[2] << 8 | data[3]))
        {
            RunUntil(delegate { return server.Available > 0; });
            Assert.True(server.Available > 0, "no request reached the server");
            len += server.Receive(data, len, data.Length - len, SocketFlags.None);
        }
        CSMsg msg = new CSMsg();
        TdrReadBuf buf = new TdrReadBuf(ref data, len);
        Assert.Equal(TdrError.ErrorType.TDR_NO_ERROR, msg.unpack(ref buf, 0));
        return msg;
    }

    void Send(CSMsg msg)
    {
        byte[] data = new byte[4096];
        TdrWriteBuf buf = new TdrWriteBuf(ref data, data.Length);
        Assert.Equal(TdrError.ErrorType.TDR_NO_ERROR, msg.pack(ref buf, 0));
        server.Send(data, buf.getUsedSize(), SocketFlags.None);
    }

    static void AddGift(uint from, uint minor)
    {
        MailInfo mail = new MailInfo();
        mail.stHead.dwSrcUID = from;
        mail.stHead.stVersion.dwMajor = 1;
        mail.stHead.stVersion.dwMinor = minor;
        mail.stContent.bType = (byte)ENMMAILTYPE.EMT_TIRE_GIFT;
        ssMailData.m_MailList["1," + minor] = mail;
    }

    [Fact]
    public void MailListsTheFriendsGiftsAndGetAllDeletesThemInOneBatch()
    {
        PlayerVisibleBaseInfoForFriendList friend = new PlayerVisibleBaseInfoForFriendList();
        friend.szName = System.Text.Encoding.UTF8.GetBytes("Alice\0");
        ssFriendData.m_FriendList[7] = friend;
        AddGift(7, 1);
        AddGift(7, 2);

        MenuMail menu = MenuComponent<MenuMail>.Create(null, new GameObject("ViewGarage"), null, "UI/MenuMail", false);
        menu.Visable(true);
        PlayerLoop.RunFrame(0.02f);
        ItemMail[] items = menu.m_Grid.GetComponentsInChildren<ItemMail>();
        Assert.Equal(2, items.Length);
        Assert.Equal("Alice", items[0].mailSender.text);
        Assert.Equal("2", menu.m_objGiftFlag.transform.Find("count").GetComponent<UILabel>().text);
        Assert.False(menu.mailTip.active);

        // the player's tap: OnClick to the object at that path
        GameObject.Find("ViewGarage/MenuMail(Clone)/GetAll").SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        CSMsg req = Receive();
        Assert.Equal((ushort)CSMSGIDS.CS_MSG_REQ_DELETE_MAIL_BATCH, req.stHead.wMsgID);
        CSReqDeleteMailBatchPara batch = req.stMsgPara.stReqDeleteMailBatchPara;
        Assert.Equal((byte)ENMMAILTYPE.EMT_TIRE_GIFT, batch.bType);
        Assert.Equal(2, batch.wNum);
        Assert.Equal(3u, batch.astMailVersion[0].dwMinor + batch.astMailVersion[1].dwMinor);

        CSMsg res = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_RES_DELETE_MAIL_BATCH);
        res.stHead.wMsgSeq = req.stHead.wMsgSeq;
        res.stMsgPara.stResDeleteMailBatchPara.bType = batch.bType;
        Send(res);
        RunUntil(delegate { return ssMailData.m_MailList.Count == 0; });
        PlayerLoop.RunFrame(0.02f);
        Assert.Empty(menu.m_Grid.GetComponentsInChildren<ItemMail>());
        Assert.True(menu.mailTip.active);
        Assert.Equal(Localization.instance.Get("NonPlayerGift"), menu.m_MailTipsText.text);
    }

    // ViewGarage shows the same menu in several states: showing a menu that is shown lays it out again from the data of now.
    [Fact]
    public void ShowingAShownMenuBuildsItAgain()
    {
        MenuMail menu = MenuComponent<MenuMail>.Create(null, new GameObject("ViewGarage"), null, "UI/MenuMail", false);
        menu.Visable(true);
        PlayerLoop.RunFrame(0.02f);
        Assert.Empty(menu.m_Grid.GetComponentsInChildren<ItemMail>());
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

        MenuMail.ReleaseObject();
        PlayerLoop.RunFrame(0.02f);
        Assert.False(MenuComponent<MenuMail>.HasInstance);
        MenuComponentBase again = MenuComponentBase.CreateInstanceByName("MenuMail");
        Assert.Same(again, MenuComponent<MenuMail>.Instance);
        Assert.Same(again, view.registered);
        Assert.NotSame(menu, again);
    }
}
