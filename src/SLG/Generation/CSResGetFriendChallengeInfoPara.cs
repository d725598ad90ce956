/*
 * Serializes the reply that carries friend challenge data: a nested result record, a 16-bit count,
 * and that many challenge records, in the same order for pack and unpack. The settled cutVer,
 * which here can range from 1 to 5, is handed to every nested pack and unpack call, so those
 * records follow the version the caller asked for. Construction preallocates 1000 challenge
 * objects, and unpack overwrites them in place.
 */
namespace Protocol {
using System;
using tsf4g_tdr_csharp;

public class CSResGetFriendChallengeInfoPara
{
    public static readonly UInt32 BASEVERSION = 1;
    public static readonly UInt32 CURRVERSION = 5;
    public PromptInfo stResultInfo;
    public UInt16 wNum;
    public STFriendChallengeInfo[] astChallengeInfo;

    public CSResGetFriendChallengeInfoPara()
    {
        stResultInfo = new PromptInfo();
        astChallengeInfo = new STFriendChallengeInfo[1000];
        for (int i = 0; i < 1000; i++)
        {
            astChallengeInfo[i] = new STFriendChallengeInfo();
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
        // For example, a cutVer of 0 or 9 becomes 5, while a cutVer of 3 stays 3 and is what the
        // nested records see.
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
        ret = destBuf.writeUInt16(wNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        // The UInt16 count can reach 65535 while only 1000 objects exist, so larger counts end
        // with TDR_ERR_REFER_SURPASS_COUNT after the count itself has been written.
        if (1000 < wNum) {
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

        for (int i = 0; i < wNum; ++i) {
            ret = astChallengeInfo[i].pack(ref destBuf, cutVer);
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
        ret = srcBuf.readUInt16(ref wNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        if (1000 < wNum) {
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

        // Only entries 0 to wNum-1 are refreshed; later ones keep whatever an earlier unpack left,
        // so readers must loop by wNum.
        for (int i = 0; i < wNum; ++i) {
            ret = astChallengeInfo[i].unpack(ref srcBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
        }
        return ret;
    }
}
}
