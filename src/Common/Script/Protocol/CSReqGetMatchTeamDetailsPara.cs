/*
 * Serializes a request for one team within a match. pack emits dwMatchID as four bytes and then
 * wTeamID as two, six bytes in all, and unpack reads them in that order into the same fields. Both
 * methods clamp the version and stop at the first error. If the read of dwMatchID fails, unpack
 * returns before it reads wTeamID.
 */
using tsf4g_tdr_csharp;


namespace Protocol
{
    public class CSReqGetMatchTeamDetailsPara
    {
        public uint dwMatchID;
        /// <summary>
        /// Takes two bytes on the wire, while dwMatchID before it takes four; changing either type
        /// changes the layout that both methods use.
        /// </summary>
        public ushort wTeamID;

        public static readonly uint BASEVERSION = 1;
        public static readonly uint CURRVERSION = 1;

        /// <summary>
        /// Does nothing but return TDR_NO_ERROR.
        /// </summary>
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
                // Lowers 0, or any cutVer above CURRVERSION, to CURRVERSION; for example, 5
                // becomes 1.
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }


            // dwMatchID
            {
                result = destBuf.writeUInt32(dwMatchID);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // wTeamID
            {
                result = destBuf.writeUInt16(wTeamID);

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


            // dwMatchID
            {
                result = srcBuf.readUInt32(ref dwMatchID);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // wTeamID
            {
                result = srcBuf.readUInt16(ref wTeamID);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }


            return result;
        }


    };
}
