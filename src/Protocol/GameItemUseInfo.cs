/* 游戏道具使用统计 */
using System;

// MetaLib Version:3.0.0.0; ProtoCompiler Version:3.0.0.0;
namespace Protocol
{
/// <summary>
/// Four fixed-width fields, 12 bytes in all (4 + 2 + 2 + 4). There are no counted arrays and no
/// version-gated fields, so every accepted cutVer gives the same layout.
/// </summary>
public class GameItemUseInfo
{
    public static readonly uint BASEVERSION = 1;
    /// <summary>
    /// Base and current version are both 1, so pack and unpack clamp any cutVer, including 0, to 1
    /// before use.
    /// </summary>
    public static readonly uint CURRVERSION = 1;

    public uint dwItemID;
    public ushort wUsedNum;
    public ushort wEffectCount;
  //触发效果次数
    public uint dwMaxEffectTime;
  //最长效果时间

        

        public GameItemUseInfo()
        {
        }

        /// <summary>
        /// Returns TDR_NO_ERROR and changes nothing.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType construct()
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            return terr;
        }

        /// <summary>
        /// Returns the first write error and leaves any earlier bytes in destBuf. The field order
        /// here must match unpack exactly.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            if (cutVer == 0 || GameItemUseInfo.CURRVERSION < cutVer)
                cutVer = GameItemUseInfo.CURRVERSION;
            if (GameItemUseInfo.BASEVERSION > cutVer)
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            terr = destBuf.writeUInt32(this.dwItemID);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt16(this.wUsedNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt16(this.wEffectCount);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = destBuf.writeUInt32(this.dwMaxEffectTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            return terr;
        }

        /// <summary>
        /// Reads in the same order pack writes. On failure, fields read so far hold new values and
        /// the rest keep their old ones.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            if (cutVer == 0 || GameItemUseInfo.CURRVERSION < cutVer)
                cutVer = GameItemUseInfo.CURRVERSION;
            if (GameItemUseInfo.BASEVERSION > cutVer)
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            terr = srcBuf.readUInt32(ref this.dwItemID);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt16(ref this.wUsedNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt16(ref this.wEffectCount);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            terr = srcBuf.readUInt32(ref this.dwMaxEffectTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                return terr;
            return terr;
        }
}
}
