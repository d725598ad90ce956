/*
 * Serializes and deserializes a response made of a nested PromptInfo followed by three uints:
 * dwFriendUID, dwAddGold and dwCurGold. pack writes them in that order to a TdrWriteBuf, and
 * unpack reads them in the same order from a TdrReadBuf. Both first resolve cutVer against
 * BASEVERSION and CURRVERSION. The resolved version is also passed into PromptInfo, so the nested
 * part is handled at the same version. Each step returns at the first TDR error code that is not
 * success.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
    /// <summary>
    /// [ClassDef(cname=CSResFriendGetFundPara)]
    /// </summary>
    public class CSResFriendGetFundPara
    {
        public CSResFriendGetFundPara()
        {
            // stResultInfo must be non-null before pack or unpack runs, since both call methods on
            // it without a check.
            stResultInfo = new PromptInfo();
        }

        /// <summary>
        /// [VarDef(name=stResultInfo, type=PromptInfo, desc=,argno=-1)]
        ///  提示信息
        /// </summary>
        public PromptInfo stResultInfo;

        /// <summary>
        /// [VarDef(name=dwFriendUID, type=uint, desc=,argno=-1)]
        ///  领取师徒基金的学徒UID
        /// </summary>
        public uint dwFriendUID;

        /// <summary>
        /// [VarDef(name=dwAddGold, type=uint, desc=,argno=-1)]
        ///  师父获得的师徒基金金币
        /// </summary>
        public uint dwAddGold;

        /// <summary>
        /// [VarDef(name=dwCurGold, type=uint, desc=,argno=-1)]
        ///  师父当前的金币
        /// </summary>
        public uint dwCurGold;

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
            // Leaves all four fields as they are and reports success.
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

            return ret;
        }

        /// <summary>
        /// [OPTMETA(kind=pack,op=set)]
        /// </summary>
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            // A cutVer of 0 selects CURRVERSION and anything larger is capped to it, so a caller
            // passing 2 still packs as version 1.
            if (cutVer == 0 || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // The nested PromptInfo goes first and the three uints follow it, so unpack must read
            // PromptInfo before dwFriendUID to stay aligned.
            ret = stResultInfo.pack(ref destBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt32(dwFriendUID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // If this write fails, PromptInfo and dwFriendUID are already in destBuf, and
            // dwCurGold is not written.
            ret = destBuf.writeUInt32(dwAddGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt32(dwCurGold);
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

            ret = srcBuf.readUInt32(ref  dwFriendUID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // On a failure here, stResultInfo and dwFriendUID already hold newly read values while
            // dwCurGold keeps its old one.
            ret = srcBuf.readUInt32(ref  dwAddGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = srcBuf.readUInt32(ref  dwCurGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }

    }
}
