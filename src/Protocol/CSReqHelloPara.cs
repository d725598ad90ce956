/*
 * Encodes and decodes a request of two uint fields, dwClientTime then dwLastRTT, via the TDR write
 * and read buffers. pack and unpack share the same version handling: a cutVer of 0 or above
 * CURRVERSION becomes CURRVERSION, and a result below BASEVERSION yields TDR_ERR_CUTVER_TOO_SMALL.
 * The fields are then processed in a fixed order, stopping at the first error code.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
    /// <summary>
    /// [ClassDef(cname=CSReqHelloPara)]
    /// </summary>
    public class CSReqHelloPara
    {
        public CSReqHelloPara()
        {
        }

        /// <summary>
        /// [VarDef(name=dwClientTime, type=uint, desc=,argno=-1)]
        /// 客户端本地时戳
        /// </summary>
        public uint dwClientTime;

        /// <summary>
        /// [VarDef(name=dwLastRTT, type=uint, desc=,argno=-1)]
        /// 客户端计算出来的上次网络通讯来回的时间，单位为毫秒
        /// </summary>
        public uint dwLastRTT;

        /// <summary>
        /// [CLSMETA(id=1,version=1)]
        /// </summary>
        public static readonly uint BASEVERSION = 1;

        /// <summary>
        /// [CLSMETA(id=1,version=1)]
        /// </summary>
        public static readonly uint CURRVERSION = 1;

        /// <summary>
        /// [OPTMETA(kind=construct,op=set)]
        /// </summary>
        public TdrError.ErrorType construct()
        {
            // No defaults are applied, so both fields keep their current values.
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

            return ret;
        }

        /// <summary>
        /// [OPTMETA(kind=pack,op=set)]
        /// </summary>
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if (cutVer == 0 || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }
            // With both version constants at 1, cutVer is 1 by this point, so this error is
            // returned only if the constants change.
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // dwClientTime goes first and dwLastRTT second; unpack reads in this same order, so
            // the two methods must be changed together.
            ret = destBuf.writeUInt32(dwClientTime);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // If this write fails, dwClientTime is already in destBuf when the error is returned.
            ret = destBuf.writeUInt32(dwLastRTT);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }

        /// <summary>
        /// [OPTMETA(kind=unpack,op=get)]
        /// </summary>
        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

            if (cutVer == 0 || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = srcBuf.readUInt32(ref  dwClientTime);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // A failure here returns after dwClientTime has already been overwritten from srcBuf,
            // leaving the object half updated.
            ret = srcBuf.readUInt32(ref  dwLastRTT);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }

    }
}
