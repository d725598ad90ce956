/*
 * Converts a fixed-size record of five integers to and from a TDR buffer in declaration order. The
 * fields are a 32-bit ID, a 16-bit team ID and three 32-bit values. There are no strings or nested
 * records, so pack and unpack only clamp the version and then write or read each value, returning
 * the first error.
 */
using tsf4g_tdr_csharp;

namespace Protocol {
  public class STMatchClientTeamRankItem {
    public STMatchClientTeamRankItem() {
    }

    public uint dwMatchID;
    public ushort wTeamID;
    public uint dwPlayerCount;
    public uint dwMaxScore;
    public uint dwHotValue;
    /// <summary>
    /// BASEVERSION and CURRVERSION bound cutVer in the same way as the other records.
    /// </summary>
    public static readonly uint BASEVERSION = 1;
    public static readonly uint CURRVERSION = 1;
    public TdrError.ErrorType construct() {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      return ret;
    }

    public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer) {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      // A cutVer of 0, or one above CURRVERSION, becomes CURRVERSION.
      if (0 == cutVer || STMatchClientTeamRankItem.CURRVERSION < cutVer) {
        cutVer = STMatchClientTeamRankItem.CURRVERSION;
      }
  
      if (STMatchClientTeamRankItem.BASEVERSION > cutVer) {
        return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
      }
  
      ret = destBuf.writeUInt32(dwMatchID);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      // A 16-bit value sits between 32-bit ones, so unpack has to read with the same widths in the
      // same order.
      ret = destBuf.writeUInt16(wTeamID);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      ret = destBuf.writeUInt32(dwPlayerCount);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      ret = destBuf.writeUInt32(dwMaxScore);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      ret = destBuf.writeUInt32(dwHotValue);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      return ret;
    }

    public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer) {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      if (0 == cutVer || STMatchClientTeamRankItem.CURRVERSION < cutVer) {
        cutVer = STMatchClientTeamRankItem.CURRVERSION;
      }
  
      if (STMatchClientTeamRankItem.BASEVERSION > cutVer) {
        return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
      }
  
      // Reads in pack's order; on error, values already read stay assigned.
      ret = srcBuf.readUInt32(ref this.dwMatchID);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      ret = srcBuf.readUInt16(ref this.wTeamID);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      ret = srcBuf.readUInt32(ref this.dwPlayerCount);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      ret = srcBuf.readUInt32(ref this.dwMaxScore);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      ret = srcBuf.readUInt32(ref this.dwHotValue);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      return ret;
    }
  
  }

}
