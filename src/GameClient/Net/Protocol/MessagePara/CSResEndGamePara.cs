/*
 * Encodes and decodes an end-of-game response through the TDR write and read buffers. pack and
 * unpack walk the same long field sequence. That sequence includes a nested PromptInfo first, an
 * optional FriendChallengeResult guarded by a flag byte, and two counted arrays capped at 5 awards
 * and 4 tasks. It also includes experience, gold and score values, a nested AchievementArray, and
 * four trailing award bytes that exist only at version 7. The constructor preallocates every
 * nested object and array slot, so both methods can index slots and call into them directly. Each
 * method returns on the first error from a nested call, a buffer call or a count check.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
public class CSResEndGamePara
{
        public PromptInfo stResultInfo;
        /// <summary>
        /// Acts as a presence flag. Only the value 1 puts stFriendChallengeResult on the wire. Any
        /// other value, such as 0 or 2, leaves it out.
        /// </summary>
        public byte bHasFriendChallengeResult;
        public FriendChallengeResult stFriendChallengeResult;
        public uint dwFlag;
        /// <summary>
        /// Number of entries of astLevelUpAward that are sent. Valid range is 0 to 5, the array's
        /// fixed length.
        /// </summary>
        public byte bLevelUpAwardNum;
        public AwardInfo[] astLevelUpAward;
        public uint dwConsumedGold;
        public uint dwCurGold;
        /// <summary>
        /// Number of entries of astUpdatedTaskInfo that are sent. Valid range is 0 to 4, the
        /// array's fixed length.
        /// </summary>
        public byte bUpdatedTaskNum;
        public TaskInfo[] astUpdatedTaskInfo;
        public ulong ullPreExp;
        public ulong ullCurExp;
        public uint dwSingleGameTaskBonusGold;
        public byte bSingleGameTaskBonusScoreRatio;
        public byte bSingleGameTaskBonusExpRatio;
        public byte bNextSingleGameBonusTaskType;
        public uint dwNextSingleGameBonusTaskThreshold;
        public uint dwNextSingleGameBonusTaskAwardGold;
        public byte bNextSingleGameBonusTaskScoreRatio;
        public byte bNextSingleGameBonusTaskExpRatio;
        public uint dwFinalScore;
        public uint dwFinalGold;
        public AchievementArray stUpdatedAchievement;
        public ulong ullBaseExp;
        public uint dwBaseScore;
        public uint dwBaseGold;
        public byte bQQVipExpAward;
        public byte bVipExpAward;
        public byte bVipGoldAward;
        public byte bVipScoreAward;
        public byte bWXCUUExpAward;

        public CSResEndGamePara ()
        {
            stResultInfo = new PromptInfo();
            stFriendChallengeResult = new FriendChallengeResult();
            // All five slots are filled up front, so the loops in pack and unpack can call into
            // any slot below the count without allocating.
            astLevelUpAward = new AwardInfo[5];
            for (int i = 0; i < 5; ++i)
            {
                astLevelUpAward[i] = new AwardInfo();
            }
            // Four slots, matching the limit checked against bUpdatedTaskNum.
            astUpdatedTaskInfo = new TaskInfo[4];
            for (int i = 0; i < 4; ++i)
            {
                astUpdatedTaskInfo[i] = new TaskInfo();
            }
            stUpdatedAchievement = new AchievementArray();
        }

        public static readonly uint BASEVERSION = 1;
        /// <summary>
        /// Anything from 1 up to 7 is accepted. The four award bytes tagged with version 7 below
        /// are added only at the top version.
        /// </summary>
        public static readonly uint CURRVERSION = 7;
        /// <summary>
        /// The four trailing fields share version 7. At cutVer 1 through 6 none of them appear, and
        /// at 7 all four appear.
        /// </summary>
        public static readonly uint VERSION_bVipExpAward = 7;
        public static readonly uint VERSION_bVipGoldAward = 7;
        public static readonly uint VERSION_bVipScoreAward = 7;
        public static readonly uint VERSION_bWXCUUExpAward = 7;

        public TdrError.ErrorType construct()
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }

        public TdrError.ErrorType pack(
            ref TdrWriteBuf destBuf, /* in */
            uint cutVer
        )
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

            // Example: cutVer 0 or 10 becomes 7 and the message includes the four trailing bytes.
            // cutVer 6 keeps 6, so the message ends at bQQVipExpAward.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                 return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            {
                // The nested structs in this method receive this already clamped cutVer. They
                // never see a value above 7 from this class.
                ret = stResultInfo.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                     return ret;
                }
            }

            ret = destBuf.writeUInt8(bHasFriendChallengeResult);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // The flag byte is written before this check, so the receiver can read the flag first
            // and decide whether to decode the struct.
            if (1 == bHasFriendChallengeResult)
            {        
                ret = stFriendChallengeResult.pack(ref destBuf, cutVer);
                 if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                   return ret;
                }
            }

            ret = destBuf.writeUInt32(dwFlag);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // The count byte is written before it is validated. On a count of 6 or more, the error
            // is returned with that byte already in destBuf.
            ret = destBuf.writeUInt8(bLevelUpAwardNum);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // Example: a count of 5 sends all five awards, while a count of 6 fails with
            // TDR_ERR_REFER_SURPASS_COUNT before any award is packed.
            if (5 < bLevelUpAwardNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }

            // Only the first bLevelUpAwardNum slots are sent. Slots past the count are ignored
            // regardless of their contents.
            for (int i = 0; i < bLevelUpAwardNum; ++i)
            {
                ret = astLevelUpAward[i].pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }

            ret = destBuf.writeUInt32(dwConsumedGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt32(dwCurGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt8(bUpdatedTaskNum);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // Same rule as the award count, with a limit of 4. A count of 4 is allowed and a count
            // of 5 is rejected.
            if (4 < bUpdatedTaskNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }

            for (int i = 0; i < bUpdatedTaskNum; ++i)
            {
                ret = astUpdatedTaskInfo[i].pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }

            // The two experience values are 64-bit. They must stay uint64 on both sides to keep
            // the following fields aligned.
            ret = destBuf.writeUInt64(ullPreExp);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt64(ullCurExp);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt32(dwSingleGameTaskBonusGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt8(bSingleGameTaskBonusScoreRatio);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt8(bSingleGameTaskBonusExpRatio);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt8(bNextSingleGameBonusTaskType);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt32(dwNextSingleGameBonusTaskThreshold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt32(dwNextSingleGameBonusTaskAwardGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt8(bNextSingleGameBonusTaskScoreRatio);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt8(bNextSingleGameBonusTaskExpRatio);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt32(dwFinalScore);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt32(dwFinalGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            {
                // Packed in the middle of the scalar fields, between dwFinalGold and ullBaseExp.
                // Its position must match unpack.
                ret = stUpdatedAchievement.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                     return ret;
                }
            }

            ret = destBuf.writeUInt64(ullBaseExp);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt32(dwBaseScore);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt32(dwBaseGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // This byte has no version guard. It is present at every accepted cutVer, unlike the
            // four bytes after it.
            ret = destBuf.writeUInt8(bQQVipExpAward);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // All four checks compare against 7, so together they either add four bytes or add
            // none.
            if (cutVer >= VERSION_bVipExpAward)
            {
            ret = destBuf.writeUInt8(bVipExpAward);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            }

            if (cutVer >= VERSION_bVipGoldAward)
            {
            ret = destBuf.writeUInt8(bVipGoldAward);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            }

            if (cutVer >= VERSION_bVipScoreAward)
            {
            ret = destBuf.writeUInt8(bVipScoreAward);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            }

            if (cutVer >= VERSION_bWXCUUExpAward)
            {
            ret = destBuf.writeUInt8(bWXCUUExpAward);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            }

            return ret;
        }

        public TdrError.ErrorType unpack(
            ref TdrReadBuf srcBuf,    /* in */
            uint cutVer
        )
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

            {
                ret = stResultInfo.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }

            ret = srcBuf.readUInt8 (ref bHasFriendChallengeResult);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // When the flag is not 1, nothing is read for the struct. stFriendChallengeResult then
            // keeps whatever it held before this unpack.
            if (1 == bHasFriendChallengeResult)
            {        
                ret = stFriendChallengeResult.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                     return ret;
                }
            }

            ret = srcBuf.readUInt32 (ref dwFlag);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt8 (ref bLevelUpAwardNum);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // The count is checked before any slot is touched. A received count above 5 cannot
            // index past astLevelUpAward and returns TDR_ERR_REFER_SURPASS_COUNT.
            if (5 < bLevelUpAwardNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }

            // Only slots below the received count are overwritten. Higher slots keep values from
            // earlier use of this object.
            for (int i = 0; i < bLevelUpAwardNum; ++i)
            {
                ret = astLevelUpAward[i].unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }

            ret = srcBuf.readUInt32 (ref dwConsumedGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt32 (ref dwCurGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt8 (ref bUpdatedTaskNum);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // The upper bound of 4 protects astUpdatedTaskInfo in the same way the check above
            // protects the award array.
            if (4 < bUpdatedTaskNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }

            for (int i = 0; i < bUpdatedTaskNum; ++i)
            {
                ret = astUpdatedTaskInfo[i].unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }

            ret = srcBuf.readUInt64 (ref ullPreExp);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt64 (ref ullCurExp);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt32 (ref dwSingleGameTaskBonusGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt8 (ref bSingleGameTaskBonusScoreRatio);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt8 (ref bSingleGameTaskBonusExpRatio);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt8 (ref bNextSingleGameBonusTaskType);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt32 (ref dwNextSingleGameBonusTaskThreshold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt32 (ref dwNextSingleGameBonusTaskAwardGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt8 (ref bNextSingleGameBonusTaskScoreRatio);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt8 (ref bNextSingleGameBonusTaskExpRatio);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt32 (ref dwFinalScore);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt32 (ref dwFinalGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            {
                // The nested achievement data is decoded in place into the instance created by the
                // constructor.
                ret = stUpdatedAchievement.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                     return ret;
                }
            }

            ret = srcBuf.readUInt64 (ref ullBaseExp);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt32 (ref dwBaseScore);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt32 (ref dwBaseGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt8 (ref bQQVipExpAward);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // Each optional byte is read only at version 7. Otherwise it is set to 0, so an older
            // message yields zero awards instead of stale values.
            if (cutVer >= VERSION_bVipExpAward)
            {
            ret = srcBuf.readUInt8 (ref bVipExpAward);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            }
            else
            {
            bVipExpAward = 0;
            }

            if (cutVer >= VERSION_bVipGoldAward)
            {
            ret = srcBuf.readUInt8 (ref bVipGoldAward);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            }
            else
            {
            bVipGoldAward = 0;
            }

            if (cutVer >= VERSION_bVipScoreAward)
            {
            ret = srcBuf.readUInt8 (ref bVipScoreAward);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            }
            else
            {
            bVipScoreAward = 0;
            }

            if (cutVer >= VERSION_bWXCUUExpAward)
            {
            ret = srcBuf.readUInt8 (ref bWXCUUExpAward);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            }
            else
            {
            bWXCUUExpAward = 0;
            }

            // Reaching here means every field for the agreed version was read, including the
            // optional ones when cutVer is 7.
            return ret;
        }
}
}
