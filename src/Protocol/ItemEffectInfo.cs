/* 道具效果数据 */
using System;

// MetaLib Version:3.0.0.0; ProtoCompiler Version:3.0.0.0;
namespace Protocol
{
/// <summary>
/// Six fixed-width fields, 22 bytes in all (4 + 2 + 4 + 4 + 4 + 4), with no arrays and no
/// version-gated fields.
/// </summary>
public class ItemEffectInfo
{
    public static readonly uint BASEVERSION = 1;
    /// <summary>
    /// Base and current version are both 1, so every cutVer, including 0, is clamped to 1.
    /// </summary>
    public static readonly uint CURRVERSION = 1;

    public uint dwItemID;
    public ushort wTriggerCount;
  //触发次数
    public uint dwMaxTime;
  //单次触发最长时间
    public uint dwTotalTime;
  //触发总时间
    public uint dwAccStatValue;
  //效果累计效果值
    public uint dwMaxStatValueOneTime;
  //单次最高效果

        

        public ItemEffectInfo()
        {
        }

        /// <summary>
        /// Returns TDR_NO_ERROR and leaves all fields as they are.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType construct()
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            return terr;
        }

        /// <summary>
        /// Writes the six fields in declaration order and returns the first write error; bytes
        /// written before the failure stay in destBuf.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            if (cutVer == 0 || ItemEffectInfo.CURRVERSION < cutVer)
                cutVer = ItemEffectInfo.CURRVERSION;
            if (ItemEffectInfo.BASEVERSION > cutVer)
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            terr = destBuf.writeUInt32(this.dwItemID);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            // wTriggerCount is the only 2-byte field and sits between 4-byte fields, so moving it
            // shifts the offsets of every field after it.
            terr = destBuf.writeUInt16(this.wTriggerCount);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt32(this.dwMaxTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt32(this.dwTotalTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt32(this.dwAccStatValue);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt32(this.dwMaxStatValueOneTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            return terr;
        }

        /// <summary>
        /// Reads the fields back in the order pack writes them. A failed read returns at once,
        /// leaving the fields after it with their previous values.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            if (cutVer == 0 || ItemEffectInfo.CURRVERSION < cutVer)
                cutVer = ItemEffectInfo.CURRVERSION;
            if (ItemEffectInfo.BASEVERSION > cutVer)
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            terr = srcBuf.readUInt32(ref this.dwItemID);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt16(ref this.wTriggerCount);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt32(ref this.dwMaxTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt32(ref this.dwTotalTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt32(ref this.dwAccStatValue);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            // Last field. After a successful unpack, exactly 22 bytes have been read for this
            // record.
            terr = srcBuf.readUInt32(ref this.dwMaxStatValueOneTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            return terr;
        }
}
}
