/*
 * Serializes one entry made of a one-byte type, a 32-bit version and a length-prefixed,
 * zero-terminated byte string to and from the TDR buffers. pack and unpack walk the fields in the
 * same order, bType, dwVersion, szURL, and return at the first failing buffer call, leaving fields
 * already read updated. The string is framed as a 4-byte record size followed by the bytes and a
 * trailing zero.
 */
using System;
using tsf4g_tdr_csharp;
namespace Protocol
{
public class CDNFileInfo 
{
    public Byte bType;
    //版本
    public UInt32 dwVersion;
    /// <summary>
    /// At most 1023 non-zero bytes plus the terminator are packed; unpack refuses a record bigger
    /// than this array's 1024 bytes.
    /// </summary>
    public Byte[] szURL = new Byte[1024];
    public static readonly UInt32 BASEVERSION = 1;
    public static readonly UInt32 CURRVERSION = 1;

    public TdrError.ErrorType construct()
    {
        TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
        
        return iRet;
    }
    

    public TdrError.ErrorType pack( ref TdrWriteBuf destBuf,UInt32 cutVer)
    {
        TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
        
        // 0 or anything newer than CURRVERSION selects the current layout; with both bounds at 1,
        // the too-small branch below is never reached after this clamp.
        if (0 == cutVer || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }
        
        if (BASEVERSION > cutVer)
        {
            //error process;
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }
        
        iRet = destBuf.writeUInt8(bType);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        iRet = destBuf.writeUInt32(dwVersion);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        #region szURL
        {
            // The size prefix is reserved first and filled in at this offset after the string is
            // written, because its value depends on the string's length.
            int iBeginPackSize = destBuf.getUsedSize();
            iRet = destBuf.reserve((int)(4));                               //reserve for record size
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }

            int iPackSize = destBuf.getUsedSize();

            int writeLen1 = TdrTypeUtil.cstrlen(szURL);
            if (1024 <= writeLen1)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            iRet = destBuf.writeCString(szURL, writeLen1);
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }
            iRet = destBuf.writeUInt8((byte)(0));
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }

            // Example: a 10-byte string gives 10 + 1 = 11, counted from just after the prefix, and
            // 11 is written into the reserved slot.
            int iRecordSize = destBuf.getUsedSize() - iPackSize;
            UInt32 writeRecordLen = (UInt32)(iRecordSize);
            iRet = destBuf.writeUInt32(writeRecordLen, (int)(iBeginPackSize));
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }
        }
        #endregion szURL
        

        return iRet;

    }

    public TdrError.ErrorType unpack( ref TdrReadBuf srcBuf, UInt32 cutVer)
    {
        TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
           
        if ((0 == cutVer) || (CURRVERSION < cutVer))
        {
            cutVer = CURRVERSION;
        }
        
        if (BASEVERSION > cutVer)
        {
            //error process;
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }
        
        // Read order mirrors pack exactly; a change of order or width here must be made in pack as
        // well.
        iRet = srcBuf.readUInt8(ref bType);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
        
        iRet = srcBuf.readUInt32(ref dwVersion);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        #region szURL
        {
            UInt32 iRecordSize = 0;
            iRet = srcBuf.readUInt32(ref iRecordSize);
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }

            // Checks run in order: enough bytes left in srcBuf, no more than szURL can hold, and
            // at least one byte for the terminator; the first that fails decides the error code.
            if ((int)(iRecordSize) > srcBuf.getLeftSize())
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }

            int iReadNum1 = szURL.GetLength(0);
            if ((int)(iRecordSize) > iReadNum1)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }

            if ((int)(1) > (int)(iRecordSize))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }
        
            iRet = srcBuf.readCString(ref szURL, (int)(iRecordSize));
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }

            // Together these two checks require exactly one zero byte, at the end: a record of 11
            // bytes must read as 10 non-zero bytes then 0.
            if ((0 != (int)(szURL[iRecordSize - 1])))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }

            int iCurrentStrlen1 = TdrTypeUtil.cstrlen(szURL) + 1;
            if ((int)(iRecordSize) != (int)(iCurrentStrlen1))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }
        }
        #endregion szURL
                          

        return iRet;
    }
}
}
