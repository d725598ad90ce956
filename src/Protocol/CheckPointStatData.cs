/*
 * Holds per-run statistics for a checkpoint and converts them to and from a byte buffer in one
 * fixed field order. pack writes each field through destBuf, and unpack reads the same fields back
 * in the same order, so the two methods must change together: adding, removing or reordering a
 * field in one but not the other misreads every field after it. Four arrays travel as a one-byte
 * count followed by that many elements, and each count must fit the capacity the constructor
 * allocates. Later fields are written and read only when the cut version reaches their VERSION_
 * constant, and unpack sets any skipped field to zero.
 */
using System;

// MetaLib Version:3.0.0.0; ProtoCompiler Version:3.0.0.0;
namespace Protocol
{
/// <summary>
/// Callers fill the public fields directly before pack, and unpack fills them in place; the arrays
/// are allocated once and reused on every unpack.
/// </summary>
public class CheckPointStatData
{
    /// <summary>
    /// Lowest layout version accepted; pack and unpack return TDR_ERR_CUTVER_TOO_SMALL when the
    /// clamped cut version is below it.
    /// </summary>
    public static readonly uint BASEVERSION = 1;
    /// <summary>
    /// Newest layout version. A cutVer of 0 or above 16 is replaced by this value, so by default
    /// every field, including all VERSION_-gated ones, is on the wire.
    /// </summary>
    public static readonly uint CURRVERSION = 16;
    /// <summary>
    /// Each VERSION_ constant is the lowest cutVer at which its field is written and read. The
    /// eleven rock and fly fields all use 11, so they appear or disappear together as one 28-byte
    /// block (1+4+4+2+2+2+1+4+4+2+2).
    /// </summary>
    public static readonly uint VERSION_bRockModeCount = 11;
    public static readonly uint VERSION_dwRockModeTime = 11;
    public static readonly uint VERSION_dwRockModeMilage = 11;
    public static readonly uint VERSION_wTotalRockNum = 11;
    public static readonly uint VERSION_wHitRockNum = 11;
    public static readonly uint VERSION_wDodgeRockNum = 11;
    public static readonly uint VERSION_bFlyModeCount = 11;
    public static readonly uint VERSION_dwFlyModeTime = 11;
    public static readonly uint VERSION_dwFlyModeMilage = 11;
    public static readonly uint VERSION_wFlyModePickGoldNum = 11;
    public static readonly uint VERSION_wFlyModePickRubyNum = 11;
    /// <summary>
    /// Gated at 15. With cutVer 14 this 2-byte count is left out; with 15 it follows the version-11
    /// block.
    /// </summary>
    public static readonly uint VERSION_wTotalCarCount = 15;
    /// <summary>
    /// Both combo fields are gated at 16, so they form the last 6 bytes (4 + 2) of a record packed
    /// at the current version.
    /// </summary>
    public static readonly uint VERSION_dwMaxComboInterval = 16;
    public static readonly uint VERSION_wLargeComboIntervalCount = 16;
    public uint dwEndTime;
    /// <summary>
    /// Number of ChaCounts entries in use. pack and unpack reject any value above 15, which is the
    /// array length set in the constructor.
    /// </summary>
    public byte bChaCountsLen;
    /// <summary>
    /// Fixed 15-slot array; only the first bChaCountsLen entries are serialized.
    /// </summary>
    public ushort[] ChaCounts;
  //character count
    public uint dwMileage;
  //best mileage(distance)
    public ushort wMaxSpeedRecord;
  //speed(Km/H)
    public ushort wGenerateItemNum;
  //物品生成量
    public byte bItemPickInfoNum;
    /// <summary>
    /// Holds 20 elements, each created in the constructor, so unpack can call unpack on an element
    /// without allocating it. Only the first bItemPickInfoNum elements are serialized.
    /// </summary>
    public ItemPickInfo[] astItemPickInfo;
    public ushort wPassedCarNumNear;
  //blast passed car
    public ushort wPassedCarNumFar;
  //speed passed car
    public ushort wSpecialStatusPassedCarNum;
  //abnormal(boy,ghost,unsteady) passed car
    public byte bPickGoldNumLen;
    /// <summary>
    /// Four slots; bPickGoldNumLen (0 to 4) gives how many go on the wire, 2 bytes each.
    /// </summary>
    public ushort[] PickGoldNum;
  //pikcup gold number in each coin-distance level
    public byte bAwardStageCount;
  //pikcup coin in award stage count
    public ushort wAwardStageMilage;
  //collect coins enter award stage
    public byte bHelicopterNum;
  //helicopter summoned
    public byte bDestroyedHelicopterNum;
    public byte bPerfectDodgeNum;
  //extreme close car num we pass
    public byte bNPCCarNum;
  //enemy vehicles
    public byte bDefeatNPCCarNum;
  //destroyed enemy vehicles
    public byte bGenerateTruckNum;
  //truck generate
    public byte bHijackTruckNum;
  //truck hijacked
    public byte bScoreTypeLen;
    /// <summary>
    /// 21 slots of 32-bit values. bScoreTypeLen (0 to 21) gives how many are written, 4 bytes each,
    /// so a count of 2 adds 1 + 8 bytes.
    /// </summary>
    public uint[] ScoreType;
    public ushort wCollectRubyNum;
  //collected ruby count
    public uint dwPastRealTime;
  //past real times,including pause time
    public ushort wCollisionCount;
  //collision times
    public uint dwHelicopterTime;
  //flying with helicopter (millisecond)
    public uint dwAwardStageTime;
  //total time at stage socre (millisecond)
    public ushort wDriftMilage;
  //total drift distance
    public ushort wPassedFriendNum;
  //cars passed by from front 
    public uint dwPauseRealTime;
    /// <summary>
    /// First field of the version-11 block. Each field from here to the end is written and read
    /// only when cutVer reaches its VERSION_ constant.
    /// </summary>
    public byte bRockModeCount;
  //rock area encounter count
    public uint dwRockModeTime;
  //time lasted in rock area
    public uint dwRockModeMilage;
  //distance travelled in rock area
    public ushort wTotalRockNum;
  //total rocks recognized
    public ushort wHitRockNum;
  //rocks collide with
    public ushort wDodgeRockNum;
  //rocks dodge
    public byte bFlyModeCount;
  //fly mode encounter count
    public uint dwFlyModeTime;
  //time lasted in fly mode
    public uint dwFlyModeMilage;
  //distance travelled in fly mode
    public ushort wFlyModePickGoldNum;
  //coin count gathered in fly mode
    public ushort wFlyModePickRubyNum;
  //ruby count gathered in fly mode
    public ushort wTotalCarCount;
  //total car count see
    public uint dwMaxComboInterval;
  //longest combo time interval
    public ushort wLargeComboIntervalCount;
  //large combo count

        public CheckPointStatData()
        {
            // These array sizes are the upper bounds checked in pack and unpack (15, 20, 4, 21).
            // Raising a bound check without growing its array would let the loops index past the
            // end.
            this.ChaCounts = new ushort[15];
            this.astItemPickInfo = new ItemPickInfo[20];
            // Each element is created here because pack and unpack call methods on the elements
            // directly and never allocate them.
            for (int i=0; i < 20; i++) {
                this.astItemPickInfo[i] = new ItemPickInfo();
            }
            this.PickGoldNum = new ushort[4];
            this.ScoreType = new uint[21];
        }
        /// <summary>
        /// Only returns TDR_NO_ERROR. It leaves fields and arrays untouched, so it does not reset
        /// an instance.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType construct()
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            return terr;
        }
        /// <summary>
        /// Writes the fields in wire order and stops at the first failure, returning that error.
        /// Bytes already written stay in destBuf, so after any error the buffer holds a partial
        /// record.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            // Clamps the requested version: 0 means current, and anything newer than 16 falls back
            // to 16. For example, cutVer 12 stays 12 and leaves out wTotalCarCount and both combo
            // fields, while cutVer 40 becomes 16.
            if (cutVer == 0 || CheckPointStatData.CURRVERSION < cutVer)
                cutVer = CheckPointStatData.CURRVERSION;
            // After clamping, the version must be at least BASEVERSION.
            if (CheckPointStatData.BASEVERSION > cutVer)
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            terr = destBuf.writeUInt32(this.dwEndTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            // The count byte goes out before its range check. A count above 15 therefore fails
            // with TDR_ERR_REFER_SURPASS_COUNT after that byte is already in destBuf.
            terr = destBuf.writeUInt8(this.bChaCountsLen);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            if (this.bChaCountsLen < 0 || this.bChaCountsLen > 15)
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            // Writes only the counted entries, 2 bytes each. A count of 3 adds 6 bytes after the
            // count byte, and slots 3 to 14 are not sent.
            for (int index=0; index < this.bChaCountsLen; index++)
            {
                terr = destBuf.writeUInt16(this.ChaCounts[index]);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            terr = destBuf.writeUInt32(this.dwMileage);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt16(this.wMaxSpeedRecord);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt16(this.wGenerateItemNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt8(this.bItemPickInfoNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            if (this.bItemPickInfoNum < 0 || this.bItemPickInfoNum > 20)
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            for (int index=0; index < this.bItemPickInfoNum; index++)
            {
                // Each element packs itself with this method's clamped cutVer, so the version
                // chosen here also applies to the nested records.
                terr = this.astItemPickInfo[index].pack(ref destBuf,cutVer);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            terr = destBuf.writeUInt16(this.wPassedCarNumNear);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt16(this.wPassedCarNumFar);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt16(this.wSpecialStatusPassedCarNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            // Same count-then-elements pattern as ChaCounts, with a bound of 4.
            terr = destBuf.writeUInt8(this.bPickGoldNumLen);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            if (this.bPickGoldNumLen < 0 || this.bPickGoldNumLen > 4)
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            for (int index=0; index < this.bPickGoldNumLen; index++)
            {
                terr = destBuf.writeUInt16(this.PickGoldNum[index]);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            terr = destBuf.writeUInt8(this.bAwardStageCount);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt16(this.wAwardStageMilage);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt8(this.bHelicopterNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt8(this.bDestroyedHelicopterNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt8(this.bPerfectDodgeNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt8(this.bNPCCarNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt8(this.bDefeatNPCCarNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt8(this.bGenerateTruckNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt8(this.bHijackTruckNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            // The bound of 21 matches the ScoreType capacity; each entry takes 4 bytes.
            terr = destBuf.writeUInt8(this.bScoreTypeLen);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            if (this.bScoreTypeLen < 0 || this.bScoreTypeLen > 21)
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            for (int index=0; index < this.bScoreTypeLen; index++)
            {
                terr = destBuf.writeUInt32(this.ScoreType[index]);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            terr = destBuf.writeUInt16(this.wCollectRubyNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt32(this.dwPastRealTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt16(this.wCollisionCount);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt32(this.dwHelicopterTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt32(this.dwAwardStageTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt16(this.wDriftMilage);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt16(this.wPassedFriendNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt32(this.dwPauseRealTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            // Version-gated tail. Below cutVer 11 the record ends after dwPauseRealTime; from 11
            // to 14 it gains 28 bytes, at 15 another 2, and at 16 another 6.
            if (CheckPointStatData.VERSION_bRockModeCount <= cutVer)
            {
                terr = destBuf.writeUInt8(this.bRockModeCount);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            if (CheckPointStatData.VERSION_dwRockModeTime <= cutVer)
            {
                terr = destBuf.writeUInt32(this.dwRockModeTime);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            if (CheckPointStatData.VERSION_dwRockModeMilage <= cutVer)
            {
                terr = destBuf.writeUInt32(this.dwRockModeMilage);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            if (CheckPointStatData.VERSION_wTotalRockNum <= cutVer)
            {
                terr = destBuf.writeUInt16(this.wTotalRockNum);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            if (CheckPointStatData.VERSION_wHitRockNum <= cutVer)
            {
                terr = destBuf.writeUInt16(this.wHitRockNum);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            if (CheckPointStatData.VERSION_wDodgeRockNum <= cutVer)
            {
                terr = destBuf.writeUInt16(this.wDodgeRockNum);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            if (CheckPointStatData.VERSION_bFlyModeCount <= cutVer)
            {
                terr = destBuf.writeUInt8(this.bFlyModeCount);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            if (CheckPointStatData.VERSION_dwFlyModeTime <= cutVer)
            {
                terr = destBuf.writeUInt32(this.dwFlyModeTime);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            if (CheckPointStatData.VERSION_dwFlyModeMilage <= cutVer)
            {
                terr = destBuf.writeUInt32(this.dwFlyModeMilage);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            if (CheckPointStatData.VERSION_wFlyModePickGoldNum <= cutVer)
            {
                terr = destBuf.writeUInt16(this.wFlyModePickGoldNum);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            if (CheckPointStatData.VERSION_wFlyModePickRubyNum <= cutVer)
            {
                terr = destBuf.writeUInt16(this.wFlyModePickRubyNum);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            // Needs cutVer 15 or more, so a record packed for 11 to 14 stops after
            // wFlyModePickRubyNum.
            if (CheckPointStatData.VERSION_wTotalCarCount <= cutVer)
            {
                terr = destBuf.writeUInt16(this.wTotalCarCount);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            if (CheckPointStatData.VERSION_dwMaxComboInterval <= cutVer)
            {
                terr = destBuf.writeUInt32(this.dwMaxComboInterval);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            if (CheckPointStatData.VERSION_wLargeComboIntervalCount <= cutVer)
            {
                terr = destBuf.writeUInt16(this.wLargeComboIntervalCount);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            // terr is TDR_NO_ERROR here, because every failing write has already returned.
            return terr;
        }

        /// <summary>
        /// Reads the fields into this instance in exactly the order pack writes them, and returns
        /// the first read error. On failure, fields read before the error keep their new values and
        /// later fields keep their old ones.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            // Clamped the same way as in pack. Reader and writer must use the same cutVer, or the
            // reader will take tail bytes as the wrong fields or stop short.
            if (cutVer == 0 || CheckPointStatData.CURRVERSION < cutVer)
                cutVer = CheckPointStatData.CURRVERSION;
            if (CheckPointStatData.BASEVERSION > cutVer)
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            terr = srcBuf.readUInt32(ref this.dwEndTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            // The count is stored in the field before its check. A count above 15 therefore leaves
            // bChaCountsLen holding the rejected value when TDR_ERR_REFER_SURPASS_COUNT is
            // returned.
            terr = srcBuf.readUInt8(ref this.bChaCountsLen);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            if (this.bChaCountsLen < 0 || this.bChaCountsLen > 15)
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            // Overwrites only the first bChaCountsLen slots; later slots keep values from earlier
            // use of this instance.
            for (int index=0; index < this.bChaCountsLen; index++)
            {
                terr = srcBuf.readUInt16(ref this.ChaCounts[index]);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            terr = srcBuf.readUInt32(ref this.dwMileage);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt16(ref this.wMaxSpeedRecord);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt16(ref this.wGenerateItemNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt8(ref this.bItemPickInfoNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            if (this.bItemPickInfoNum < 0 || this.bItemPickInfoNum > 20)
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            // Reuses the elements created in the constructor and passes the clamped cutVer down,
            // as pack does.
            for (int index=0; index < this.bItemPickInfoNum; index++)
            {
                terr = this.astItemPickInfo[index].unpack(ref srcBuf,cutVer);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            terr = srcBuf.readUInt16(ref this.wPassedCarNumNear);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt16(ref this.wPassedCarNumFar);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt16(ref this.wSpecialStatusPassedCarNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt8(ref this.bPickGoldNumLen);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            if (this.bPickGoldNumLen < 0 || this.bPickGoldNumLen > 4)
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            // As with ChaCounts, only the counted slots of PickGoldNum are overwritten.
            for (int index=0; index < this.bPickGoldNumLen; index++)
            {
                terr = srcBuf.readUInt16(ref this.PickGoldNum[index]);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            terr = srcBuf.readUInt8(ref this.bAwardStageCount);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt16(ref this.wAwardStageMilage);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt8(ref this.bHelicopterNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt8(ref this.bDestroyedHelicopterNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt8(ref this.bPerfectDodgeNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt8(ref this.bNPCCarNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt8(ref this.bDefeatNPCCarNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt8(ref this.bGenerateTruckNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt8(ref this.bHijackTruckNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt8(ref this.bScoreTypeLen);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            // The bound of 21 matches the ScoreType capacity, so the loop below stays inside the
            // array.
            if (this.bScoreTypeLen < 0 || this.bScoreTypeLen > 21)
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            for (int index=0; index < this.bScoreTypeLen; index++)
            {
                terr = srcBuf.readUInt32(ref this.ScoreType[index]);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            terr = srcBuf.readUInt16(ref this.wCollectRubyNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt32(ref this.dwPastRealTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt16(ref this.wCollisionCount);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt32(ref this.dwHelicopterTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt32(ref this.dwAwardStageTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt16(ref this.wDriftMilage);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt16(ref this.wPassedFriendNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt32(ref this.dwPauseRealTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            // A field absent at this cutVer is set to zero instead of read, so an instance reused
            // for an older record does not keep values from a newer one.
            if (CheckPointStatData.VERSION_bRockModeCount <= cutVer)
            {
                terr = srcBuf.readUInt8(ref this.bRockModeCount);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            else
                this.bRockModeCount = 0;
            if (CheckPointStatData.VERSION_dwRockModeTime <= cutVer)
            {
                terr = srcBuf.readUInt32(ref this.dwRockModeTime);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            else
                this.dwRockModeTime = 0;
            if (CheckPointStatData.VERSION_dwRockModeMilage <= cutVer)
            {
                terr = srcBuf.readUInt32(ref this.dwRockModeMilage);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            else
                this.dwRockModeMilage = 0;
            if (CheckPointStatData.VERSION_wTotalRockNum <= cutVer)
            {
                terr = srcBuf.readUInt16(ref this.wTotalRockNum);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            else
                this.wTotalRockNum = 0;
            if (CheckPointStatData.VERSION_wHitRockNum <= cutVer)
            {
                terr = srcBuf.readUInt16(ref this.wHitRockNum);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            else
                this.wHitRockNum = 0;
            if (CheckPointStatData.VERSION_wDodgeRockNum <= cutVer)
            {
                terr = srcBuf.readUInt16(ref this.wDodgeRockNum);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            else
                this.wDodgeRockNum = 0;
            if (CheckPointStatData.VERSION_bFlyModeCount <= cutVer)
            {
                terr = srcBuf.readUInt8(ref this.bFlyModeCount);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            else
                this.bFlyModeCount = 0;
            if (CheckPointStatData.VERSION_dwFlyModeTime <= cutVer)
            {
                terr = srcBuf.readUInt32(ref this.dwFlyModeTime);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            else
                this.dwFlyModeTime = 0;
            if (CheckPointStatData.VERSION_dwFlyModeMilage <= cutVer)
            {
                terr = srcBuf.readUInt32(ref this.dwFlyModeMilage);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            else
                this.dwFlyModeMilage = 0;
            if (CheckPointStatData.VERSION_wFlyModePickGoldNum <= cutVer)
            {
                terr = srcBuf.readUInt16(ref this.wFlyModePickGoldNum);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            else
                this.wFlyModePickGoldNum = 0;
            if (CheckPointStatData.VERSION_wFlyModePickRubyNum <= cutVer)
            {
                terr = srcBuf.readUInt16(ref this.wFlyModePickRubyNum);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            else
                this.wFlyModePickRubyNum = 0;
            // A record read with cutVer 11 to 14 sets this field and both combo fields to zero.
            if (CheckPointStatData.VERSION_wTotalCarCount <= cutVer)
            {
                terr = srcBuf.readUInt16(ref this.wTotalCarCount);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            else
                this.wTotalCarCount = 0;
            if (CheckPointStatData.VERSION_dwMaxComboInterval <= cutVer)
            {
                terr = srcBuf.readUInt32(ref this.dwMaxComboInterval);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            else
                this.dwMaxComboInterval = 0;
            if (CheckPointStatData.VERSION_wLargeComboIntervalCount <= cutVer)
            {
                terr = srcBuf.readUInt16(ref this.wLargeComboIntervalCount);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                    return terr;
            }
            else
                this.wLargeComboIntervalCount = 0;
            // Reaching this line means every read succeeded.
            return terr;
        }
}
}
