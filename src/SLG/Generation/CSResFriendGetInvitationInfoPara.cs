/*
 * Serializes the reply that lists invitation awards: a nested result record, a 16-bit friend
 * count, a one-byte entry count, and then that many award records. Pack writes and unpack reads
 * the fields in this same order, and both hand the settled cutVer down to the nested PromptInfo
 * and FriendInvitationAwardInfo calls. The award array is preallocated with 40 objects, so unpack
 * fills existing entries in place and only the first bInfoNum hold data from the current message.
 */
namespace Protocol {
using System;
using tsf4g_tdr_csharp;

public class CSResFriendGetInvitationInfoPara
{
    public static readonly UInt32 BASEVERSION = 1;
    public static readonly UInt32 CURRVERSION = 1;
    public PromptInfo stResultInfo;
    public UInt16 wCurFriendNum;
    public byte bInfoNum;
    public FriendInvitationAwardInfo[] astFriendInvitationAwardInfo;

    public CSResFriendGetInvitationInfoPara()
    {
        stResultInfo = new PromptInfo();
        // Forty slots match the bound checked in pack and unpack, so the array size and both
        // checks must change together.
        astFriendInvitationAwardInfo = new FriendInvitationAwardInfo[40];
        for (int i = 0; i < 40; i++)
        {
            astFriendInvitationAwardInfo[i] = new FriendInvitationAwardInfo();
        }
    }

    public TdrError.ErrorType construct()
    {
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
        return ret;
    }

    public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, UInt32 cutVer)
    {
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
        if (0 == cutVer || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }
	if (BASEVERSION > cutVer) {
	    return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
	}
        ret = stResultInfo.pack(ref destBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = destBuf.writeUInt16(wCurFriendNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = destBuf.writeUInt8(bInfoNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        // This check runs after the count byte is written, so like any error return it leaves
        // destBuf partly filled.
        if (40 < bInfoNum) {
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

        // Each entry is 8 bytes as FriendInvitationAwardInfo packs it (1 + 2 + 4 + 1), so a
        // bInfoNum of 3 adds 24 bytes after the count.
        for (int i = 0; i < bInfoNum; ++i) {
            ret = astFriendInvitationAwardInfo[i].pack(ref destBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
        }
        return ret;
    }

    public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, UInt32 cutVer)
    {
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
        if (0 == cutVer || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }
	if (BASEVERSION > cutVer) {
	    return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
	}
        ret = stResultInfo.unpack(ref srcBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readUInt16(ref wCurFriendNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readUInt8(ref bInfoNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        // A byte can carry up to 255, so rejecting counts over 40 here keeps the loop below inside
        // the 40-element array.
        if (40 < bInfoNum) {
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

        for (int i = 0; i < bInfoNum; ++i) {
            ret = astFriendInvitationAwardInfo[i].unpack(ref srcBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
        }
        return ret;
    }
}
}
