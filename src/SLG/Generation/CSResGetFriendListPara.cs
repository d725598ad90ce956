/*
 * Serializes the friend-list reply in a fixed order: a nested result record, a 32-bit
 * dwTimeToClear, the byte bByIncrement and a nested DataVersion. Three counted lists follow (added
 * friends, updated friends, removed UIDs), then five trailing scalars. Pack and unpack walk this
 * exact order, stop at the first error, and pass the settled cutVer, from 1 to 7, to each nested
 * record. All list storage is allocated once in the constructor and reused, so unpack writes into
 * existing objects and only the counted prefix of each array belongs to the current message. The
 * class's own fields are written for every accepted cutVer.
 */
namespace Protocol {
using System;
using tsf4g_tdr_csharp;

public class CSResGetFriendListPara
{
    public static readonly UInt32 BASEVERSION = 1;
    public static readonly UInt32 CURRVERSION = 7;
    public PromptInfo stResultInfo;
    public UInt32 dwTimeToClear;
    public byte bByIncrement;
    public DataVersion stNewVersion;
    public UInt16 wAddNum;
    public ClientFriendInfo[] astAddInfo;
    public UInt16 wUpdateNum;
    public ClientFriendInfo[] astUpdateInfo;
    public UInt16 wDelNum;
    public UInt32[] DelUID;
    public byte bNeedWeekSummary;
    public UInt16 wLastWeekRank;
    public UInt16 wRemainFriendFundNum;
    public UInt16 wMaxFriendFundNum;
    public UInt32 dwMinFriendFundScore;

    /// <summary>
    /// Each instance creates 2000 ClientFriendInfo objects and 1000 UInt32 slots here, whatever the
    /// counts later hold.
    /// </summary>
    public CSResGetFriendListPara()
    {
        stResultInfo = new PromptInfo();
        stNewVersion = new DataVersion();
        astAddInfo = new ClientFriendInfo[1000];
        for (int i = 0; i < 1000; i++)
        {
            astAddInfo[i] = new ClientFriendInfo();
        }
        astUpdateInfo = new ClientFriendInfo[1000];
        for (int i = 0; i < 1000; i++)
        {
            astUpdateInfo[i] = new ClientFriendInfo();
        }
        // DelUID holds plain values, so it needs no per-element construction, unlike the two
        // object arrays above.
        DelUID = new UInt32[1000];
    }

    /// <summary>
    /// Does nothing and returns success; the constructor has already built all nested objects.
    /// </summary>
    public TdrError.ErrorType construct()
    {
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
        return ret;
    }

    public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, UInt32 cutVer)
    {
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
        // With CURRVERSION 7, a cutVer of 0 or of 8 and above becomes 7; values 1 to 7 pass
        // through and reach every nested pack.
        if (0 == cutVer || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }
        if (BASEVERSION > cutVer)
        {
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }
        ret = stResultInfo.pack(ref destBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = destBuf.writeUInt32(dwTimeToClear);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = destBuf.writeUInt8(bByIncrement);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = stNewVersion.pack(ref destBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        // Each list writes its count first and then checks it against 1000, so a failed check
        // returns after the count is already in destBuf.
        ret = destBuf.writeUInt16(wAddNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        if (1000 < wAddNum) {
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

        // Example: wAddNum 2, wUpdateNum 0 and wDelNum 3 give two packed ClientFriendInfo records,
        // then a zero count with no entries, then 3 × 4 = 12 bytes of UIDs.
        for (int i = 0; i < wAddNum; ++i) {
            ret = astAddInfo[i].pack(ref destBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
        }
        ret = destBuf.writeUInt16(wUpdateNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        if (1000 < wUpdateNum) {
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

        for (int i = 0; i < wUpdateNum; ++i) {
            ret = astUpdateInfo[i].pack(ref destBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
        }
        ret = destBuf.writeUInt16(wDelNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        if (1000 < wDelNum) {
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

        // Removed UIDs go out as bare 4-byte values with no per-entry header.
        for (int i = 0; i < wDelNum; ++i) {
            ret = destBuf.writeUInt32(DelUID[i]);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
        }
        // The trailing scalars follow the last list, so their offsets shift with all three counts,
        // and unpack finds them only by reading every list first.
        ret = destBuf.writeUInt8(bNeedWeekSummary);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = destBuf.writeUInt16(wLastWeekRank);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = destBuf.writeUInt16(wRemainFriendFundNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = destBuf.writeUInt16(wMaxFriendFundNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = destBuf.writeUInt32(dwMinFriendFundScore);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        return ret;
    }

    /// <summary>
    /// Fills this instance from srcBuf: scalar fields and list counts are overwritten and nested
    /// objects are reused. On an error return the instance holds new values up to the failing field
    /// and old ones after it.
    /// </summary>
    public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, UInt32 cutVer)
    {
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
        if (0 == cutVer || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }
        if (BASEVERSION > cutVer)
        {
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }
        // The reads mirror pack step for step; reordering either side without the other misaligns
        // every later field.
        ret = stResultInfo.unpack(ref srcBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readUInt32(ref dwTimeToClear);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readUInt8(ref bByIncrement);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = stNewVersion.unpack(ref srcBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readUInt16(ref wAddNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        // Each bound check comes before its loop, so a corrupt count above 1000 cannot index past
        // the preallocated arrays.
        if (1000 < wAddNum) {
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

        for (int i = 0; i < wAddNum; ++i) {
            ret = astAddInfo[i].unpack(ref srcBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
        }
        ret = srcBuf.readUInt16(ref wUpdateNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        if (1000 < wUpdateNum) {
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

        // Entries past wUpdateNum keep values from an earlier unpack, so consumers must loop by
        // the count, not the array length.
        for (int i = 0; i < wUpdateNum; ++i) {
            ret = astUpdateInfo[i].unpack(ref srcBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
        }
        ret = srcBuf.readUInt16(ref wDelNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        if (1000 < wDelNum) {
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

        for (int i = 0; i < wDelNum; ++i) {
            // Reads straight into the array slot by reference.
            ret = srcBuf.readUInt32(ref DelUID[i]);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
        }
        ret = srcBuf.readUInt8(ref bNeedWeekSummary);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readUInt16(ref wLastWeekRank);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readUInt16(ref wRemainFriendFundNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readUInt16(ref wMaxFriendFundNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readUInt32(ref dwMinFriendFundScore);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        // Reached only when every read succeeded, so ret is TDR_NO_ERROR.
        return ret;
    }
}
}
