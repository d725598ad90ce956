/*
 * Encodes and decodes several network messages to and from TDR byte buffers: a recharge result
 * that carries a length-prefixed C string, a start-game request and its response, and small item
 * and event records. Every pack and unpack first clamps the requested version cutVer to
 * CURRVERSION, with 0 meaning current, and rejects versions below BASEVERSION. It then writes or
 * reads the fields in a fixed order and returns the first error code it meets. Nested structures
 * are packed with the same cutVer, and each one clamps it again to its own CURRVERSION. Fields
 * added in later versions are skipped below their version and zeroed on unpack, so pack and unpack
 * must list the fields in the same order.
 */
namespace Protocol
{
using System;


/// <summary>
/// Recharge result message laid out as PromptInfo, then a uint32 length, then the transaction
/// string bytes and a zero terminator, then an Int32 balance.
/// </summary>
public class CSResIapRechargePara
{
    public CSResIapRechargePara()
    {
        stResultInfo = new PromptInfo();
        // Fixed at 64 bytes; pack accepts at most 63 content bytes plus the terminator, and unpack
        // checks incoming lengths against this array's size.
        szTransaction = new byte[64];
    }


    /// <summary>
    /// Does no work and returns TDR_NO_ERROR, so the fields keep the values the constructor gave
    /// them.
    /// </summary>
    public tsf4g_tdr_csharp.TdrError.ErrorType construct()
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        return iRet;
    }


    public tsf4g_tdr_csharp.TdrError.ErrorType pack (ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        // A cutVer of 0 or above the current version is treated as current; for example, cutVer 5
        // becomes 1 here because CURRVERSION is 1.
        if (cutVer == 0 ||  CURRVERSION < cutVer)
                cutVer = CURRVERSION;
        //版本检查
        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

        iRet = stResultInfo.pack(ref destBuf,  cutVer);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        // Remembers where the 4-byte length placeholder begins, so it can be filled in once the
        // string's size is known.
        int iCurrPos_ = destBuf.getUsedSize();
        //预留字符串长度
        iRet = destBuf.reserve(4);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        // The string's size is measured from this position, so the 4 reserved length bytes are not
        // counted in it.
        int iCurrPos = destBuf.getUsedSize();
        
        // The string needs room for its terminator within the 64-byte field, so a measured length
        // of 64 or more is refused before anything is written.
        int iStrLen_ = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szTransaction);
        if (iStrLen_  >= 64)
        {
        	return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
        }
         
        //写入字符串
        iRet = destBuf.writeCString(szTransaction, iStrLen_);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }

        //写入 '\0'
        iRet = destBuf.writeUInt8(0);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }

        //计算写入长度
        uint iLen2Write = (uint)(destBuf.getUsedSize() - iCurrPos);

        //write length
        iRet = destBuf.writeUInt32(iLen2Write, iCurrPos_);
        // The value written back into the placeholder counts the string bytes plus the terminator;
        // for "abc" it is 3 + 1 = 4.
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        // The balance follows the variable-length string, so its offset in the buffer depends on
        // the transaction length.
        iRet = destBuf.writeInt32(iBalance);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
               
        return iRet;
    }

    public tsf4g_tdr_csharp.TdrError.ErrorType unpack (ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        // The same version clamping as in pack keeps both sides reading and writing the same
        // layout for a given cutVer.
        if (cutVer == 0 ||  CURRVERSION < cutVer)
                cutVer = CURRVERSION;
        //版本检查
        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

        iRet = stResultInfo.unpack(ref srcBuf,  cutVer);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        uint iStrLen2Read = 0;
        // Reads the length prefix that pack filled in, which counts the terminator.
        iRet = srcBuf.readUInt32(ref iStrLen2Read);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        // Refuses a length longer than the bytes left in the buffer, before any copy is attempted.
        if (iStrLen2Read > srcBuf.getLeftSize())
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
        }
        //读取字符串
        if (iStrLen2Read  > szTransaction.GetLength(0))
        {
        	// Reached when the length exceeds the 64-byte array; a length of exactly 64 passes
        	// because it includes the terminator.
        	return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
        }
        else if (iStrLen2Read < 1)
        {
            // A zero length is refused because even an empty string carries its terminator, so the
            // smallest valid length is 1.
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
        }
        iRet = srcBuf.readCString(ref szTransaction, (int)iStrLen2Read);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        //检查是否正确以 '\0' 结尾
        if (szTransaction[iStrLen2Read-1] != 0)
        {
            // The last byte covered by the length must be the terminator; otherwise the prefix and
            // the string disagree.
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
        }
        // Also rejects embedded zeros: with length 5 and bytes "ab", 0, "c", 0, the C length is 2,
        // so 2 + 1 = 3 does not match 5.
        Int32 iTmpLen = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szTransaction) + 1;
        if (iStrLen2Read != iTmpLen)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
        }
        // The balance is read only after the string has been checked.
        iRet = srcBuf.readInt32(ref iBalance);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
               
        return iRet;
    }


    //==类成员变量定义区==
    public PromptInfo stResultInfo;    
    /// <summary>
    /// Holds the transaction id as zero-terminated bytes, not as a .NET string.
    /// </summary>
    public Byte[] szTransaction;
    public Int32 iBalance;
    
    public static readonly uint BASEVERSION = 1;
    public static readonly uint CURRVERSION = 1;
    
}
}

namespace Protocol
{
using System;


/// <summary>
/// Start-game request: five fields present at every version, plus bVipLevel from version 12 and
/// wSequence from version 13.
/// </summary>
public class CSReqStartGamePara
{
    public CSReqStartGamePara()
    {
    }


    public tsf4g_tdr_csharp.TdrError.ErrorType construct()
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        return iRet;
    }


    public tsf4g_tdr_csharp.TdrError.ErrorType pack (ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        // The written size depends on the clamped version: 1 + 4×4 = 17 bytes at versions below
        // 12, 18 bytes at 12, and 20 bytes at 13.
        if (cutVer == 0 ||  CURRVERSION < cutVer)
                cutVer = CURRVERSION;
        //版本检查
        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

        //write basic common variables
        iRet = destBuf.writeUInt8(bGameMode);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = destBuf.writeUInt32(dwVehicleID);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = destBuf.writeUInt32(dwRacerID);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = destBuf.writeUInt32(dwChallengeFriendUID);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = destBuf.writeUInt32(dwClientTime);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        // Below version 12 the VIP level is left out of the buffer entirely, which keeps the
        // layout readable by older peers.
        if (VERSION_bVipLevel <= cutVer)
        {
            //write basic common variables
            iRet = destBuf.writeUInt8(bVipLevel);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
        }
        // wSequence is the newest field and is written only when cutVer reaches 13.
        if (VERSION_wSequence <= cutVer)
        {
            //write basic common variables
            iRet = destBuf.writeUInt16(wSequence);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
        }
               
        return iRet;
    }

    public tsf4g_tdr_csharp.TdrError.ErrorType unpack (ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        if (cutVer == 0 ||  CURRVERSION < cutVer)
                cutVer = CURRVERSION;
        //版本检查
        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

        //read basic common variables
        iRet = srcBuf.readUInt8(ref bGameMode);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = srcBuf.readUInt32(ref dwVehicleID);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = srcBuf.readUInt32(ref dwRacerID);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = srcBuf.readUInt32(ref dwChallengeFriendUID);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = srcBuf.readUInt32(ref dwClientTime);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        if (VERSION_bVipLevel <= cutVer)
        {
            //read basic common variables
            iRet = srcBuf.readUInt8(ref bVipLevel);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
        }
        else
        {
            // Zeroed when the sender's version predates the field, so a value left over from an
            // earlier unpack into this object does not survive.
            bVipLevel = (Byte)0;
        }
        if (VERSION_wSequence <= cutVer)
        {
            //read basic common variables
            iRet = srcBuf.readUInt16(ref wSequence);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
        }
        else
        {
            // Same rule for the sequence number when cutVer is below 13.
            wSequence = (UInt16)0;
        }
               
        return iRet;
    }


    //==类成员变量定义区==
    public Byte bGameMode;    
    public UInt32 dwVehicleID;    
    public UInt32 dwRacerID;
    public UInt32 dwChallengeFriendUID;
    public UInt32 dwClientTime;
    public Byte bVipLevel;
    public UInt16 wSequence;
    
    public static readonly uint BASEVERSION = 1;
    /// <summary>
    /// Must stay at least as high as every VERSION_ constant below, or the clamp in pack and unpack
    /// would drop those fields.
    /// </summary>
    public static readonly uint CURRVERSION = 13;
    /// <summary>
    /// The version from which bVipLevel is present on the wire.
    /// </summary>
    public static readonly uint VERSION_bVipLevel = 12;
    public static readonly uint VERSION_wSequence = 13;
    
}
}

namespace Protocol
{
using System;


/// <summary>
/// Item change record of three uint32 values, 12 bytes, with no version-dependent fields.
/// </summary>
public class GameItemChangeInfo
{
    public GameItemChangeInfo()
    {
    }


    public tsf4g_tdr_csharp.TdrError.ErrorType construct()
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        return iRet;
    }


    public tsf4g_tdr_csharp.TdrError.ErrorType pack (ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        if (cutVer == 0 ||  CURRVERSION < cutVer)
                cutVer = CURRVERSION;
        //版本检查
        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

        //write basic common variables
        iRet = destBuf.writeUInt32(dwItemID);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = destBuf.writeUInt32(dwUsedNum);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = destBuf.writeUInt32(dwCurNum);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
               
        return iRet;
    }

    public tsf4g_tdr_csharp.TdrError.ErrorType unpack (ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        if (cutVer == 0 ||  CURRVERSION < cutVer)
                cutVer = CURRVERSION;
        //版本检查
        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

        //read basic common variables
        iRet = srcBuf.readUInt32(ref dwItemID);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = srcBuf.readUInt32(ref dwUsedNum);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = srcBuf.readUInt32(ref dwCurNum);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
               
        return iRet;
    }


    //==类成员变量定义区==
    public UInt32 dwItemID;
    public UInt32 dwUsedNum;
    public UInt32 dwCurNum;
    
    public static readonly uint BASEVERSION = 1;
    public static readonly uint CURRVERSION = 1;
    
}
}

namespace Protocol
{
using System;


/// <summary>
/// Start-game response: result info, start data, the current tire count and a counted list of up to
/// 50 item changes.
/// </summary>
public class CSResStartGamePara
{
    public CSResStartGamePara()
    {
        stResultInfo = new PromptInfo();
        stStartGameData = new StartGameData();
        // All 50 entries are created up front, so unpack can fill them in place without
        // allocating.
        astGameItemChangeInfo = new GameItemChangeInfo[50];
        for (int i_ = 0; i_ < 50; i_++)
        {
            astGameItemChangeInfo[i_] = new GameItemChangeInfo();
        }
        
    }


    public tsf4g_tdr_csharp.TdrError.ErrorType construct()
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        return iRet;
    }


    /// <summary>
    /// A cutVer of 0 becomes 10 here and is passed down as 10; GameItemChangeInfo then clamps it to
    /// its own version 1.
    /// </summary>
    public tsf4g_tdr_csharp.TdrError.ErrorType pack (ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        if (cutVer == 0 ||  CURRVERSION < cutVer)
                cutVer = CURRVERSION;
        //版本检查
        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

        //write basic common variables
        iRet = stResultInfo.pack(ref destBuf, cutVer);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = stStartGameData.pack(ref destBuf, cutVer);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = destBuf.writeUInt32(dwCurTireNum);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        // The count byte comes before the entries, so the reader learns how many records follow.
        iRet = destBuf.writeUInt8(bChangedGameItemNum);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }

        // The array has only 50 slots, so larger counts are refused; otherwise only the first
        // bChangedGameItemNum entries are written, for example 3 entries give 3 × 12 = 36 bytes.
        if (bChangedGameItemNum > 50)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

        //write basic variables
        for (int i = 0; i < bChangedGameItemNum; i++)
        {
            iRet = astGameItemChangeInfo[i].pack(ref destBuf, cutVer);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
        }
               
        return iRet;
    }

    public tsf4g_tdr_csharp.TdrError.ErrorType unpack (ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        if (cutVer == 0 ||  CURRVERSION < cutVer)
                cutVer = CURRVERSION;
        //版本检查
        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

        //read basic common variables
        iRet = stResultInfo.unpack(ref srcBuf, cutVer);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = stStartGameData.unpack(ref srcBuf, cutVer);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = srcBuf.readUInt32(ref dwCurTireNum);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = srcBuf.readUInt8(ref bChangedGameItemNum);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }

        // Checked before any indexing so a corrupt count cannot run past the 50 slots; entries
        // beyond the count keep whatever they held before.
        if (bChangedGameItemNum > 50)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

        //read basic variables
        for (int i = 0; i < bChangedGameItemNum; i++)
        {
            iRet = astGameItemChangeInfo[i].unpack(ref srcBuf, cutVer);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }
        }
               
        return iRet;
    }


    //==类成员变量定义区==
    public PromptInfo stResultInfo;    
    public StartGameData stStartGameData;    
    public UInt32 dwCurTireNum;
    /// <summary>
    /// Tells how many leading entries of astGameItemChangeInfo are in use; the rest are ignored by
    /// pack.
    /// </summary>
    public Byte bChangedGameItemNum;    
    public GameItemChangeInfo[] astGameItemChangeInfo;
    
    public static readonly uint BASEVERSION = 1;
    /// <summary>
    /// Fields are version-gated only inside the nested structures, since this class writes the same
    /// fields at every version.
    /// </summary>
    public static readonly uint CURRVERSION = 10;
    
}
}

namespace Protocol
{
using System;


/// <summary>
/// Fuel-added event record: two uint32 values and a uint16, 10 bytes, with the same layout at every
/// version.
/// </summary>
public class GameAddGasEvent
{
    public GameAddGasEvent()
    {
    }


    public tsf4g_tdr_csharp.TdrError.ErrorType construct()
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        return iRet;
    }


    public tsf4g_tdr_csharp.TdrError.ErrorType pack (ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        if (cutVer == 0 ||  CURRVERSION < cutVer)
                cutVer = CURRVERSION;
        //版本检查
        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

        //write basic common variables
        iRet = destBuf.writeUInt32(dwEventID);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = destBuf.writeUInt32(dwGameTime);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        // The added amount is 16 bits, so values above 65535 cannot be carried.
        iRet = destBuf.writeUInt16(wAddOilValue);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
               
        return iRet;
    }

    public tsf4g_tdr_csharp.TdrError.ErrorType unpack (ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        if (cutVer == 0 ||  CURRVERSION < cutVer)
                cutVer = CURRVERSION;
        //版本检查
        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

        //read basic common variables
        iRet = srcBuf.readUInt32(ref dwEventID);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = srcBuf.readUInt32(ref dwGameTime);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = srcBuf.readUInt16(ref wAddOilValue);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
               
        return iRet;
    }


    //==类成员变量定义区==
    public UInt32 dwEventID;
    public UInt32 dwGameTime;
    public UInt16 wAddOilValue;
    
    public static readonly uint BASEVERSION = 1;
    public static readonly uint CURRVERSION = 1;
    
}
}

namespace Protocol
{
using System;


/// <summary>
/// Item pickup record: a uint32 id and a uint16 count, 6 bytes, with the same layout at every
/// version.
/// </summary>
public class ItemPickInfo
{
    public ItemPickInfo()
    {
    }


    public tsf4g_tdr_csharp.TdrError.ErrorType construct()
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        return iRet;
    }


    public tsf4g_tdr_csharp.TdrError.ErrorType pack (ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        if (cutVer == 0 ||  CURRVERSION < cutVer)
                cutVer = CURRVERSION;
        //版本检查
        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

        //write basic common variables
        iRet = destBuf.writeUInt32(dwItemID);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        iRet = destBuf.writeUInt16(wPickNum);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
               
        return iRet;
    }

    public tsf4g_tdr_csharp.TdrError.ErrorType unpack (ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        if (cutVer == 0 ||  CURRVERSION < cutVer)
                cutVer = CURRVERSION;
        //版本检查
        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

        //read basic common variables
        iRet = srcBuf.readUInt32(ref dwItemID);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
        // The count is read as 16 bits, matching the width pack writes; changing one side alone
        // would shift every later field in the message.
        iRet = srcBuf.readUInt16(ref wPickNum);
        if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
        {
            return iRet;
        }
               
        return iRet;
    }


    //==类成员变量定义区==
    public UInt32 dwItemID;
    public UInt16 wPickNum;
    
    public static readonly uint BASEVERSION = 1;
    public static readonly uint CURRVERSION = 1;
    
}
}
