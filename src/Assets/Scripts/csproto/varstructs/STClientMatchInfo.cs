/*
 * Converts a match record to and from a TDR byte buffer in one fixed field order. The order is an
 * ID, two length-prefixed zero-terminated strings, four 32-bit values, five more length-prefixed
 * strings, and then a one-byte team count followed by that many nested team records. pack and
 * unpack walk the fields in the same order, so a change to one has to be mirrored in the other.
 * Each string goes on the wire as a four-byte length that counts its bytes plus a trailing zero,
 * followed by those bytes. Both methods stop at the first failing step and return its error code,
 * and they pass the clamped version down to STClientTeamInfo for every listed team.
 */
using tsf4g_tdr_csharp;

namespace Protocol {
  public class STClientMatchInfo {
    /// <summary>
    /// Allocates every string buffer at its fixed capacity and fills all sixteen team slots up
    /// front. unpack reads into these existing arrays, uses their lengths as the upper bound for
    /// incoming strings, and calls unpack on team slots without creating them.
    /// </summary>
    public STClientMatchInfo() {
       szName = new byte[64];
       szCountry = new byte[8];
       szMenuStarSelectDesc = new byte[512];
       szMenuStarSelectTime = new byte[64];
       szStarNoteContent = new byte[1024];
       szMenuStarEndDesc = new byte[512];
       szMenuStarHttpDesc = new byte[256];
       // Sixteen slots match the team count limit that pack and unpack check against bTeamNum.
       astTeamInfo = new STClientTeamInfo[16];
       for (int i = 0; i < 16; ++i) {
         astTeamInfo[i] = new STClientTeamInfo();
       }
    }

    public uint dwID;
    /// <summary>
    /// Zero-terminated bytes with capacity 64, so pack accepts at most 63 content bytes plus the
    /// terminator.
    /// </summary>
    public byte[] szName;
    /// <summary>
    /// Capacity 8, so pack accepts up to 7 content bytes plus the terminator.
    /// </summary>
    public byte[] szCountry;
    public uint dwBeginTime;
    public uint dwEndTime;
    public uint dwPostDuration;
    public uint dwSvrTime;
    /// <summary>
    /// These five strings use the same length-prefixed format, and their capacities of 512, 64,
    /// 1024, 512 and 256 bytes set the pack and unpack limits.
    /// </summary>
    public byte[] szMenuStarSelectDesc;
    public byte[] szMenuStarSelectTime;
    public byte[] szStarNoteContent;
    public byte[] szMenuStarEndDesc;
    public byte[] szMenuStarHttpDesc;
    /// <summary>
    /// Number of valid entries in astTeamInfo. Only the first bTeamNum slots are packed or filled
    /// on unpack, and values above 16 are rejected.
    /// </summary>
    public byte bTeamNum;
    public STClientTeamInfo[] astTeamInfo;
    /// <summary>
    /// Together with CURRVERSION, this bounds the cutVer that pack and unpack accept.
    /// </summary>
    public static readonly uint BASEVERSION = 1;
    public static readonly uint CURRVERSION = 1;
    /// <summary>
    /// Does no work and always reports success.
    /// </summary>
    public TdrError.ErrorType construct() {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      return ret;
    }

    /// <summary>
    /// Appends the record to destBuf in wire order and returns the first non-success code from any
    /// write, or TDR_NO_ERROR. It returns without undoing bytes already written.
    /// </summary>
    public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer) {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      // A cutVer of 0, or one newer than CURRVERSION, is treated as CURRVERSION; for example,
      // cutVer 5 becomes 1.
      if (0 == cutVer || STClientMatchInfo.CURRVERSION < cutVer) {
        cutVer = STClientMatchInfo.CURRVERSION;
      }
  
      // A version still below BASEVERSION after the clamp is refused before anything is written.
      if (STClientMatchInfo.BASEVERSION > cutVer) {
        return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
      }
  
      ret = destBuf.writeUInt32(dwID);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      // Remembers where the length prefix goes, because the length is only known after the string
      // has been written.
      int pos_szName_len = destBuf.getUsedSize();
  
      // Opens four bytes for the prefix, so the used size measured next is the offset of the first
      // string byte.
      ret = destBuf.reserve(4);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
  
      int used_pos_szName = destBuf.getUsedSize();
      // The capacity test uses >= because the terminator needs one more byte: a cstrlen of 63
      // passes and 64 fails.
      int tmpLen_szName = TdrTypeUtil.cstrlen(szName);
      if (tmpLen_szName >= 64) {
        return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
      } else {
        ret = destBuf.writeCString(szName, tmpLen_szName);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        // Writes the zero terminator explicitly, and it is counted in the prefix.
        ret = destBuf.writeUInt8((byte)0);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        // The prefix is the number of bytes written since the reserved slot, which is content plus
        // terminator; if cstrlen returned 3, the value is 4.
        uint tmpLen_uint32 = (uint)(destBuf.getUsedSize() - used_pos_szName);
        // Writes the computed length into the four-byte slot saved before reserve.
        ret = destBuf.writeUInt32(tmpLen_uint32, pos_szName_len);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
      }
  
      // Same reserve, write, terminate and back-fill sequence, with the 8-byte capacity.
      int pos_szCountry_len = destBuf.getUsedSize();
  
      ret = destBuf.reserve(4);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
  
      int used_pos_szCountry = destBuf.getUsedSize();
      int tmpLen_szCountry = TdrTypeUtil.cstrlen(szCountry);
      if (tmpLen_szCountry >= 8) {
        return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
      } else {
        ret = destBuf.writeCString(szCountry, tmpLen_szCountry);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        ret = destBuf.writeUInt8((byte)0);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint tmpLen_uint32 = (uint)(destBuf.getUsedSize() - used_pos_szCountry);
        ret = destBuf.writeUInt32(tmpLen_uint32, pos_szCountry_len);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
      }
  
      // The four 32-bit values follow back to back, with no length prefixes.
      ret = destBuf.writeUInt32(dwBeginTime);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      ret = destBuf.writeUInt32(dwEndTime);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      ret = destBuf.writeUInt32(dwPostDuration);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      ret = destBuf.writeUInt32(dwSvrTime);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
  
      // The next five strings repeat the prefix pattern, each against its own capacity.
      int pos_szMenuStarSelectDesc_len = destBuf.getUsedSize();
  
      ret = destBuf.reserve(4);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
  
      int used_pos_szMenuStarSelectDesc = destBuf.getUsedSize();
      int tmpLen_szMenuStarSelectDesc = TdrTypeUtil.cstrlen(szMenuStarSelectDesc);
      if (tmpLen_szMenuStarSelectDesc >= 512) {
        return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
      } else {
        ret = destBuf.writeCString(szMenuStarSelectDesc, tmpLen_szMenuStarSelectDesc);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        ret = destBuf.writeUInt8((byte)0);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint tmpLen_uint32 = (uint)(destBuf.getUsedSize() - used_pos_szMenuStarSelectDesc);
        ret = destBuf.writeUInt32(tmpLen_uint32, pos_szMenuStarSelectDesc_len);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
      }
  
      int pos_szMenuStarSelectTime_len = destBuf.getUsedSize();
  
      ret = destBuf.reserve(4);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
  
      int used_pos_szMenuStarSelectTime = destBuf.getUsedSize();
      int tmpLen_szMenuStarSelectTime = TdrTypeUtil.cstrlen(szMenuStarSelectTime);
      if (tmpLen_szMenuStarSelectTime >= 64) {
        return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
      } else {
        ret = destBuf.writeCString(szMenuStarSelectTime, tmpLen_szMenuStarSelectTime);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        ret = destBuf.writeUInt8((byte)0);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint tmpLen_uint32 = (uint)(destBuf.getUsedSize() - used_pos_szMenuStarSelectTime);
        ret = destBuf.writeUInt32(tmpLen_uint32, pos_szMenuStarSelectTime_len);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
      }
  
      int pos_szStarNoteContent_len = destBuf.getUsedSize();
  
      ret = destBuf.reserve(4);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
  
      int used_pos_szStarNoteContent = destBuf.getUsedSize();
      int tmpLen_szStarNoteContent = TdrTypeUtil.cstrlen(szStarNoteContent);
      // With capacity 1024, at most 1023 content bytes fit alongside the terminator.
      if (tmpLen_szStarNoteContent >= 1024) {
        return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
      } else {
        ret = destBuf.writeCString(szStarNoteContent, tmpLen_szStarNoteContent);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        ret = destBuf.writeUInt8((byte)0);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint tmpLen_uint32 = (uint)(destBuf.getUsedSize() - used_pos_szStarNoteContent);
        ret = destBuf.writeUInt32(tmpLen_uint32, pos_szStarNoteContent_len);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
      }
  
      int pos_szMenuStarEndDesc_len = destBuf.getUsedSize();
  
      ret = destBuf.reserve(4);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
  
      int used_pos_szMenuStarEndDesc = destBuf.getUsedSize();
      int tmpLen_szMenuStarEndDesc = TdrTypeUtil.cstrlen(szMenuStarEndDesc);
      if (tmpLen_szMenuStarEndDesc >= 512) {
        return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
      } else {
        ret = destBuf.writeCString(szMenuStarEndDesc, tmpLen_szMenuStarEndDesc);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        ret = destBuf.writeUInt8((byte)0);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint tmpLen_uint32 = (uint)(destBuf.getUsedSize() - used_pos_szMenuStarEndDesc);
        ret = destBuf.writeUInt32(tmpLen_uint32, pos_szMenuStarEndDesc_len);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
      }
  
      int pos_szMenuStarHttpDesc_len = destBuf.getUsedSize();
  
      ret = destBuf.reserve(4);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
  
      int used_pos_szMenuStarHttpDesc = destBuf.getUsedSize();
      int tmpLen_szMenuStarHttpDesc = TdrTypeUtil.cstrlen(szMenuStarHttpDesc);
      if (tmpLen_szMenuStarHttpDesc >= 256) {
        return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
      } else {
        ret = destBuf.writeCString(szMenuStarHttpDesc, tmpLen_szMenuStarHttpDesc);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        ret = destBuf.writeUInt8((byte)0);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint tmpLen_uint32 = (uint)(destBuf.getUsedSize() - used_pos_szMenuStarHttpDesc);
        ret = destBuf.writeUInt32(tmpLen_uint32, pos_szMenuStarHttpDesc_len);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
      }
  
      // The count is written as one byte before the limit check, so a count above 16 returns an
      // error after that byte is already in the buffer.
      ret = destBuf.writeUInt8(bTeamNum);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
  
      if (16 < bTeamNum) {
        return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
      }
  
      // Only the first bTeamNum slots are packed, each with the already clamped cutVer; slots past
      // the count are not written.
      for (int i = 0; i < bTeamNum; ++i) {
        ret = astTeamInfo[i].pack(ref destBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
      }
      // If bTeamNum is 0, ret still holds the success result of writing the count byte.
      return ret;
    }

    /// <summary>
    /// Reads the fields back in the order pack writes them, overwriting this object's fields. On an
    /// error, fields read before the failure keep their new values.
    /// </summary>
    public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer) {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      // Same version clamp as pack, so a cutVer of 0 means the current version.
      if (0 == cutVer || STClientMatchInfo.CURRVERSION < cutVer) {
        cutVer = STClientMatchInfo.CURRVERSION;
      }
  
      if (STClientMatchInfo.BASEVERSION > cutVer) {
        return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
      }
  
      ret = srcBuf.readUInt32(ref this.dwID);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      {
        // Each string block reads a four-byte length that includes the terminator, then validates
        // it before copying any bytes.
        uint tmpLen_szName = 0;
        ret = srcBuf.readUInt32(ref tmpLen_szName);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint iTmpLen_szName = tmpLen_szName;
        // The declared length must fit within what remains unread in the source buffer.
        if ((int)tmpLen_szName > srcBuf.getLeftSize()) {
          return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
        }
        // It must also fit the field's capacity and be at least 1, since even an empty string
        // carries its terminator; for szName, 64 is allowed and 65 is rejected.
        if ((int)iTmpLen_szName > this.szName.GetLength(0)) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
        } else if (1 > iTmpLen_szName) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
        } else {
          // Copies the declared number of bytes into the existing array.
          ret = srcBuf.readCString(ref this.szName, (int)iTmpLen_szName);
          if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;
          // The last declared byte must be the terminator.
          if (0 != this.szName[iTmpLen_szName-1]) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
          // Rejects an earlier zero. For a declared length of 4, cstrlen must return 3; a payload
          // with a zero at index 1 gives 2, and 2 + 1 is not 4.
          int strLenTmp_szName = TdrTypeUtil.cstrlen(this.szName) + 1;
          if (iTmpLen_szName != strLenTmp_szName) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
        }
      }
      {
        // Country uses the same checks against its 8-byte capacity.
        uint tmpLen_szCountry = 0;
        ret = srcBuf.readUInt32(ref tmpLen_szCountry);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint iTmpLen_szCountry = tmpLen_szCountry;
        if ((int)tmpLen_szCountry > srcBuf.getLeftSize()) {
          return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
        }
        if ((int)iTmpLen_szCountry > this.szCountry.GetLength(0)) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
        } else if (1 > iTmpLen_szCountry) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
        } else {
          ret = srcBuf.readCString(ref this.szCountry, (int)iTmpLen_szCountry);
          if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;
          if (0 != this.szCountry[iTmpLen_szCountry-1]) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
          int strLenTmp_szCountry = TdrTypeUtil.cstrlen(this.szCountry) + 1;
          if (iTmpLen_szCountry != strLenTmp_szCountry) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
        }
      }
      // The fixed-width values follow without prefixes, in pack's order.
      ret = srcBuf.readUInt32(ref this.dwBeginTime);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      ret = srcBuf.readUInt32(ref this.dwEndTime);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      ret = srcBuf.readUInt32(ref this.dwPostDuration);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      ret = srcBuf.readUInt32(ref this.dwSvrTime);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
      {
        // The remaining five strings repeat the same length, capacity, terminator and
        // embedded-zero checks.
        uint tmpLen_szMenuStarSelectDesc = 0;
        ret = srcBuf.readUInt32(ref tmpLen_szMenuStarSelectDesc);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint iTmpLen_szMenuStarSelectDesc = tmpLen_szMenuStarSelectDesc;
        if ((int)tmpLen_szMenuStarSelectDesc > srcBuf.getLeftSize()) {
          return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
        }
        if ((int)iTmpLen_szMenuStarSelectDesc > this.szMenuStarSelectDesc.GetLength(0)) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
        } else if (1 > iTmpLen_szMenuStarSelectDesc) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
        } else {
          ret = srcBuf.readCString(ref this.szMenuStarSelectDesc, (int)iTmpLen_szMenuStarSelectDesc);
          if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;
          if (0 != this.szMenuStarSelectDesc[iTmpLen_szMenuStarSelectDesc-1]) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
          int strLenTmp_szMenuStarSelectDesc = TdrTypeUtil.cstrlen(this.szMenuStarSelectDesc) + 1;
          if (iTmpLen_szMenuStarSelectDesc != strLenTmp_szMenuStarSelectDesc) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
        }
      }
      {
        uint tmpLen_szMenuStarSelectTime = 0;
        ret = srcBuf.readUInt32(ref tmpLen_szMenuStarSelectTime);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint iTmpLen_szMenuStarSelectTime = tmpLen_szMenuStarSelectTime;
        if ((int)tmpLen_szMenuStarSelectTime > srcBuf.getLeftSize()) {
          return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
        }
        if ((int)iTmpLen_szMenuStarSelectTime > this.szMenuStarSelectTime.GetLength(0)) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
        } else if (1 > iTmpLen_szMenuStarSelectTime) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
        } else {
          ret = srcBuf.readCString(ref this.szMenuStarSelectTime, (int)iTmpLen_szMenuStarSelectTime);
          if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;
          if (0 != this.szMenuStarSelectTime[iTmpLen_szMenuStarSelectTime-1]) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
          int strLenTmp_szMenuStarSelectTime = TdrTypeUtil.cstrlen(this.szMenuStarSelectTime) + 1;
          if (iTmpLen_szMenuStarSelectTime != strLenTmp_szMenuStarSelectTime) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
        }
      }
      {
        uint tmpLen_szStarNoteContent = 0;
        ret = srcBuf.readUInt32(ref tmpLen_szStarNoteContent);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint iTmpLen_szStarNoteContent = tmpLen_szStarNoteContent;
        if ((int)tmpLen_szStarNoteContent > srcBuf.getLeftSize()) {
          return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
        }
        if ((int)iTmpLen_szStarNoteContent > this.szStarNoteContent.GetLength(0)) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
        } else if (1 > iTmpLen_szStarNoteContent) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
        } else {
          ret = srcBuf.readCString(ref this.szStarNoteContent, (int)iTmpLen_szStarNoteContent);
          if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;
          if (0 != this.szStarNoteContent[iTmpLen_szStarNoteContent-1]) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
          int strLenTmp_szStarNoteContent = TdrTypeUtil.cstrlen(this.szStarNoteContent) + 1;
          if (iTmpLen_szStarNoteContent != strLenTmp_szStarNoteContent) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
        }
      }
      {
        uint tmpLen_szMenuStarEndDesc = 0;
        ret = srcBuf.readUInt32(ref tmpLen_szMenuStarEndDesc);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint iTmpLen_szMenuStarEndDesc = tmpLen_szMenuStarEndDesc;
        if ((int)tmpLen_szMenuStarEndDesc > srcBuf.getLeftSize()) {
          return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
        }
        if ((int)iTmpLen_szMenuStarEndDesc > this.szMenuStarEndDesc.GetLength(0)) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
        } else if (1 > iTmpLen_szMenuStarEndDesc) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
        } else {
          ret = srcBuf.readCString(ref this.szMenuStarEndDesc, (int)iTmpLen_szMenuStarEndDesc);
          if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;
          if (0 != this.szMenuStarEndDesc[iTmpLen_szMenuStarEndDesc-1]) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
          int strLenTmp_szMenuStarEndDesc = TdrTypeUtil.cstrlen(this.szMenuStarEndDesc) + 1;
          if (iTmpLen_szMenuStarEndDesc != strLenTmp_szMenuStarEndDesc) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
        }
      }
      {
        uint tmpLen_szMenuStarHttpDesc = 0;
        ret = srcBuf.readUInt32(ref tmpLen_szMenuStarHttpDesc);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
        uint iTmpLen_szMenuStarHttpDesc = tmpLen_szMenuStarHttpDesc;
        if ((int)tmpLen_szMenuStarHttpDesc > srcBuf.getLeftSize()) {
          return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
        }
        if ((int)iTmpLen_szMenuStarHttpDesc > this.szMenuStarHttpDesc.GetLength(0)) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
        } else if (1 > iTmpLen_szMenuStarHttpDesc) {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
        } else {
          ret = srcBuf.readCString(ref this.szMenuStarHttpDesc, (int)iTmpLen_szMenuStarHttpDesc);
          if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;
          if (0 != this.szMenuStarHttpDesc[iTmpLen_szMenuStarHttpDesc-1]) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
          int strLenTmp_szMenuStarHttpDesc = TdrTypeUtil.cstrlen(this.szMenuStarHttpDesc) + 1;
          if (iTmpLen_szMenuStarHttpDesc != strLenTmp_szMenuStarHttpDesc) {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
          }
        }
      }
      // The count is read first and then bounded by 16, the number of preallocated team slots.
      ret = srcBuf.readUInt8(ref this.bTeamNum);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        return ret;
  
      if (16 < bTeamNum) {
        return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
      }
  
      // Each team is read into an existing slot; slots at and beyond bTeamNum are not touched.
      for (int i = 0; i < bTeamNum; ++i) {
        ret = astTeamInfo[i].unpack(ref srcBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
          return ret;
      }
      return ret;
    }
  
  }

}
