/*
 * Serializes one item entry as a fixed record: an unsigned 32-bit id, a one-byte type and a signed
 * 32-bit value, 4 + 1 + 4 = 9 bytes, written and read in that order. Versions clamp the same way
 * as in the other protocol types. construct only reports success and leaves the fields as they
 * are.
 */
using System;

namespace Protocol
{
    public class ItemValueInfo
    {
        public static readonly uint BASEVERSION = 1;

        public static readonly uint CURRVERSION = 1;

        public tsf4g_tdr_csharp.TdrError.ErrorType construct()
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            return iRet;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            // 0, or any version above 1, becomes 1, and with both constants at 1 the following
            // check cannot fail.
            if (cutVer == 0 || ItemValueInfo.CURRVERSION < cutVer)
            {
                cutVer = ItemValueInfo.CURRVERSION;
            }

            if (ItemValueInfo.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // The field order here must match unpack exactly; nothing marks field boundaries in
            // the stream, so swapping two writes would shift every later field.
            iRet = destBuf.writeUInt32(this.dwItemID);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = destBuf.writeUInt8(this.bItemType);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = destBuf.writeInt32(this.iItemValue);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            return iRet;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if (cutVer == 0 || ItemValueInfo.CURRVERSION < cutVer)
            {
                cutVer = ItemValueInfo.CURRVERSION;
            }

            if (ItemValueInfo.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // A failed read returns its error at once, so the later fields keep their earlier
            // values.
            iRet = srcBuf.readUInt32(ref this.dwItemID);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = srcBuf.readUInt8(ref this.bItemType);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = srcBuf.readInt32(ref this.iItemValue);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            return iRet;
        }

        /// <summary>
        /// unpack fills these through ref arguments, so they must stay fields rather than
        /// properties.
        /// </summary>
        public uint dwItemID;       // 物品ID（Thing表）
        public byte bItemType;      // ItemDBType
        public int iItemValue;      // 数量或有效时间
    }
}
