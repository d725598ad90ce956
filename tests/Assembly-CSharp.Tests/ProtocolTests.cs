/*
 * Exercises the TDR encoding of CSMsg and the IntCrypto wrapper. HelloMsg builds a filled hello
 * request, and Pack writes a message into a 256-byte buffer, asserting success and returning the
 * used size. The tests then read that buffer back in full, read it one byte short, refuse an open
 * id that fills its whole field, and check that each award's type byte picks the union member that
 * is carried.
 */
using Protocol;
using tsf4g_tdr_csharp;
using Xunit;

public class ProtocolTests
{
    static CSMsg HelloMsg()
    {
        CSMsg msg = new CSMsg();
        msg.stHead.wMsgID = (ushort)CSMSGIDS.CS_MSG_REQ_HELLO;
        msg.stHead.dwUID = 1001;
        msg.stHead.dwSessionID = 7;
        msg.stHead.wMsgSeq = 3;
        msg.stHead.dwClientTime = 0x01020304;
        // construct is given the same id as wMsgID before the hello fields are set, so the union
        // holds the hello member that pack writes.
        msg.stMsgPara.construct((long)CSMSGIDS.CS_MSG_REQ_HELLO);
        msg.stMsgPara.stReqHelloPara.dwClientTime = 0x01020304;
        msg.stMsgPara.stReqHelloPara.dwLastRTT = 77;
        return msg;
    }

    static byte[] Pack(CSMsg msg, out int used)
    {
        byte[] data = new byte[256];
        TdrWriteBuf writeBuf = new TdrWriteBuf(ref data, data.Length);
        Assert.Equal(TdrError.ErrorType.TDR_NO_ERROR, msg.pack(ref writeBuf, 0));
        used = writeBuf.getUsedSize();
        return data;
    }

    [Fact]
    public void HelloMessageRoundTripsWithItsLengthInTheHead()
    {
        int used;
        byte[] data = Pack(HelloMsg(), out used);
        // The head begins with the packed length as a four-byte big-endian count; a hello message
        // is expected to fit in the low byte.
        Assert.Equal(new byte[] { 0, 0, 0, (byte)used }, new[] { data[0], data[1], data[2], data[3] });

        CSMsg back = new CSMsg();
        TdrReadBuf readBuf = new TdrReadBuf(ref data, used);
        Assert.Equal(TdrError.ErrorType.TDR_NO_ERROR, back.unpack(ref readBuf, 0));
        // HelloMsg never sets dwMsgLen, so this value can only come from pack filling in the
        // length itself.
        Assert.Equal((uint)used, back.stHead.dwMsgLen);
        Assert.Equal((ushort)CSMSGIDS.CS_MSG_REQ_HELLO, back.stHead.wMsgID);
        Assert.Equal(1001u, back.stHead.dwUID);
        Assert.Equal(7u, back.stHead.dwSessionID);
        Assert.Equal((ushort)3, back.stHead.wMsgSeq);
        Assert.Equal(0x01020304u, back.stMsgPara.stReqHelloPara.dwClientTime);
        Assert.Equal(77u, back.stMsgPara.stReqHelloPara.dwLastRTT);
    }

    [Fact]
    public void CutMessageIsShortForRead()
    {
        int used;
        byte[] data = Pack(HelloMsg(), out used);
        // The read limit is one byte below the packed size, so unpack runs out of input before the
        // message ends.
        TdrReadBuf cut = new TdrReadBuf(ref data, used - 1);
        Assert.Equal(TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ, new CSMsg().unpack(ref cut, 0));
    }

    [Fact]
    public void OpenIdLongerThanItsFieldIsRefused()
    {
        CSMsg msg = new CSMsg();
        msg.stHead.wMsgID = (ushort)CSMSGIDS.CS_MSG_REQ_LOGIN;
        msg.stMsgPara.construct((long)CSMSGIDS.CS_MSG_REQ_LOGIN);
        byte[] openId = msg.stMsgPara.stReqLoginPara.stPlayerID.szOpenID;
        // Every byte of szOpenID is set to 'a', leaving no zero byte inside the field.
        for (int i = 0; i < openId.Length; i++)
        {
            openId[i] = (byte)'a';
        }
        // The buffer is far larger than needed, so the error can only come from the string, not
        // from a short write buffer.
        byte[] data = new byte[8192];
        TdrWriteBuf writeBuf = new TdrWriteBuf(ref data, data.Length);
        Assert.Equal(TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG, msg.pack(ref writeBuf, 0));
    }

    [Fact]
    public void AwardCarriesOnlyTheContentItsTypeSelects()
    {
        CSMsg msg = new CSMsg();
        msg.stHead.wMsgID = (ushort)CSMSGIDS.CS_MSG_RES_DELETE_MAIL_BATCH;
        msg.stMsgPara.construct((long)CSMSGIDS.CS_MSG_RES_DELETE_MAIL_BATCH);
        CSResDeleteMailBatchPara para = msg.stMsgPara.stResDeleteMailBatchPara;
        para.bAttachAwardNum = 2;
        para.astAttachAward[0].bContentType = (byte)ENMAWARDCONTENTTYPE.EACT_GOLD;
        para.astAttachAward[0].stContent.dwGoldNum = 500;
        para.astAttachAward[1].bContentType = (byte)ENMAWARDCONTENTTYPE.EACT_ITEM;
        // Only award 1 is constructed for EACT_ITEM; award 0 gets its type byte and its gold
        // number and nothing else.
        para.astAttachAward[1].stContent.construct((long)ENMAWARDCONTENTTYPE.EACT_ITEM);
        para.astAttachAward[1].stContent.stItemValue.dwItemID = 30001;
        para.astAttachAward[1].stContent.stItemValue.iItemValue = 3;

        int used;
        byte[] data = Pack(msg, out used);
        CSMsg back = new CSMsg();
        TdrReadBuf readBuf = new TdrReadBuf(ref data, used);
        Assert.Equal(TdrError.ErrorType.TDR_NO_ERROR, back.unpack(ref readBuf, 0));
        AwardInfo[] awards = back.stMsgPara.stResDeleteMailBatchPara.astAttachAward;
        Assert.Equal(500u, awards[0].stContent.dwGoldNum);
        // Read back, the gold award has no item member and the item award's gold is 0, so only the
        // selected content travels.
        Assert.Null(awards[0].stContent.stItemValue);
        Assert.Equal(30001u, awards[1].stContent.stItemValue.dwItemID);
        Assert.Equal(3, awards[1].stContent.stItemValue.iItemValue);
        Assert.Equal(0u, awards[1].stContent.dwGoldNum);
    }

    [Fact]
    public void IntCryptoKeepsItsValueThroughAChange()
    {
        IntCrypto gold = new IntCrypto(120);
        Assert.Equal(120, gold.Value);
        // A negative result is kept: 120 - 500 = -380.
        gold.Value = gold.Value - 500;
        Assert.Equal(-380, gold.Value);
    }
}
