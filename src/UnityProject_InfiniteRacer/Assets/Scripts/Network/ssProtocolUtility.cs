/*
 * Builds request messages with a filled header and numbers them from one static ushort counter.
 */
using System;
using Protocol;

public static class ssProtocolUtility
{
    private static ushort sMsgSeq = 0;

    /// <summary>
    /// 新建一个消息: 头部 (ID, 序号, UID, Session, 客户端时间) 填好, 建好这个ID的参数
    /// </summary>
    public static CSMsg BuildCSMsg(CSMSGIDS msgID)
    {
        CSMsg msg = new CSMsg();
        msg.stHead.wMsgID = (ushort)msgID;
        msg.stHead.wMsgSeq = NextSeq();
        msg.stHead.dwUID = Network.Instance.UID;
        msg.stHead.dwSessionID = Network.Instance.SessionID;
        // Whole seconds since the Unix epoch in UTC, truncated by the uint cast.
        msg.stHead.dwClientTime = (uint)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        msg.stMsgPara.construct((long)msgID);
        return msg;
    }

    // 序号从1开始, 0留给服务器的通知
    private static ushort NextSeq()
    {
        sMsgSeq++;
        // After 65535 the counter wraps to 0 and then moves on to 1.
        if (sMsgSeq == 0)
        {
            sMsgSeq = 1;
        }
        return sMsgSeq;
    }
}
