/*
 * Encodes and decodes a response made of a nested PromptInfo, a uint dwClientTime and a ushort
 * wNextHelloInterval, in that order. pack writes them to a TdrWriteBuf and unpack reads them back
 * from a TdrReadBuf with matching widths, after both have resolved cutVer against BASEVERSION and
 * CURRVERSION. The resolved version also goes to PromptInfo, and the error code of the first
 * failing step is returned.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
    /// <summary>
    /// [ClassDef(cname=CSResHelloPara)]
    /// </summary>
    public class CSResHelloPara
    {
        public CSResHelloPara()
        {
            // Without this allocation, the first pack or unpack would throw a
            // NullReferenceException on stResultInfo.
            stResultInfo = new PromptInfo();
        }

        /// <summary>
        /// [VarDef(name=stResultInfo, type=PromptInfo, desc=,argno=-1)]
        ///  提示信息
        /// </summary>
        public PromptInfo stResultInfo;

        /// <summary>
        /// [VarDef(name=dwClientTime, type=uint, desc=,argno=-1)]
        /// 客户端本地时戳
        /// </summary>
        public uint dwClientTime;

        /// <summary>
        /// [VarDef(name=wNextHelloInterval, type=ushort, desc=,argno=-1)]
        /// 下次发包时间间隔，单位为秒
        /// </summary>
        public ushort wNextHelloInterval;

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
            // Returns success and leaves all three fields unchanged.
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

            return ret;
        }

        /// <summary>
        /// [OPTMETA(kind=pack,op=set)]
        /// </summary>
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            // Example: a request for version 0 or 2 is served as version 1, the only version both
            // constants allow.
            if (cutVer == 0 || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = stResultInfo.pack(ref destBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // dwClientTime is written as a uint, and wNextHelloInterval follows as a ushort via
            // writeUInt16. unpack uses readUInt32 and readUInt16 in the same order, so a width
            // mismatch would misread the interval.
            ret = destBuf.writeUInt32(dwClientTime);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt16(wNextHelloInterval);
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

            ret = stResultInfo.unpack(ref srcBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt32(ref  dwClientTime);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // If this read fails, stResultInfo and dwClientTime already hold decoded values, and
            // the method returns the buffer's error code.
            ret = srcBuf.readUInt16(ref  wNextHelloInterval);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }

    }
}
