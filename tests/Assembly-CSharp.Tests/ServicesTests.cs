/*
 * These tests drive the game's network layer, its coroutine timer and its number formatting
 * through the engine's frame loop. The network tests play the server on a loopback socket: the
 * game connects to it, and Receive and Send move length-prefixed, packed CSMsg frames across that
 * connection. Receive must run before Send, because it accepts the connection that Send writes to.
 * Responses must reach the callback of their request, notifications must reach their registered
 * handler, and an unanswered request must end in a timeout. The coroutine test checks that a timed
 * call runs once, at its due time.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Protocol;
using tsf4g_tdr_csharp;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class NetworkTests : IDisposable
{
    /// <summary>
    /// Port 0 lets the OS pick a free port, which the constructor reads back from LocalEndpoint.
    /// </summary>
    TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    /// <summary>
    /// Stays null until Receive accepts the game's connection.
    /// </summary>
    Socket server;

    // A server on 127.0.0.1 that the game's server list points at (as a login answer naming a world would).
    public NetworkTests()
    {
        listener.Start();
        LocalServer.Select(((IPEndPoint)listener.LocalEndpoint).Port);
    }

    public void Dispose()
    {
        // Network is a shared instance, so it is reset here and the next test in the collection
        // does not start on this test's state.
        Network.Instance.Reset();
        if (server != null)
            server.Close();
        listener.Stop();
    }

    static void RunUntil(Func<bool> done)
    {
        // At most 500 frames of 0.02 s game time, which is 10 s; the sleep gives socket data real
        // time to arrive.
        for (int i = 0; i < 500 && !done(); i++)
        {
            PlayerLoop.RunFrame(0.02f);
            Thread.Sleep(2);
        }
    }

    CSMsg Receive()
    {
        // Accepts the connection on the first call only; later calls find server set and return at
        // once.
        RunUntil(delegate { return server != null || listener.Pending() && (server = listener.AcceptSocket()) != null; });
        byte[] data = new byte[4096];
        int len = 0;
        // The first 4 bytes are a big-endian total length: for 00 00 00 2A, reading goes on until
        // 42 bytes are in.
        while (len < 4 || len < (data[0] << 24 | data[1] << 16 | data[2] << 8 | data[3]))
        {
            RunUntil(delegate { return server.Available > 0; });
            len += server.Receive(data, len, data.Length - len, SocketFlags.None);
        }
        CSMsg msg = new CSMsg();
        TdrReadBuf buf = new TdrReadBuf(ref data, len);
        Assert.Equal(TdrError.ErrorType.TDR_NO_ERROR, msg.unpack(ref buf, 0));
        // The length prefix counts the whole frame.
        Assert.Equal(len, (int)msg.stHead.dwMsgLen);
        return msg;
    }

    void Send(CSMsg msg)
    {
        byte[] data = new byte[4096];
        TdrWriteBuf buf = new TdrWriteBuf(ref data, data.Length);
        Assert.Equal(TdrError.ErrorType.TDR_NO_ERROR, msg.pack(ref buf, 0));
        // Sends only the packed bytes, not the whole 4096-byte buffer.
        server.Send(data, buf.getUsedSize(), SocketFlags.None);
    }

    [Fact]
    public void RequestGetsItsResponseAndNotificationsTheirHandler()
    {
        ulong notifiedExp = 0;
        Network.Instance.RegisterServerNotification(CSMSGIDS.CS_MSG_NTY_LEVEL_UP,
            delegate(CSMsgResult result, CSMsg msg) { notifiedExp = msg.stMsgPara.stNtyLevelUpPara.ullCurExp; });
        CSMsg req = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_HELLO);
        req.stMsgPara.stReqHelloPara.dwClientTime = 1234;
        CSMsgResult? gotResult = null;
        ushort interval = 0;
        Network.Instance.SendCSMsg(ref req, delegate(CSMsgResult result, CSMsg msg)
        {
            gotResult = result;
            interval = msg.stMsgPara.stResHelloPara.wNextHelloInterval;
        });

        CSMsg arrived = Receive();
        Assert.Equal((ushort)CSMSGIDS.CS_MSG_REQ_HELLO, arrived.stHead.wMsgID);
        Assert.Equal(req.stHead.wMsgSeq, arrived.stHead.wMsgSeq);
        Assert.Equal(1234u, arrived.stMsgPara.stReqHelloPara.dwClientTime);

        CSMsg nty = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_NTY_LEVEL_UP);
        // Sequence 0 matches no request, so only the registered handler can take this message;
        // sending it before the response checks both routes at once.
        nty.stHead.wMsgSeq = 0;
        nty.stMsgPara.stNtyLevelUpPara.ullCurExp = 900;
        CSMsg res = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_RES_HELLO);
        // The response carries the request's sequence, which lets it reach the callback given to
        // SendCSMsg.
        res.stHead.wMsgSeq = arrived.stHead.wMsgSeq;
        res.stMsgPara.stResHelloPara.wNextHelloInterval = 30;
        Send(nty);
        Send(res);
        RunUntil(delegate { return gotResult != null && notifiedExp != 0; });

        Assert.Equal(CSMsgResult.Done, gotResult);
        Assert.Equal(30, interval);
        Assert.Equal(900ul, notifiedExp);
    }

    [Fact]
    public void SilentServerEndsInTimeOut()
    {
        CSMsg req = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_HELLO);
        CSMsgResult? gotResult = null;
        Network.Instance.SendCSMsg(ref req, delegate(CSMsgResult result, CSMsg msg) { gotResult = result; });
        Receive();

        // One second short of the timeout, nothing has fired yet; the next 2 s frame passes the
        // timeout by 1 s.
        PlayerLoop.RunFrame(Network.MsgTimeOutTime - 1f);
        Assert.Null(gotResult);
        PlayerLoop.RunFrame(2f);
        Assert.Equal(CSMsgResult.MsgTimeOut, gotResult);
    }
}

// CoroutineManager is static, and the game that the engine's tests run drives it (ssGame): one at a time with them.
[Collection("engine")]
public class CoroutineManagerTests
{
    [Fact]
    public void InvokeCallsAtItsTimeAndNotBefore()
    {
        // count is static, so it is reset before each run.
        count = 0;
        CoroutineManager.Clear();
        CoroutineManager.Init(10f);
        // The call falls due at 10 + 0.5 = 10.5 s with argument 2: at 10.4 it has not run, at 10.6
        // it adds 2, and at 11.6 it adds nothing more.
        CoroutineManager.Invoke(typeof(CoroutineManagerTests), "Count", 0.5f, 2);
        CoroutineManager.Update(10.4f);
        Assert.Equal(0, count);
        CoroutineManager.Update(10.6f);
        Assert.Equal(2, count);
        CoroutineManager.Update(11.6f);
        Assert.Equal(2, count);
    }

    static int count;

    /// <summary>
    /// Invoke names this method by string, so renaming it breaks the test.
    /// </summary>
    static void Count(int n)
    {
        count += n;
    }
}

public class SsUtilTests
{
    [Fact]
    public void FmtNumGroupsThousandsAsTheLabelsShowThem()
    {
        Assert.Equal("0", ssUtil.FmtNum(0));
        Assert.Equal("999", ssUtil.FmtNum(999));
        Assert.Equal("1,234,567", ssUtil.FmtNum(1234567));
        Assert.Equal("-12,000", ssUtil.FmtNum(-12000));
    }
}
