/*
 * Encodes and decodes a request holding two 32-bit counters and a 16-bit sequence number through
 * the TDR buffers. pack and unpack clamp the cut version to BASEVERSION..CURRVERSION, then visit
 * the fields in one shared order. wSequence is included only at version 13 or later. The first
 * buffer error stops the method and is returned.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
public class CSReqUseEmergencyGasPara
{
        public uint dwCurMilage;
        public uint dwCurScore;
        /// <summary>
        /// Optional trailing field, governed by VERSION_wSequence.
        /// </summary>
        public ushort wSequence;

        public CSReqUseEmergencyGasPara ()
        {
        }

        public static readonly uint BASEVERSION = 1;
        public static readonly uint CURRVERSION = 13;
        public static readonly uint VERSION_wSequence = 13;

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

            // Example: cutVer 0 or 99 becomes 13, so all three fields are written. cutVer 4 stays
            // 4, and only the two uint32 values go out.
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                 return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // dwCurMilage must stay ahead of dwCurScore here and in unpack, or the receiver would
            // read the values into the wrong fields.
            ret = destBuf.writeUInt32(dwCurMilage);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt32(dwCurScore);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            if (cutVer >= VERSION_wSequence)
            {
            ret = destBuf.writeUInt16(wSequence);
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

            ret = srcBuf.readUInt32 (ref dwCurMilage);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt32 (ref dwCurScore);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            if (cutVer >= VERSION_wSequence)
            {
            // Only read when the agreed version includes it. Reading it under an older version
            // would consume bytes belonging to whatever follows in the buffer.
            ret = srcBuf.readUInt16 (ref wSequence);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            }
            else
            {
            // Zeroed for older layouts so no stale sequence from a previous decode survives.
            wSequence = 0;
            }

            return ret;
        }
}
}
