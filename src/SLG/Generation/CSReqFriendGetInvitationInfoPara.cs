/*
 * Serializes a request whose only content is the single byte bDuumyData, so each pack or unpack
 * moves exactly one byte. Each method first settles the version: a cutVer of 0 or greater than
 * CURRVERSION is replaced by CURRVERSION, and a value under BASEVERSION returns
 * TDR_ERR_CUTVER_TOO_SMALL before any byte moves.
 */
namespace Protocol {
using System;
using tsf4g_tdr_csharp;

public class CSReqFriendGetInvitationInfoPara
{
    public static readonly UInt32 BASEVERSION = 1;
    public static readonly UInt32 CURRVERSION = 1;
    public byte bDuumyData;

    public CSReqFriendGetInvitationInfoPara()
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
        // With both versions at 1, a cutVer of 0, 1 or 7 ends up as 1 here.
        if (0 == cutVer || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }
	if (BASEVERSION > cutVer) {
	    return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
	}
        ret = destBuf.writeUInt8(bDuumyData);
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
        ret = srcBuf.readUInt8(ref bDuumyData);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        return ret;
    }
}
}
