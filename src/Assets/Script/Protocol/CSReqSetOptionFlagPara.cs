/*
 * Serializes a length-prefixed option-flag request of up to two bytes. pack writes the count byte
 * and then that many bytes from szOptionFlag; unpack reads the count and then fills szOptionFlag
 * from index 0, leaving the remaining slots untouched. Both normalize the cut version first and
 * stop at the first failing buffer call.
 */
namespace Protocol {
public class CSReqSetOptionFlagPara
{
    /// <summary>
    /// Count of meaningful bytes in szOptionFlag; the valid range is 0 to 2, and larger values make
    /// pack and unpack return TDR_ERR_REFER_SURPASS_COUNT.
    /// </summary>
    public byte bOptionFlagLen;
    public byte[] szOptionFlag;//2
    public CSReqSetOptionFlagPara()
    {
        // A fixed capacity of 2 matches the bound checked in pack and unpack, so indexing never
        // goes past the array.
        szOptionFlag = new byte[2];
    }

    public static readonly uint BASEVERSION = 1;
    public static readonly uint CURRVERSION = 1;

    public tsf4g_tdr_csharp.TdrError.ErrorType construct()
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        return iRet;
    }

    public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

        if ((0 == cutVer) || (CURRVERSION < cutVer))
        {
            cutVer = CURRVERSION;
        }

        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

        iRet = destBuf.writeUInt8(bOptionFlagLen);
        if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            return iRet;
        }

        // The bound is checked after the count byte has gone out. With bOptionFlagLen 1 the output
        // is two bytes, the count and then szOptionFlag[0]; with 3 the call returns the error.
        if (2 < bOptionFlagLen)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }
        for (int i = 0; i < bOptionFlagLen; i++)
        {
            iRet = destBuf.writeUInt8(szOptionFlag[i]);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                return iRet;
            }
        }

        return iRet;
    }

    public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

        if ((0 == cutVer) || (CURRVERSION < cutVer))
        {
            cutVer = CURRVERSION;
        }

        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

        iRet = srcBuf.readUInt8(ref bOptionFlagLen);
        if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            return iRet;
        }

        if (2 < bOptionFlagLen)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }
        for (int i = 0; i < bOptionFlagLen; i++)
        {
            iRet = srcBuf.readUInt8(ref szOptionFlag[i]);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                return iRet;
            }
        }

        return iRet;
    }
}
}
