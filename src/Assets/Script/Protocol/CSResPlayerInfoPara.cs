/*
 * Serializes the player-info response: a nested result block, an optional base-info block, two
 * counted arrays, and a group of VIP fields that exist only from version 7. pack writes and unpack
 * reads the fields in one fixed order, returning the first error from the buffer or a nested
 * object. The cut version is normalized to the range 1 to 7 first. Fields whose VERSION_ constant
 * exceeds it are left out on pack and set to 0 on unpack.
 */
namespace Protocol {
public class CSResPlayerInfoPara
{
    public PromptInfo stResultInfo;
    /// <summary>
    /// Only 1 makes stPlayerBaseInfo present on the wire; any other value skips it in both
    /// directions.
    /// </summary>
    public byte bHasBaseInfo;
    public PlayerBaseInfo stPlayerBaseInfo;
    /// <summary>
    /// Number of leading astItemInfo entries that are sent; it must not exceed 200, the array's
    /// capacity.
    /// </summary>
    public ushort wItemNum;
    public ItemDBInfo[] astItemInfo;
    public byte bHasGetTrophy;
    /// <summary>
    /// Count of used astRacerInfo entries, limited to 10.
    /// </summary>
    public byte bRacerInfoNum;
    public RacerInfo[] astRacerInfo;
    public byte bVipLevel;
    public int iVipDiscount;
    /// <summary>
    /// Count of used VipFreeItemID slots, at most 5. It is itself versioned, so on a cut version
    /// below 7 unpack forces it to 0.
    /// </summary>
    public byte bVipFreeItemNum;
    public uint[] VipFreeItemID;
    public uint dwVipEndTime;

    public CSResPlayerInfoPara()
    {
        stResultInfo = new PromptInfo();
        stPlayerBaseInfo = new PlayerBaseInfo();
        // All 200 item slots and 10 racer slots are filled with objects up front, because pack and
        // unpack call pack or unpack on each slot below the count without null checks.
        astItemInfo = new ItemDBInfo[200];
        for (int i = 0; i < 200; i++)
        {
            astItemInfo[i] = new ItemDBInfo();
        }
        astRacerInfo = new RacerInfo[10];
        for (int i_astRacerInfo = 0; i_astRacerInfo < 10; i_astRacerInfo++)
        {
            astRacerInfo[i_astRacerInfo] = new RacerInfo();
        }
        // Five slots match the bound enforced on bVipFreeItemNum.
        VipFreeItemID = new uint[5];
    }

    public static readonly uint BASEVERSION = 1;
    public static readonly uint CURRVERSION = 7;

    /// <summary>
    /// Each VERSION_ constant is the first cut version that carries its field. All five are 7,
    /// equal to CURRVERSION, so the VIP fields appear together or not at all.
    /// </summary>
    public static readonly uint VERSION_bVipLevel = 7;

    public static readonly uint VERSION_iVipDiscount = 7;

    public static readonly uint VERSION_bVipFreeItemNum = 7;

    public static readonly uint VERSION_VipFreeItemID = 7;

    public static readonly uint VERSION_dwVipEndTime = 7;

    public tsf4g_tdr_csharp.TdrError.ErrorType construct()
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
        return iRet;
    }

    public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
    {
        tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

        // Example: a cutVer of 0 or 9 becomes 7 and every field is sent; a cutVer of 6 stays 6 and
        // the five VIP fields are left out.
        if ((0 == cutVer) || (CURRVERSION < cutVer))
        {
            cutVer = CURRVERSION;
        }

        if (BASEVERSION > cutVer)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }

        iRet = stResultInfo.pack(ref destBuf, cutVer);
        if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            return iRet;
        }

        iRet = destBuf.writeUInt8(bHasBaseInfo);
        if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            return iRet;
        }

        // The following fields come directly after this block, so the reader must take the same
        // branch from the same flag byte to stay aligned.
        if (1 == bHasBaseInfo)
        {
            iRet = stPlayerBaseInfo.pack(ref destBuf, cutVer);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                return iRet;
            }
        }

        // The item count goes out as an unsigned 16-bit value, so values above 200 can be
        // represented but are rejected by the next check.
        iRet = destBuf.writeUInt16(wItemNum);
        if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            return iRet;
        }

        // Checked after the count has been written. A wItemNum of 201 returns
        // TDR_ERR_REFER_SURPASS_COUNT, while 3 packs astItemInfo[0] through [2] in order.
        if (200 < wItemNum)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }
        for (int i = 0; i < wItemNum; i++)
        {
            iRet = astItemInfo[i].pack(ref destBuf, cutVer);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                return iRet;
            }
        }

        iRet = destBuf.writeUInt8(bHasGetTrophy);
        if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            return iRet;
        }

        iRet = destBuf.writeUInt8(bRacerInfoNum);
        if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            return iRet;
        }

        // Same rule for racers: up to 10 entries from index 0 are written, and 11 or more is
        // rejected.
        if (10 < bRacerInfoNum)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }
        for (int i_astRacerInfo = 0; i_astRacerInfo < bRacerInfoNum; i_astRacerInfo++)
        {
            iRet = astRacerInfo[i_astRacerInfo].pack(ref destBuf, cutVer);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                return iRet;
            }
        }

        // With a cutVer of 6 none of these five blocks run, so the packed output ends after the
        // racer entries.
        if (VERSION_bVipLevel <= cutVer)
        {
            iRet = destBuf.writeUInt8(bVipLevel);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                return iRet;
            }
        }

        if (VERSION_iVipDiscount <= cutVer)
        {
            iRet = destBuf.writeInt32(iVipDiscount);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                return iRet;
            }
        }

        if (VERSION_bVipFreeItemNum <= cutVer)
        {
            iRet = destBuf.writeUInt8(bVipFreeItemNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                return iRet;
            }
        }

        // The IDs follow their count with no count byte of their own, so VipFreeItemID is only
        // meaningful together with bVipFreeItemNum under the same version gate.
        if (VERSION_VipFreeItemID <= cutVer)
        {
            if (5 < bVipFreeItemNum)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            for (int i = 0; i < bVipFreeItemNum; i++)
            {
                iRet = destBuf.writeUInt32(VipFreeItemID[i]);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
                {
                    return iRet;
                }
            }
        }

        if (VERSION_dwVipEndTime <= cutVer)
        {
            iRet = destBuf.writeUInt32(dwVipEndTime);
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

        iRet = stResultInfo.unpack(ref srcBuf, cutVer);
        if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            return iRet;
        }

        iRet = srcBuf.readUInt8(ref bHasBaseInfo);
        if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            return iRet;
        }

        // If the flag is not 1, stPlayerBaseInfo is not read and keeps its previous contents.
        if (1 == bHasBaseInfo)
        {
            iRet = stPlayerBaseInfo.unpack(ref srcBuf, cutVer);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                return iRet;
            }
        }

        iRet = srcBuf.readUInt16(ref wItemNum);
        if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            return iRet;
        }

        // The count is validated before any element is read, so an oversized count consumes
        // nothing beyond the count itself.
        if (200 < wItemNum)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }
        for (int i = 0; i < wItemNum; i++)
        {
            iRet = astItemInfo[i].unpack(ref srcBuf, cutVer);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                return iRet;
            }
        }

        iRet = srcBuf.readUInt8(ref bHasGetTrophy);
        if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            return iRet;
        }

        iRet = srcBuf.readUInt8(ref bRacerInfoNum);
        if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            return iRet;
        }

        if (10 < bRacerInfoNum)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }
        for (int i_astRacerInfo = 0; i_astRacerInfo < bRacerInfoNum; i_astRacerInfo++)
        {
            iRet = astRacerInfo[i_astRacerInfo].unpack(ref srcBuf, cutVer);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                return iRet;
            }
        }

        // From here unpack mirrors the version gates in pack. Both sides must use the same cut
        // version, or the reader will consume bytes that were never written.
        if (VERSION_bVipLevel <= cutVer)
        {
            iRet = srcBuf.readUInt8(ref bVipLevel);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                return iRet;
            }
        }
        else
        {
            // Older layouts carry no VIP level, so it is reset to 0 rather than left over from an
            // earlier unpack.
            bVipLevel = 0;
        }

        if (VERSION_iVipDiscount <= cutVer)
        {
            iRet = srcBuf.readInt32(ref iVipDiscount);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                return iRet;
            }
        }
        else
        {
            iVipDiscount = 0;
        }

        if (VERSION_bVipFreeItemNum <= cutVer)
        {
            iRet = srcBuf.readUInt8(ref bVipFreeItemNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                return iRet;
            }
        }
        else
        {
            bVipFreeItemNum = 0;
        }

        // On a cut version of 7, at most 5 IDs are read into VipFreeItemID from index 0; slots
        // past the count keep their earlier values.
        if (VERSION_VipFreeItemID <= cutVer)
        {
            if (5 < bVipFreeItemNum)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            for (int i = 0; i < bVipFreeItemNum; i++)
            {
                iRet = srcBuf.readUInt32(ref VipFreeItemID[i]);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
                {
                    return iRet;
                }
            }
        }
        else if (5 < bVipFreeItemNum)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

        if (VERSION_dwVipEndTime <= cutVer)
        {
            iRet = srcBuf.readUInt32(ref dwVipEndTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                return iRet;
            }
        }
        else
        {
            // Reset to 0 when the layout predates version 7, matching the other VIP fields.
            dwVipEndTime = 0;
        }

        return iRet;
    }
}
}
