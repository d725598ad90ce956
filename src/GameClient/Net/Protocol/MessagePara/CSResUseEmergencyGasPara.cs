/*
 * Encodes and decodes a response made of a nested PromptInfo followed by one 32-bit value, through
 * the TDR buffers. pack and unpack clamp the cut version to the single layout version 1, handle
 * the nested struct first, then the value. Each returns the first error met.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
public class CSResUseEmergencyGasPara
{
        public PromptInfo stResultInfo;
        /// <summary>
        /// Always follows stResultInfo on the wire. It is read or written only after the nested
        /// struct succeeds.
        /// </summary>
        public uint dwCurGas;

        public CSResUseEmergencyGasPara ()
        {
            // Created here so pack and unpack can call stResultInfo without a null check, and
            // unpack decodes into this same instance.
            stResultInfo = new PromptInfo();
        }

        public static readonly uint BASEVERSION = 1;
        public static readonly uint CURRVERSION = 1;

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

            // BASEVERSION and CURRVERSION are both 1, so every accepted cutVer becomes 1, and
            // PromptInfo is handed 1 as well.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                 return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            {
                ret = stResultInfo.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                     return ret;
                }
            }

            ret = destBuf.writeUInt32(dwCurGas);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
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
                // A failure here returns at once and leaves dwCurGas unchanged from before the
                // call.
                ret = stResultInfo.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                     return ret;
                }
            }

            ret = srcBuf.readUInt32 (ref dwCurGas);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }
}
}
