/*
 * Serializes and deserializes a request body holding one byte field, bDuumyData, through the TDR
 * write and read buffer types. Callers pass a cutVer to pack or unpack. Both methods first resolve
 * it against BASEVERSION and CURRVERSION, then write or read the field, and report problems as a
 * TdrError.ErrorType code instead of throwing.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
    /// <summary>
    /// [ClassDef(cname=CSReqFriendClearLastWeekRankPara)]
    /// </summary>
    public class CSReqFriendClearLastWeekRankPara
    {
        public CSReqFriendClearLastWeekRankPara()
        {
        }

        /// <summary>
        /// [VarDef(name=bDuumyData, type=byte, desc=,argno=-1)]
        ///  无效数据
        /// </summary>
        public byte bDuumyData;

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
            // construct sets no fields and returns TDR_NO_ERROR, so bDuumyData keeps whatever
            // value it already holds.
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

            return ret;
        }

        /// <summary>
        /// [OPTMETA(kind=pack,op=set)]
        /// </summary>
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            // A cutVer of 0, or any value above CURRVERSION, resolves to CURRVERSION; with both
            // versions at 1, inputs 0, 1 and 7 all become 1.
            if (cutVer == 0 || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }
            // After the step above cutVer is 1, so this return is reached only if BASEVERSION is
            // raised above the resolved value.
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = destBuf.writeUInt8(bDuumyData);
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

            // Must mirror pack: the byte written by writeUInt8 is read back with readUInt8, and
            // any error from the buffer is returned unchanged.
            ret = srcBuf.readUInt8(ref  bDuumyData);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            return ret;
        }

    }
}
