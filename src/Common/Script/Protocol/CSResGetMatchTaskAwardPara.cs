/*
 * Serializes a task-award reply: a nested PromptInfo, the task id, an award count and up to five
 * AwardInfo entries. pack writes stResultInfo, dwTaskID and bAwardNum, then only the first
 * bAwardNum array entries. unpack reads the same sequence and uses the count it has just read to
 * decide how many entries follow. In both directions the count is bounded by the fixed array
 * length of five, and each step returns the first failing code.
 */
using tsf4g_tdr_csharp;


namespace Protocol
{
    public class CSResGetMatchTaskAwardPara
    {
        public PromptInfo stResultInfo;
        public uint dwTaskID;
        /// <summary>
        /// The number of astAwardInfo entries that are actually on the wire; it must be 0 to 5.
        /// </summary>
        public byte bAwardNum;
        public AwardInfo[] astAwardInfo;

        /// <summary>
        /// Builds the nested object and all five array slots, so pack and unpack can call into any
        /// index below the count with no null check.
        /// </summary>
        public CSResGetMatchTaskAwardPara() {
            stResultInfo = new PromptInfo();
            astAwardInfo = new AwardInfo[5];
            for (int i = 0;i<5;i++) {
                astAwardInfo[i]=new AwardInfo();
            }
        }

        public static readonly uint BASEVERSION = 1;
        public static readonly uint CURRVERSION = 1;

        public TdrError.ErrorType construct()
        {
            TdrError.ErrorType result = TdrError.ErrorType.TDR_NO_ERROR;

            return result;
        }

        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
        {
            TdrError.ErrorType result = TdrError.ErrorType.TDR_NO_ERROR;

            //
            // 版本截断
            //
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }


            // stResultInfo
            {
                result = stResultInfo.pack(ref destBuf, cutVer);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // dwTaskID
            {
                result = destBuf.writeUInt32(dwTaskID);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // bAwardNum
            {
                result = destBuf.writeUInt8(bAwardNum);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // astAwardInfo
            {
                // This check runs after the count byte has already gone to destBuf, so a count of
                // 6 returns TDR_ERR_REFER_SURPASS_COUNT once that byte is written and before any
                // entry is.
                if (5 < (int)bAwardNum)
                {
                    return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
                }

                // With bAwardNum at 3, entries 0, 1 and 2 are packed, and slots 3 and 4 are
                // skipped whatever they hold.
                for (int i = 0; i < (int)bAwardNum; ++i)
                {
                    result = astAwardInfo[i].pack(ref destBuf, cutVer);

                    if (TdrError.ErrorType.TDR_NO_ERROR != result)
                    {
                        return result;
                    }
                }
            }


            return result;
        }

        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
        {
            TdrError.ErrorType result = TdrError.ErrorType.TDR_NO_ERROR;

            //
            // 版本截断
            //
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }


            // stResultInfo
            {
                result = stResultInfo.unpack(ref srcBuf, cutVer);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // dwTaskID
            {
                result = srcBuf.readUInt32(ref dwTaskID);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // bAwardNum
            {
                result = srcBuf.readUInt8(ref bAwardNum);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // astAwardInfo
            {
                // Guards the array index: an incoming count of 6 or more would otherwise reach
                // past the five slots.
                if (5 < (int)bAwardNum)
                {
                    return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
                }

                // Entries at or beyond the count keep whatever they held before, so a reused
                // object may still carry old awards in slots that were not read.
                for (int i = 0; i < (int)bAwardNum; ++i)
                {
                    result = astAwardInfo[i].unpack(ref srcBuf, cutVer);

                    if (TdrError.ErrorType.TDR_NO_ERROR != result)
                    {
                        return result;
                    }
                }
            }


            return result;
        }


    };
}
