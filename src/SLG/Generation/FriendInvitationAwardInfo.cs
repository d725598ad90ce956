/*
 * Serializes one invitation award entry as a fixed 8-byte record: a one-byte bAwardID, a 16-bit
 * wTgtFriendNum, a 32-bit dwAwardTrophyNum and a one-byte bAwardStatus.
 * CSResFriendGetInvitationInfoPara packs and unpacks lists of these records one after another and
 * hands down its settled cutVer. With both versions at 1, every accepted cutVer becomes 1 here, so
 * the record's layout stays the same.
 */
namespace Protocol {
using System;
using tsf4g_tdr_csharp;

public class FriendInvitationAwardInfo
{
    public static readonly UInt32 BASEVERSION = 1;
    public static readonly UInt32 CURRVERSION = 1;
    public byte bAwardID;
    public UInt16 wTgtFriendNum;
    public UInt32 dwAwardTrophyNum;
    public byte bAwardStatus;

    /// <summary>
    /// A new entry has all fields at zero until unpack fills it.
    /// </summary>
    public FriendInvitationAwardInfo()
    {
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
        // The 1 + 2 + 4 + 1 byte order here is the wire layout, and unpack must read the same
        // widths in the same sequence.
        ret = destBuf.writeUInt8(bAwardID);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = destBuf.writeUInt16(wTgtFriendNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = destBuf.writeUInt32(dwAwardTrophyNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = destBuf.writeUInt8(bAwardStatus);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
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
        // Stops at the first failing read and returns its code; fields read before it already hold
        // new values.
        ret = srcBuf.readUInt8(ref bAwardID);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readUInt16(ref wTgtFriendNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readUInt32(ref dwAwardTrophyNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readUInt8(ref bAwardStatus);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        return ret;
    }
}
}
