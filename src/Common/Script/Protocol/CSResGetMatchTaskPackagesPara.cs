/*
 * Serializes a reply that lists match tasks: a nested PromptInfo, a one-byte task count and up to
 * nine MatchTaskInfoForClient entries. The count is written or read before the entries, and only
 * indexes below it are processed, so the size on the wire depends on bTaskNum. pack and unpack
 * share the same field order, the same bound check and the same early return on the first failing
 * code.
 */
using tsf4g_tdr_csharp;


namespace Protocol
{
    public class CSResGetMatchTaskPackagesPara
    {
        public PromptInfo stResultInfo;
        /// <summary>
        /// Tells both methods how many astClientMatchTask entries are on the wire; the valid range
        /// is 0 to 9, even though a byte can hold up to 255.
        /// </summary>
        public byte bTaskNum;
        public MatchTaskInfoForClient[] astClientMatchTask;

        /// <summary>
        /// Creates all nine entries, so each index below a valid count already refers to an object.
        /// </summary>
        public CSResGetMatchTaskPackagesPara() {
            stResultInfo = new PromptInfo();
            astClientMatchTask = new MatchTaskInfoForClient[9];
            for (int i = 0;i<9;i++) {
                astClientMatchTask[i]=new MatchTaskInfoForClient();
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

            // bTaskNum
            {
                result = destBuf.writeUInt8(bTaskNum);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // astClientMatchTask
            {
                // A count of 10 returns TDR_ERR_REFER_SURPASS_COUNT after stResultInfo and the
                // count byte have already been written.
                if (9 < (int)bTaskNum)
                {
                    return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
                }

                // Each entry gets the clamped cutVer. With bTaskNum at 0 the loop is skipped, and
                // the body ends right after the count byte.
                for (int i = 0; i < (int)bTaskNum; ++i)
                {
                    result = astClientMatchTask[i].pack(ref destBuf, cutVer);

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

            // bTaskNum
            {
                result = srcBuf.readUInt8(ref bTaskNum);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // astClientMatchTask
            {
                // Rejects counts above nine before the loop, which would otherwise index past the
                // array.
                if (9 < (int)bTaskNum)
                {
                    return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
                }

                for (int i = 0; i < (int)bTaskNum; ++i)
                {
                    // Only indexes 0 to bTaskNum minus 1 are refreshed; later slots keep their
                    // previous contents.
                    result = astClientMatchTask[i].unpack(ref srcBuf, cutVer);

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
