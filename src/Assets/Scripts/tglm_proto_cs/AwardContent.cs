/*
 * Holds one award value as a union whose active member is chosen by an outside selector, and
 * mirrors that choice in construct, pack and unpack. Each method compares the selector with the
 * ENMAWARDCONTENTTYPE values in the same order: four cases are a single unsigned 32-bit count, and
 * the item case delegates to ItemValueInfo. An unmatched selector touches nothing, writes no bytes
 * and returns no error. The selector itself is not written here, so the caller must write it
 * before the content and read it back first.
 */
using System;

namespace Protocol
{
    // 奖励内容，由 AwardInfo.bContentType (ENMAWARDCONTENTTYPE) 选择
    public class AwardContent
    {
        /// <summary>
        /// BASEVERSION and CURRVERSION bound the cut version accepted by pack and unpack; both are
        /// 1, so every request resolves to version 1.
        /// </summary>
        public static readonly uint BASEVERSION = 1;

        public static readonly uint CURRVERSION = 1;

        /// <summary>
        /// Resets only the member the selector picks and leaves the others as they are; for the
        /// item case an existing ItemValueInfo is reused and its construct result is returned.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType construct(Int64 selector)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if (selector == (Int64)ENMAWARDCONTENTTYPE.EACT_TIRE)
            {
                this.dwTireNum = 0;
            }
            else if (selector == (Int64)ENMAWARDCONTENTTYPE.EACT_GOLD)
            {
                this.dwGoldNum = 0;
            }
            else if (selector == (Int64)ENMAWARDCONTENTTYPE.EACT_ITEM)
            {
                if (this.stItemValue == null)
                {
                    this.stItemValue = new ItemValueInfo();
                }

                iRet = this.stItemValue.construct();
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }
            else if (selector == (Int64)ENMAWARDCONTENTTYPE.EACT_EXP)
            {
                this.dwExpNum = 0;
            }
            else if (selector == (Int64)ENMAWARDCONTENTTYPE.EACT_TROPHY)
            {
                this.dwTrophyNum = 0;
            }

            // Returns TDR_NO_ERROR for unknown selectors as well as for the plain count cases.
            return iRet;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType pack(Int64 selector, ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            // A cut version of 0, or one newer than CURRVERSION, means current, so 5 becomes 1;
            // with both constants at 1, the check below cannot fail after this clamp.
            if (cutVer == 0 || AwardContent.CURRVERSION < cutVer)
            {
                cutVer = AwardContent.CURRVERSION;
            }

            if (AwardContent.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            if (selector == (Int64)ENMAWARDCONTENTTYPE.EACT_TIRE)
            {
                // A failed write returns its error at once and skips the rest.
                iRet = destBuf.writeUInt32(this.dwTireNum);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }
            else if (selector == (Int64)ENMAWARDCONTENTTYPE.EACT_GOLD)
            {
                iRet = destBuf.writeUInt32(this.dwGoldNum);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }
            else if (selector == (Int64)ENMAWARDCONTENTTYPE.EACT_ITEM)
            {
                // Packing the item case with no item object is an error rather than writing
                // defaults, unlike unpack, which creates the object.
                if (this.stItemValue == null)
                {
                    return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
                }

                iRet = this.stItemValue.pack(ref destBuf, cutVer);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }
            else if (selector == (Int64)ENMAWARDCONTENTTYPE.EACT_EXP)
            {
                iRet = destBuf.writeUInt32(this.dwExpNum);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }
            else if (selector == (Int64)ENMAWARDCONTENTTYPE.EACT_TROPHY)
            {
                iRet = destBuf.writeUInt32(this.dwTrophyNum);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }

            return iRet;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(Int64 selector, ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            // Same clamp as pack, so both sides hand the same version down to ItemValueInfo.
            if (cutVer == 0 || AwardContent.CURRVERSION < cutVer)
            {
                cutVer = AwardContent.CURRVERSION;
            }

            if (AwardContent.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            if (selector == (Int64)ENMAWARDCONTENTTYPE.EACT_TIRE)
            {
                iRet = srcBuf.readUInt32(ref this.dwTireNum);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }
            else if (selector == (Int64)ENMAWARDCONTENTTYPE.EACT_GOLD)
            {
                iRet = srcBuf.readUInt32(ref this.dwGoldNum);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }
            else if (selector == (Int64)ENMAWARDCONTENTTYPE.EACT_ITEM)
            {
                // Creates the item on demand, so an object can be unpacked without a prior
                // construct call.
                if (this.stItemValue == null)
                {
                    this.stItemValue = new ItemValueInfo();
                }

                iRet = this.stItemValue.unpack(ref srcBuf, cutVer);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }
            else if (selector == (Int64)ENMAWARDCONTENTTYPE.EACT_EXP)
            {
                iRet = srcBuf.readUInt32(ref this.dwExpNum);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }
            else if (selector == (Int64)ENMAWARDCONTENTTYPE.EACT_TROPHY)
            {
                iRet = srcBuf.readUInt32(ref this.dwTrophyNum);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }

            return iRet;
        }

        /// <summary>
        /// unpack fills these fields in place through ref, so after a read only the selected one
        /// holds received data.
        /// </summary>
        public uint dwTireNum;              // 体力
        public uint dwGoldNum;              // 金币
        public ItemValueInfo stItemValue;   // 道具，仅在选中时创建
        public uint dwExpNum;               // 经验值
        public uint dwTrophyNum;            // 奖杯
    }
}
