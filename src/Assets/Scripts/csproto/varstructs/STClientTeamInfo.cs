/*
 * Converts one team record to and from a TDR buffer. The record is a 16-bit ID, three
 * length-prefixed zero-terminated strings, and then two 32-bit values. pack and unpack visit the
 * fields in the same order and stop at the first error code. Each string's four-byte length counts
 * content plus terminator; pack reserves that slot first and fills it in afterwards. unpack checks
 * the length against the remaining input, the field's capacity and the terminator's position.
 * STClientMatchInfo calls these methods once per listed team, passing its clamped version.
 */
using tsf4g_tdr_csharp;

namespace Protocol {
  public class STClientTeamInfo {
    /// <summary>
    /// Allocates the fixed-capacity buffers of 64, 512 and 256 bytes, which unpack fills and which
    /// bound string lengths in both directions.
    /// </summary>
    public STClientTeamInfo() {
       szName = new byte[64];
       szPotraitURL = new byte[512];
       szSlogan = new byte[256];
    }

    public ushort wID;
    public byte[] szName;
    public byte[] szPotraitURL;
    public byte[] szSlogan;
    public uint dwScore;
    public uint dwHotValue;
    /// <summary>
    /// With CURRVERSION, this defines the versions that pack and unpack accept.
    /// </summary>
    public static readonly uint BASEVERSION = 1;
    public static readonly uint CURRVERSION = 1;
    /// <summary>
    /// Does nothing and always reports success.
    /// </summary>
    public TdrError.ErrorType construct() {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      return ret;
    }

    /// <summary>
    /// Writes the record in wire order. Each string block follows the reserve, write, terminate and
    /// back-fill sequence, and the method returns on the first failing write.
    /// </summary>
    public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer) {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      // A cutVer of 0, or one above CURRVERSION, is clamped down to CURRVERSION.
      if (0 == cutVer || STClientTeamInfo.CURRVERSION < cutVer) {
        cutVer = STClientTeamInfo.CURRVERSION;
      }
  
      if (STClientTeamInfo.BASEVERSION > cutVer) {
        return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
      }
  
      ret = destBuf.writeUInt16(wID);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      // Saved so the length can be written into this slot once the string's size is known.
      int pos_szName_len = destBuf.getUsedSize();
  
      ret = destBuf.reserve(4);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
  
      int used_pos_szName = destBuf.getUsedSize();
      int tmpLen_szName = TdrTypeUtil.cstrlen(szName);
      // At most 63 content bytes fit, because 64 would leave no room for the terminator.
      if (tmpLen_szName >= 64) {
        return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
      } else {
        ret = destBuf.writeCString(szName, tmpLen_szName);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        ret = destBuf.writeUInt8((byte)0);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        // Content plus terminator: for a 5-byte name the prefix becomes 6.
        uint tmpLen_uint32 = (uint)(destBuf.getUsedSize() - used_pos_szName);
        ret = destBuf.writeUInt32(tmpLen_uint32, pos_szName_len);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
      }
  
      int pos_szPotraitURL_len = destBuf.getUsedSize();
  
      ret = destBuf.reserve(4);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
  
      int used_pos_szPotraitURL = destBuf.getUsedSize();
      int tmpLen_szPotraitURL = TdrTypeUtil.cstrlen(szPotraitURL);
      // Capacity 512, so at most 511 content bytes fit.
      if (tmpLen_szPotraitURL >= 512) {
        return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
      } else {
        ret = destBuf.writeCString(szPotraitURL, tmpLen_szPotraitURL);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        ret = destBuf.writeUInt8((byte)0);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint tmpLen_uint32 = (uint)(destBuf.getUsedSize() - used_pos_szPotraitURL);
        ret = destBuf.writeUInt32(tmpLen_uint32, pos_szPotraitURL_len);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
      }
  
      int pos_szSlogan_len = destBuf.getUsedSize();
  
      ret = destBuf.reserve(4);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
  
      int used_pos_szSlogan = destBuf.getUsedSize();
      int tmpLen_szSlogan = TdrTypeUtil.cstrlen(szSlogan);
      // Capacity 256, so at most 255 content bytes fit.
      if (tmpLen_szSlogan >= 256) {
        return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
      } else {
        ret = destBuf.writeCString(szSlogan, tmpLen_szSlogan);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        ret = destBuf.writeUInt8((byte)0);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint tmpLen_uint32 = (uint)(destBuf.getUsedSize() - used_pos_szSlogan);
        ret = destBuf.writeUInt32(tmpLen_uint32, pos_szSlogan_len);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
      }
  
      // Two 32-bit values close the record, without prefixes.
      ret = destBuf.writeUInt32(dwScore);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      ret = destBuf.writeUInt32(dwHotValue);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      return ret;
    }

    /// <summary>
    /// Reads the fields in pack's order into this object. On error, values already read stay
    /// assigned.
    /// </summary>
    public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer) {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      if (0 == cutVer || STClientTeamInfo.CURRVERSION < cutVer) {
        cutVer = STClientTeamInfo.CURRVERSION;
      }
  
      if (STClientTeamInfo.BASEVERSION > cutVer) {
        return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
      }
  
      ret = srcBuf.readUInt16(ref this.wID);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      {
        uint tmpLen_szName = 0;
        ret = srcBuf.readUInt32(ref tmpLen_szName);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint iTmpLen_szName = tmpLen_szName;
        // The declared length must fit the remaining input and the field's capacity, and be at
        // least 1 to cover the terminator.
        if ((int)tmpLen_szName > srcBuf.getLeftSize()) {
          return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
        }
        if ((int)iTmpLen_szName > this.szName.GetLength(0)) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
        } else if (1 > iTmpLen_szName) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
        } else {
          ret = srcBuf.readCString(ref this.szName, (int)iTmpLen_szName);
          if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;
          // Rejects a string whose last declared byte is not zero.
          if (0 != this.szName[iTmpLen_szName-1]) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
          // Also rejects a zero earlier than that, since cstrlen + 1 has to equal the declared
          // length.
          int strLenTmp_szName = TdrTypeUtil.cstrlen(this.szName) + 1;
          if (iTmpLen_szName != strLenTmp_szName) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
        }
      }
      {
        // Same checks against capacity 512.
        uint tmpLen_szPotraitURL = 0;
        ret = srcBuf.readUInt32(ref tmpLen_szPotraitURL);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint iTmpLen_szPotraitURL = tmpLen_szPotraitURL;
        if ((int)tmpLen_szPotraitURL > srcBuf.getLeftSize()) {
          return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
        }
        if ((int)iTmpLen_szPotraitURL > this.szPotraitURL.GetLength(0)) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
        } else if (1 > iTmpLen_szPotraitURL) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
        } else {
          ret = srcBuf.readCString(ref this.szPotraitURL, (int)iTmpLen_szPotraitURL);
          if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;
          if (0 != this.szPotraitURL[iTmpLen_szPotraitURL-1]) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
          int strLenTmp_szPotraitURL = TdrTypeUtil.cstrlen(this.szPotraitURL) + 1;
          if (iTmpLen_szPotraitURL != strLenTmp_szPotraitURL) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
        }
      }
      {
        // Same checks against capacity 256.
        uint tmpLen_szSlogan = 0;
        ret = srcBuf.readUInt32(ref tmpLen_szSlogan);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint iTmpLen_szSlogan = tmpLen_szSlogan;
        if ((int)tmpLen_szSlogan > srcBuf.getLeftSize()) {
          return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
        }
        if ((int)iTmpLen_szSlogan > this.szSlogan.GetLength(0)) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
        } else if (1 > iTmpLen_szSlogan) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
        } else {
          ret = srcBuf.readCString(ref this.szSlogan, (int)iTmpLen_szSlogan);
          if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;
          if (0 != this.szSlogan[iTmpLen_szSlogan-1]) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
          int strLenTmp_szSlogan = TdrTypeUtil.cstrlen(this.szSlogan) + 1;
          if (iTmpLen_szSlogan != strLenTmp_szSlogan) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
        }
      }
      // The two fixed-width values are read last, matching pack.
      ret = srcBuf.readUInt32(ref this.dwScore);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      ret = srcBuf.readUInt32(ref this.dwHotValue);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      return ret;
    }
  
  }

}
