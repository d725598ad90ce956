/*
 * Serializes a share reply made of a nested PromptInfo, a two-byte wID and a four-byte
 * dwTrophyNum. pack calls stResultInfo.pack with the clamped cutVer and then writes the two
 * scalars. unpack reads the same three parts in the same order into the same object. A failure in
 * any part returns its code at once, so the later fields are neither written nor read.
 */
using tsf4g_tdr_csharp;


namespace Protocol
{
    public class CSResMatchSharePara
    {
        public PromptInfo stResultInfo;
        public ushort wID;
        /// <summary>
        /// An unsigned 32-bit value, from 0 to 4294967295.
        /// </summary>
        public uint dwTrophyNum;

        /// <summary>
        /// Creates stResultInfo because pack and unpack both call it directly; the scalar fields
        /// start at zero by C# defaults.
        /// </summary>
        public CSResMatchSharePara() {
            stResultInfo = new PromptInfo();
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
                // A cutVer of 0, or any value above CURRVERSION, goes on as CURRVERSION; for
                // example, 2 becomes 1.
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }


            // stResultInfo
            {
                // Must come before wID, because unpack expects the nested result first; swapping
                // it on either side shifts every later field.
                result = stResultInfo.pack(ref destBuf, cutVer);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // wID
            {
                result = destBuf.writeUInt16(wID);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // dwTrophyNum
            {
                result = destBuf.writeUInt32(dwTrophyNum);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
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

            // wID
            {
                result = srcBuf.readUInt16(ref wID);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // dwTrophyNum
            {
                // The last four bytes of the body, read only after stResultInfo and wID have
                // succeeded.
                result = srcBuf.readUInt32(ref dwTrophyNum);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }


            return result;
        }


    };
}
