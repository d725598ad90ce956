/*
 * Serializes a request whose whole body is wID. pack writes it as a two-byte unsigned value, and
 * unpack reads two bytes back into it. Both methods handle the version first, and each returns the
 * buffer's error code as is if its single write or read fails.
 */
using tsf4g_tdr_csharp;


namespace Protocol
{
    public class CSReqMatchSharePara
    {
        /// <summary>
        /// A two-byte unsigned identifier, with values from 0 to 65535.
        /// </summary>
        public ushort wID;

        public static readonly uint BASEVERSION = 1;
        public static readonly uint CURRVERSION = 1;

        public TdrError.ErrorType construct()
        {
            TdrError.ErrorType result = TdrError.ErrorType.TDR_NO_ERROR;

            return result;
        }

        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
        {
            // Stays TDR_NO_ERROR unless the write below replaces it with a failure code.
            TdrError.ErrorType result = TdrError.ErrorType.TDR_NO_ERROR;

            //
            // 版本截断
            //
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                // Applies when cutVer is 0 or above CURRVERSION; cutVer 0 and cutVer 9 both
                // continue as 1.
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }


            // wID
            {
                result = destBuf.writeUInt16(wID);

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


            // wID
            {
                result = srcBuf.readUInt16(ref wID);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }


            return result;
        }


    };
}
