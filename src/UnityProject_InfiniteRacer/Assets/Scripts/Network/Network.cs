/*
 * Keeps one TCP connection to the game server and drives it from Update each frame, handling
 * connect polling, reading and timeout checks. Outgoing requests are packed at once; while there
 * is no connection they are parked in mSendQueue until the connect task started by
 * ConnectGameServer finishes. Once sent, they wait in mWaitingList until a reply with the same
 * wMsgSeq arrives. Incoming bytes collect in mRecvBuffer and are cut into length-prefixed
 * messages, RC4-decrypted past the header when enabled, and routed either to the request callback
 * or to a handler registered by message ID. Every failure goes through HandleNetworkError, which
 * closes the socket and fails all pending requests with one result.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading.Tasks;
using Protocol;
using tsf4g_tdr_csharp;
using UnityEngine;

/// <summary>
/// 与游戏服务器的TCP连接: 请求打包发出, 回包按 wMsgSeq 交给请求的回调, 通知按消息ID交给注册的回调
/// </summary>
public partial class Network : MonoBehaviour
{
    public enum ResetType
    {
        Normal = 0,
        ReconnectLobbyserver = 1,
    }

    // 等回包的时间 (秒)
    public const float MsgTimeOutTime = 15f;
    // 连接服务器的时间 (秒)
    public const float ConnectTimeOutTime = 10f;
    // 消息头长度: dwMsgLen, dwUID, dwSessionID, wMsgID, wMsgSeq, dwClientTime
    public const int MsgHeadLen = 20;
    /// <summary>
    /// Upper bound for one message: it is the size of Pack's scratch buffer and the largest length
    /// CutMsgs accepts from a header.
    /// </summary>
    public const int MaxMsgLen = 512 * 1024;

    /// <summary>
    /// One outstanding request. Its packed, possibly encrypted bytes are kept so a queued request
    /// can be sent after connecting; sendTime is realtimeSinceStartup at send and drives the
    /// MsgTimeOutTime check.
    /// </summary>
    private class RequestInfo
    {
        public CSMsg msg;
        public byte[] data;
        public CSMsgDelegate callback;
        public float sendTime;
    }

    private static Network sInstance = null;

    /// <summary>
    /// Created lazily on a new GameObject that survives scene loads; Unity's null test also treats
    /// a destroyed instance as missing, so a new one is made.
    /// </summary>
    public static Network Instance
    {
        get
        {
            if (!sInstance)
            {
                GameObject go = new GameObject("Network");
                DontDestroyOnLoad(go);
                sInstance = go.AddComponent<Network>();
            }
            return sInstance;
        }
    }

    // 登录回包要求加密时为 true
    public static bool bCryptProtocol = false;
    /// <summary>
    /// Eight bytes from RefreshCryptKey; while it is null, Crypt leaves data untouched even with
    /// bCryptProtocol set.
    /// </summary>
    private static byte[] sCryptKey = null;

    private Socket mSocket = null;
    private Task mConnectTask = null;
    private float mConnectStartTime;
    private bool mConnected = false;
    // 每次断开加一: 回调里重连后, 旧连接收到的数据不再处理
    private int mConnectionID = 0;
    private List<ConnectGameServerDelegate> mConnectCallbacks = new List<ConnectGameServerDelegate>();

    // 等连接的请求, 已发出等回包的请求
    private List<RequestInfo> mSendQueue = new List<RequestInfo>();
    private List<RequestInfo> mWaitingList = new List<RequestInfo>();
    private Dictionary<ushort, CSMsgDelegate> mNotifyHandlers = new Dictionary<ushort, CSMsgDelegate>();

    /// <summary>
    /// Holds received bytes not yet cut into messages, counted by mRecvLen; it starts at 64 KB and
    /// Receive doubles it when full.
    /// </summary>
    private byte[] mRecvBuffer = new byte[64 * 1024];
    private int mRecvLen = 0;

    private CSMsgResult mLastError = CSMsgResult.Success;
    private int mLastErrorCode = 0;

    private uint mUID = 0;
    private uint mSessionID = 0;

    public uint UID
    {
        get { return mUID; }
    }

    public uint SessionID
    {
        get { return mSessionID; }
    }

    public bool IsConnected
    {
        get { return mConnected; }
    }

    public CSMsgResult LastError
    {
        get { return mLastError; }
    }

    void Awake()
    {
        LoadTraffic();
    }

    #region Connect

    /// <summary>
    /// The callback is kept even when already connected or connecting, and calls made while a
    /// connect task runs only add callbacks. If connecting fails, HandleNetworkError clears the
    /// callbacks without calling them.
    /// </summary>
    public void ConnectGameServer(ConnectGameServerDelegate callback)
    {
        if (callback != null)
        {
            mConnectCallbacks.Add(callback);
        }

        if (mConnected)
        {
            // Already connected: this flushes any queued requests and runs the callbacks now,
            // including the one just added.
            OnConnected();
            return;
        }

        if (mConnectTask != null)
        {
            return;
        }

        ServerConfig svr = WorldSvrManager.Instance.GetConnectSvr();
        if (svr == null)
        {
            ssLogger.LogError("Network: no server to connect to");
            // With no address, pending requests fail with NetworkError and the callback just added
            // is dropped.
            HandleNetworkError(CSMsgResult.NetworkError, 0, true);
            return;
        }

        ssLogger.Log("Network: connect " + svr.IP + ":" + svr.Port);
        mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        mSocket.NoDelay = true;
        mConnectStartTime = Time.realtimeSinceStartup;
        // The task is not awaited; UpdateConnect polls it every frame.
        mConnectTask = mSocket.ConnectAsync(svr.IP, svr.Port);
    }

    private void UpdateConnect()
    {
        if (mConnectTask == null)
        {
            return;
        }

        if (mConnectTask.IsCompleted)
        {
            // A faulted or cancelled task counts as a failed connect.
            bool ok = mConnectTask.Status == TaskStatus.RanToCompletion;
            mConnectTask = null;
            if (ok)
            {
                mConnected = true;
                // The new connection starts with an empty receive buffer.
                mRecvLen = 0;
                OnConnected();
            }
            else
            {
                HandleNetworkError(CSMsgResult.NetworkError, 0, true);
            }
        }
        else if (Time.realtimeSinceStartup - mConnectStartTime > ConnectTimeOutTime)
        {
            // Example: a connect started at 3.0 s and still pending at 13.1 s is 10.1 s old, which
            // exceeds 10, so it fails with PingTimeOut; CloseSocket drops both the task and the
            // socket.
            HandleNetworkError(CSMsgResult.PingTimeOut, 0, true);
        }
    }

    private void OnConnected()
    {
        // Works on a copy because SendRequest can fail into HandleNetworkError, which clears the
        // lists. After such a failure mConnected is false, so the remaining queued requests get
        // their callbacks with mLastError instead of being sent.
        List<RequestInfo> queue = new List<RequestInfo>(mSendQueue);
        mSendQueue.Clear();
        foreach (RequestInfo req in queue)
        {
            if (!mConnected)
            {
                if (req.callback != null)
                {
                    req.callback(mLastError, req.msg);
                }
                continue;
            }
            SendRequest(req);
        }

        // Copied after the send loop: if a send failed, HandleNetworkError has already emptied
        // mConnectCallbacks, so no connect callback runs. Clearing first keeps callbacks added
        // during these calls out of this copy.
        List<ConnectGameServerDelegate> callbacks = new List<ConnectGameServerDelegate>(mConnectCallbacks);
        mConnectCallbacks.Clear();
        foreach (ConnectGameServerDelegate cb in callbacks)
        {
            cb();
        }
    }

    private void CloseSocket()
    {
        if (mSocket != null)
        {
            try
            {
                // Close errors are ignored, and the state below is reset either way.
                mSocket.Close();
            }
            catch (Exception)
            {
            }
        }
        mSocket = null;
        mConnectTask = null;
        mConnected = false;
        mRecvLen = 0;
        // Bumping the ID tells Receive and CutMsgs loops that are already running that the
        // connection they read from is gone.
        mConnectionID++;
    }

    #endregion

    #region Send

    /// <summary>
    /// Packs immediately, so later changes to msg do not reach the wire. A pack failure calls back
    /// synchronously with InternalError. Without a connection the request is queued and a connect
    /// is started; OnConnected then sends it, or HandleNetworkError fails it.
    /// </summary>
    public void SendCSMsg(ref CSMsg msg, CSMsgDelegate callback)
    {
        RequestInfo req = new RequestInfo();
        req.msg = msg;
        req.callback = callback;
        req.data = Pack(msg);
        if (req.data == null)
        {
            mLastError = CSMsgResult.InternalError;
            if (callback != null)
            {
                callback(CSMsgResult.InternalError, msg);
            }
            return;
        }

        if (mConnected)
        {
            SendRequest(req);
        }
        else
        {
            mSendQueue.Add(req);
            ConnectGameServer(null);
        }
    }

    // 登录包: 收到回包时记下服务器给的 UID 和 Session
    public void SendCSLoginMsg(ref CSMsg msg, CSMsgDelegate callback)
    {
        // The login request goes out with UID and session zeroed, and the stored values stay
        // cleared until the reply arrives.
        mUID = 0;
        mSessionID = 0;
        msg.stHead.dwUID = 0;
        msg.stHead.dwSessionID = 0;
        SendCSMsg(ref msg, delegate(CSMsgResult result, CSMsg res)
        {
            if (result == CSMsgResult.Success)
            {
                // Only a successful reply sets the identity; on failure both stay 0.
                mUID = res.stHead.dwUID;
                mSessionID = res.stHead.dwSessionID;
            }
            if (callback != null)
            {
                callback(result, res);
            }
        });
    }

    private byte[] Pack(CSMsg msg)
    {
        // Packs into a MaxMsgLen scratch buffer, then copies only getUsedSize bytes, so the result
        // is exactly the message length.
        byte[] buffer = new byte[MaxMsgLen];
        TdrWriteBuf buf = new TdrWriteBuf(ref buffer, buffer.Length);
        TdrError.ErrorType ret = msg.pack(ref buf, 0);
        if (ret != TdrError.ErrorType.TDR_NO_ERROR)
        {
            ssLogger.LogError("Network: pack msg " + msg.stHead.wMsgID + " failed: " + ret);
            return null;
        }

        byte[] data = new byte[buf.getUsedSize()];
        Buffer.BlockCopy(buffer, 0, data, 0, data.Length);
        if (bCryptProtocol)
        {
            // Encrypts in place after packing; the header stays plain so the receiver can read the
            // length.
            Crypt(data);
        }
        return data;
    }

    private void SendRequest(RequestInfo req)
    {
        try
        {
            mSocket.Send(req.data);
        }
        catch (SocketException)
        {
            // Added to the waiting list first so that HandleNetworkError includes it and its
            // callback receives NetworkError.
            mWaitingList.Add(req);
            HandleNetworkError(CSMsgResult.NetworkError, 0, true);
            return;
        }

        // Bytes are counted as traffic only when the send succeeded.
        mTrafficBytes += req.data.Length;
        req.sendTime = Time.realtimeSinceStartup;
        mWaitingList.Add(req);
    }

    #endregion

    #region Receive

    /// <summary>
    /// Order per frame: finish a pending connect, read what has arrived, then check reply timeouts.
    /// </summary>
    void Update()
    {
        UpdateConnect();
        if (mConnected)
        {
            Receive();
        }
        CheckTimeOut();
    }

    private void Receive()
    {
        try
        {
            // A socket that is readable with nothing available signals a closed connection.
            if (mSocket.Poll(0, SelectMode.SelectRead) && mSocket.Available == 0)
            {
                // 对方关闭了连接
                HandleNetworkError(CSMsgResult.NetworkError, 0, true);
                return;
            }

            int connectionID = mConnectionID;
            // Stops reading if a message callback run by CutMsgs reset the connection.
            while (connectionID == mConnectionID && mSocket.Available > 0)
            {
                if (mRecvLen == mRecvBuffer.Length)
                {
                    // A full buffer doubles, 64 KB to 128 KB and so on, so a message up to
                    // MaxMsgLen can fit completely before CutMsgs can cut it.
                    Array.Resize(ref mRecvBuffer, mRecvBuffer.Length * 2);
                }
                // Reads at most the free space, and CutMsgs runs after every read.
                int n = mSocket.Receive(mRecvBuffer, mRecvLen, mRecvBuffer.Length - mRecvLen, SocketFlags.None);
                mRecvLen += n;
                mTrafficBytes += n;
                CutMsgs();
            }
        }
        catch (SocketException)
        {
            HandleNetworkError(CSMsgResult.NetworkError, 0, true);
        }
    }

    // 按消息头里的长度把收到的数据切成消息
    private void CutMsgs()
    {
        int offset = 0;
        int connectionID = mConnectionID;
        while (connectionID == mConnectionID && mRecvLen - offset >= 4)
        {
            // The length is the first four header bytes, big-endian, and covers the whole message
            // including the header. Example: bytes 00 00 01 00 give 256; with 300 bytes buffered,
            // one message is cut and 44 bytes wait for more data.
            int len = (mRecvBuffer[offset] << 24) | (mRecvBuffer[offset + 1] << 16) | (mRecvBuffer[offset + 2] << 8) | mRecvBuffer[offset + 3];
            // A length below the header size or above MaxMsgLen means the stream can no longer be
            // framed, so the connection is dropped with the length as error code.
            if (len < MsgHeadLen || len > MaxMsgLen)
            {
                ssLogger.LogError("Network: bad msg length " + len);
                HandleNetworkError(CSMsgResult.InternalError, len, true);
                return;
            }
            // Partial message: wait for more data.
            if (mRecvLen - offset < len)
            {
                break;
            }

            // Copies the message out, because decryption works in place and the buffer is
            // compacted afterwards.
            byte[] data = new byte[len];
            Buffer.BlockCopy(mRecvBuffer, offset, data, 0, len);
            offset += len;
            if (bCryptProtocol)
            {
                Crypt(data);
            }

            CSMsg msg = new CSMsg();
            TdrReadBuf buf = new TdrReadBuf(ref data, len);
            TdrError.ErrorType ret = msg.unpack(ref buf, 0);
            if (ret != TdrError.ErrorType.TDR_NO_ERROR)
            {
                ssLogger.LogError("Network: unpack msg failed: " + ret);
                // Uses whatever wMsgSeq unpack left in msg to fail the matching waiting request,
                // if any, with InternalError; cutting then goes on with the next message.
                FailRequest(msg.stHead.wMsgSeq, CSMsgResult.InternalError);
                continue;
            }
            ProcessMsg(msg);
        }

        // After a reset mRecvLen is already 0 and compacting would corrupt it, so the old bytes
        // are dropped.
        if (connectionID != mConnectionID)
        {
            return;
        }
        // Moves the unparsed tail to the front of the buffer.
        Buffer.BlockCopy(mRecvBuffer, offset, mRecvBuffer, 0, mRecvLen - offset);
        mRecvLen -= offset;
    }

    // 回包交给请求的回调, 通知交给注册的回调
    public void ProcessMsg(CSMsg msg)
    {
        // A waiting request with the same wMsgSeq takes precedence; only otherwise is the message
        // treated as a notification by wMsgID.
        RequestInfo req = TakeRequest(msg.stHead.wMsgSeq);
        if (req != null)
        {
            if (req.callback != null)
            {
                req.callback(CSMsgResult.Success, msg);
            }
            return;
        }

        CSMsgDelegate handler;
        if (mNotifyHandlers.TryGetValue(msg.stHead.wMsgID, out handler))
        {
            handler(CSMsgResult.Success, msg);
        }
        else
        {
            ssLogger.LogWarning("Network: no handler for msg " + msg.stHead.wMsgID);
        }
    }

    /// <summary>
    /// One handler per message ID; registering again replaces the previous one.
    /// </summary>
    public void RegisterServerNotification(CSMSGIDS msgID, CSMsgDelegate handler)
    {
        mNotifyHandlers[(ushort)msgID] = handler;
    }

    /// <summary>
    /// Linear search that removes and returns the first request with this sequence, or returns
    /// null.
    /// </summary>
    private RequestInfo TakeRequest(ushort seq)
    {
        for (int i = 0; i < mWaitingList.Count; i++)
        {
            if (mWaitingList[i].msg.stHead.wMsgSeq == seq)
            {
                RequestInfo req = mWaitingList[i];
                mWaitingList.RemoveAt(i);
                return req;
            }
        }
        return null;
    }

    private void FailRequest(ushort seq, CSMsgResult result)
    {
        // The error is recorded even when no request matches.
        mLastError = result;
        RequestInfo req = TakeRequest(seq);
        if (req != null && req.callback != null)
        {
            req.callback(result, req.msg);
        }
    }

    private void CheckTimeOut()
    {
        float now = Time.realtimeSinceStartup;
        // Scans a snapshot. The first overdue request, for example one sent at 100.0 s when the
        // time is now 115.2 s, tears down the connection and fails every pending request with
        // MsgTimeOut, using its message ID as error code.
        foreach (RequestInfo req in mWaitingList.ToArray())
        {
            if (now - req.sendTime > MsgTimeOutTime && mWaitingList.Contains(req))
            {
                HandleNetworkError(CSMsgResult.MsgTimeOut, req.msg.stHead.wMsgID, true);
                return;
            }
        }
    }

    #endregion

    #region Error

    /// <summary>
    /// 网络出错: 断开连接, 记下错误; bNotifyRequests 为 true 时每个未完成的请求都以这个结果回调
    /// </summary>
    public void HandleNetworkError(CSMsgResult result, int errorCode, bool bNotifyRequests)
    {
        mLastError = result;
        mLastErrorCode = errorCode;
        CloseSocket();

        // Takes a snapshot of waiting, then queued, requests and clears all lists before calling
        // back, so callbacks that send again or reconnect start from empty lists and are not
        // failed a second time here. Connect callbacks are dropped without being called.
        List<RequestInfo> failed = new List<RequestInfo>(mWaitingList);
        failed.AddRange(mSendQueue);
        mWaitingList.Clear();
        mSendQueue.Clear();
        mConnectCallbacks.Clear();

        // With false, pending requests are dropped silently.
        if (!bNotifyRequests)
        {
            return;
        }
        foreach (RequestInfo req in failed)
        {
            if (req.callback != null)
            {
                req.callback(result, req.msg);
            }
        }
    }

    /// <summary>
    /// 断开连接, 丢掉未完成的请求
    /// </summary>
    public void Reset(int type = (int)ResetType.Normal)
    {
        // Unlike HandleNetworkError, this invokes no callback, sets the error back to Success, and
        // forgets identity and encryption state.
        CloseSocket();
        mWaitingList.Clear();
        mSendQueue.Clear();
        mConnectCallbacks.Clear();
        mUID = 0;
        mSessionID = 0;
        bCryptProtocol = false;
        sCryptKey = null;
        mLastError = CSMsgResult.Success;
        mLastErrorCode = 0;

        if (type == (int)ResetType.ReconnectLobbyserver)
        {
            // 重新登录时回到玩家选的服务器
            WorldSvrManager.Instance.ClearSpecifiedSvr();
        }
    }

    void OnDestroy()
    {
        CloseSocket();
        // Clears the singleton only if it is this object, so destroying a stray duplicate does not
        // lose the live instance.
        if (sInstance == this)
        {
            sInstance = null;
        }
    }

    #endregion

    #region Crypt

    // 用 UID 和 Session 生成 RC4 密钥
    public static void RefreshCryptKey(uint uid, uint sessionID)
    {
        // UID then session, each big-endian; for example uid 0x01020304 gives key bytes 01 02 03
        // 04.
        sCryptKey = new byte[8];
        sCryptKey[0] = (byte)(uid >> 24);
        sCryptKey[1] = (byte)(uid >> 16);
        sCryptKey[2] = (byte)(uid >> 8);
        sCryptKey[3] = (byte)uid;
        sCryptKey[4] = (byte)(sessionID >> 24);
        sCryptKey[5] = (byte)(sessionID >> 16);
        sCryptKey[6] = (byte)(sessionID >> 8);
        sCryptKey[7] = (byte)sessionID;
    }

    // 消息头明文 (用来切包), 头后面的内容 RC4 加解密
    private static void Crypt(byte[] data)
    {
        if (sCryptKey == null)
        {
            return;
        }

        // RC4 key schedule, rebuilt on every call, so each message is processed with a keystream
        // that starts fresh at its first byte after the header.
        byte[] s = new byte[256];
        for (int i = 0; i < 256; i++)
        {
            s[i] = (byte)i;
        }
        for (int i = 0, j = 0; i < 256; i++)
        {
            j = (j + s[i] + sCryptKey[i % sCryptKey.Length]) & 0xff;
            byte t = s[i]; s[i] = s[j]; s[j] = t;
        }
        // The XOR starts at MsgHeadLen, so the 20 header bytes stay plain for CutMsgs and a
        // 20-byte message is unchanged. Because it is XOR, the same call both encrypts and
        // decrypts.
        for (int k = MsgHeadLen, i = 0, j = 0; k < data.Length; k++)
        {
            i = (i + 1) & 0xff;
            j = (j + s[i]) & 0xff;
            byte t = s[i]; s[i] = s[j]; s[j] = t;
            data[k] ^= s[(s[i] + s[j]) & 0xff];
        }
    }

    #endregion
}
