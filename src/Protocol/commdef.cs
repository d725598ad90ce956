/*
 * Defines the request and response bodies for debug messages, logout, tire refill, mail fetch and
 * mail deletion, each of which writes its fields to a TdrWriteBuf with pack and reads them back
 * from a TdrReadBuf with unpack. Both methods write or read the fields in declaration order, so
 * the two sides must match byte for byte. Nested types such as PromptInfo, DataVersion, MailInfo
 * and AwardInfo handle their own bytes and receive the same normalized cutVer. Strings travel as a
 * 4-byte length, then the bytes, then a zero; arrays travel as a count followed by that many
 * elements. Each step's error is returned at once, so a failed unpack leaves the fields read so
 * far holding their new values.
 */
using tsf4g_tdr_csharp;

namespace Protocol {
//协议包体定义
public class CSReqDebugMsgPara
{
   /// <summary>
   /// Holds the text as a zero-terminated byte string; its 30000-byte capacity is the upper bound
   /// that unpack checks the incoming length against.
   /// </summary>
   public byte[] szMsg;
   /// <summary>
   /// The buffer is allocated once here, and unpack reads into this same array rather than
   /// replacing it.
   /// </summary>
   public CSReqDebugMsgPara()
   {
      szMsg = new byte[30000];
   } 

   /// <summary>
   /// Together these set the accepted cutVer range, which here is the single version 1.
   /// </summary>
   public static readonly uint BASEVERSION = 1;
   public static readonly uint CURRVERSION = 1;
   /// <summary>
   /// Returns success without touching any field, so calling it before pack or unpack changes
   /// nothing.
   /// </summary>
   public TdrError.ErrorType construct()
   {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      return ret;
   }

  /// <summary>
  /// The string goes out as a 4-byte size, then the bytes before the first zero, then one zero
  /// byte; "hi" becomes size 3, then 'h','i',0, which is 7 bytes in all.
  /// </summary>
  public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
  {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

      // A cutVer of 0, or one newer than this type knows, falls back to CURRVERSION; for example,
      // 0 or 9 both become 1 here.
      if (cutVer == 0 || CURRVERSION < cutVer)
      {
          cutVer = CURRVERSION;
      }

      if (BASEVERSION > cutVer)
      {
          return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
      }

      // Records where the size field starts so it can be filled in once the body length is known.
      int iSizeInfoPos = destBuf.getUsedSize();

      // Reserves room for the 4-byte size now, because the string length is only counted after the
      // body has been written.
      ret = destBuf.reserve(4);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      
      // The size written later counts from this point, so it covers the string and its zero but
      // not the 4 size bytes themselves.
      int iBodyPos = destBuf.getUsedSize();

      int nStrLen;


      // cstrlen gives the number of bytes before the first zero, which is the part actually sent.
      nStrLen = (int)(TdrTypeUtil.cstrlen(szMsg));

      // At most 29999 text bytes are allowed so that, with the added zero, the body fits the 30000
      // bytes that unpack accepts.
      if (nStrLen >= 30000)
      {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
      }
      
      ret = destBuf.writeCString((byte[])szMsg, nStrLen);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      
      // The terminator is written separately because only nStrLen bytes were copied, and unpack
      // rejects a body whose last byte is not zero.
      ret = destBuf.writeUInt8((byte) 0x00);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      
      // For "hi" the body is 2 text bytes plus the zero, so 3 is stored at the reserved position.
      int iPackageSize = destBuf.getUsedSize()- iBodyPos;
      ret = destBuf.writeUInt32((uint) iPackageSize, iSizeInfoPos);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      return ret;
  }


 /// <summary>
 /// The size read first must be between 1 and the array length, must fit in the bytes left, and
 /// must equal the text length plus its single terminating zero.
 /// </summary>
 public TdrError.ErrorType  unpack(ref TdrReadBuf srcBuf,  uint cutVer)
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

      uint    curValidPkgSize = 0;

      ret = srcBuf.readUInt32(ref curValidPkgSize);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
   
      // Checking against the remaining bytes stops a size taken from the stream from reading past
      // the received data.
      if (curValidPkgSize > srcBuf.getLeftSize())
      {
          return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
      }

      uint nCurUsedSize;

      nCurUsedSize = curValidPkgSize;

      // The declared size is compared with this object's own buffer, because readCString copies
      // that many bytes straight into it.
      if (nCurUsedSize > szMsg.GetLength(0))
      {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
      }
      else if(1 > nCurUsedSize)
      {
          
          // A size of 0 is rejected because even an empty string needs its terminating zero.
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
      }
      
      ret = srcBuf.readCString(ref szMsg, (int)nCurUsedSize);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      // The last copied byte must be the terminator; for size 3 that is szMsg[2].
      if (szMsg[nCurUsedSize - 1] != 0)
      {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
      }
      
      // A zero earlier in the body also fails: for 'h',0,0 with size 3, cstrlen is 1, so 1 + 1 = 2
      // does not match 3.
      int metaLenByStrUsedSize = (int)(TdrTypeUtil.cstrlen(szMsg) + 1);
      if (nCurUsedSize != metaLenByStrUsedSize)
      {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
      }

      return ret;
 }
 
}
//协议包体定义
public class CSResDebugMsgPara
{
   /// <summary>
   /// Result status, written before the string so that readers can parse it without knowing the
   /// string length.
   /// </summary>
   public PromptInfo stResultInfo;
   /// <summary>
   /// Same 30000-byte zero-terminated layout and limits as szMsg in the debug request.
   /// </summary>
   public byte[] szResult;
   public CSResDebugMsgPara()
   {
      stResultInfo = new PromptInfo ();
      szResult = new byte[30000];
   } 

   public static readonly uint BASEVERSION = 1;
   public static readonly uint CURRVERSION = 1;
   public TdrError.ErrorType construct()
   {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      return ret;
   }

  public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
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


      // The PromptInfo comes first in the stream, so the 4-byte size position is taken only after
      // it has been written.
      ret = stResultInfo.pack(ref destBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      
      int iSizeInfoPos = destBuf.getUsedSize();

      ret = destBuf.reserve(4);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      
      int iBodyPos = destBuf.getUsedSize();

      int nStrLen;


      nStrLen = (int)(TdrTypeUtil.cstrlen(szResult));

      if (nStrLen >= 30000)
      {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
      }
      
      ret = destBuf.writeCString((byte[])szResult, nStrLen);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      
      ret = destBuf.writeUInt8((byte) 0x00);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      
      int iPackageSize = destBuf.getUsedSize()- iBodyPos;
      ret = destBuf.writeUInt32((uint) iPackageSize, iSizeInfoPos);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      return ret;
  }


 public TdrError.ErrorType  unpack(ref TdrReadBuf srcBuf,  uint cutVer)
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


      // Reading mirrors pack: the PromptInfo is consumed first, then the size-prefixed string,
      // with the same length checks as the request.
      ret = stResultInfo.unpack(ref srcBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      
      uint    curValidPkgSize = 0;

      ret = srcBuf.readUInt32(ref curValidPkgSize);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
   
      if (curValidPkgSize > srcBuf.getLeftSize())
      {
          return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
      }

      uint nCurUsedSize;

      nCurUsedSize = curValidPkgSize;

      if (nCurUsedSize > szResult.GetLength(0))
      {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
      }
      else if(1 > nCurUsedSize)
      {
          
          return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
      }
      
      ret = srcBuf.readCString(ref szResult, (int)nCurUsedSize);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      if (szResult[nCurUsedSize - 1] != 0)
      {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
      }
      
      int metaLenByStrUsedSize = (int)(TdrTypeUtil.cstrlen(szResult) + 1);
      if (nCurUsedSize != metaLenByStrUsedSize)
      {
          return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
      }

      return ret;
 }
 
}

//协议包体定义
public class CSReqLogoutPara
{
   /// <summary>
   /// A single byte on the wire; pack and unpack copy it with no range check.
   /// </summary>
   public byte bReason;
   public CSReqLogoutPara()
   {
   } 

   public static readonly uint BASEVERSION = 1;
   public static readonly uint CURRVERSION = 1;
   public TdrError.ErrorType construct()
   {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      return ret;
   }

  /// <summary>
  /// Writes exactly one byte once cutVer has been normalized.
  /// </summary>
  public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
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


      ret = destBuf.writeUInt8(bReason);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      return ret;
  }


 public TdrError.ErrorType  unpack(ref TdrReadBuf srcBuf,  uint cutVer)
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


      // A short buffer is reported through ret, and bReason keeps its value only if the read
      // succeeds.
      ret = srcBuf.readUInt8(ref bReason);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      return ret;
 }
 
}

//协议包体定义
public class CSResLogoutPara
{
   /// <summary>
   /// The whole body is this nested result, so the layout on the wire is entirely PromptInfo's.
   /// </summary>
   public PromptInfo stResultInfo;
   public CSResLogoutPara()
   {
      stResultInfo = new PromptInfo ();
   } 

   public static readonly uint BASEVERSION = 1;
   public static readonly uint CURRVERSION = 1;
   public TdrError.ErrorType construct()
   {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      return ret;
   }

  /// <summary>
  /// Delegates to PromptInfo with the normalized cutVer, so any version rules for this body live in
  /// that type.
  /// </summary>
  public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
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


      ret = stResultInfo.pack(ref destBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      return ret;
  }


 public TdrError.ErrorType  unpack(ref TdrReadBuf srcBuf,  uint cutVer)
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
      return ret;
 }
 
}

//协议包体定义
public class CSReqRefillTirePara
{
   /// <summary>
   /// Sent as a 4-byte unsigned value with no range check on either side.
   /// </summary>
   public uint dwCurTireNum;
   public CSReqRefillTirePara()
   {
   } 

   public static readonly uint BASEVERSION = 1;
   public static readonly uint CURRVERSION = 1;
   public TdrError.ErrorType construct()
   {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      return ret;
   }

  public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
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


      ret = destBuf.writeUInt32(dwCurTireNum);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      return ret;
  }


 public TdrError.ErrorType  unpack(ref TdrReadBuf srcBuf,  uint cutVer)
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


      ret = srcBuf.readUInt32(ref dwCurTireNum);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      return ret;
 }
 
}

//协议包体定义
public class CSResRefillTirePara
{
   /// <summary>
   /// The three counters follow the result info on the wire, each as 4 bytes.
   /// </summary>
   public PromptInfo stResultInfo;
   public uint dwNewTireNum;
   public uint dwRemainRefillTime;
   public uint dwRefillTime;
   public CSResRefillTirePara()
   {
      stResultInfo = new PromptInfo ();
   } 

   public static readonly uint BASEVERSION = 1;
   public static readonly uint CURRVERSION = 1;
   public TdrError.ErrorType construct()
   {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      return ret;
   }

  public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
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


      // Order here is result info, then new count, remaining time and refill time; unpack reads
      // them in the same order.
      ret = stResultInfo.pack(ref destBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = destBuf.writeUInt32(dwNewTireNum);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = destBuf.writeUInt32(dwRemainRefillTime);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = destBuf.writeUInt32(dwRefillTime);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      return ret;
  }


 public TdrError.ErrorType  unpack(ref TdrReadBuf srcBuf,  uint cutVer)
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


      // If the result info fails to parse, the three counters are left as they were.
      ret = stResultInfo.unpack(ref srcBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = srcBuf.readUInt32(ref dwNewTireNum);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = srcBuf.readUInt32(ref dwRemainRefillTime);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = srcBuf.readUInt32(ref dwRefillTime);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      return ret;
 }
 
}

//协议包体定义
public class CSReqGetMailPara
{
   /// <summary>
   /// The type byte is written before the version block, and unpack expects the same order.
   /// </summary>
   public byte bType;
   public DataVersion stCurVersion;
   public CSReqGetMailPara()
   {
      stCurVersion = new DataVersion ();
   } 

   public static readonly uint BASEVERSION = 1;
   public static readonly uint CURRVERSION = 1;
   public TdrError.ErrorType construct()
   {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      return ret;
   }

  public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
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


      ret = destBuf.writeUInt8(bType);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      // The nested version is packed with this type's normalized cutVer, which is always 1 here.
      ret = stCurVersion.pack(ref destBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      return ret;
  }


 public TdrError.ErrorType  unpack(ref TdrReadBuf srcBuf,  uint cutVer)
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


      ret = srcBuf.readUInt8(ref bType);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = stCurVersion.unpack(ref srcBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      return ret;
 }
 
}
//协议包体定义
public class CSResGetMailPara
{
   public PromptInfo stResultInfo;
   public byte bType;
   public DataVersion stCurVersion;
   public ushort wNum;
   /// <summary>
   /// Only the first wNum entries are sent; the array size of 50 caps wNum in both pack and unpack.
   /// </summary>
   public MailInfo[] astMailInfo;
   public DataVersion stOldVersion;
   public CSResGetMailPara()
   {
      stResultInfo = new PromptInfo ();
      stCurVersion = new DataVersion ();
      // Every slot is filled in advance so unpack can call unpack on any index below wNum without
      // a null entry.
      astMailInfo = new MailInfo[50];
      for (int i=0; i<50; ++i)
      {
        astMailInfo[i] = new MailInfo ();
      }
      stOldVersion = new DataVersion ();
   } 

   public static readonly uint BASEVERSION = 1;
   /// <summary>
   /// Accepted cutVer runs from 1 to 5; a caller passing 3 keeps 3, and that value is handed to
   /// every nested pack and unpack.
   /// </summary>
   public static readonly uint CURRVERSION = 5;
   public TdrError.ErrorType construct()
   {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      return ret;
   }

  public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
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


      // The wire order is result info, type byte, current version, count, that many mails, then
      // the old version.
      ret = stResultInfo.pack(ref destBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = destBuf.writeUInt8(bType);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = stCurVersion.pack(ref destBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      // The count goes into the buffer before it is checked, so a count over 50 returns an error
      // after those 2 bytes are already written.
      ret = destBuf.writeUInt16(wNum);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      // Any wNum up to 50 passes; 51 or more returns TDR_ERR_REFER_SURPASS_COUNT before any mail
      // is packed.
      if ((int)(wNum) > astMailInfo.GetLength(0))
      {
         return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
      }

      // With wNum 2, only slots 0 and 1 are written, and slots 2 to 49 are ignored whatever they
      // hold.
      for (int i=0; i<(int)wNum; ++i)
      {
      ret = astMailInfo[i].pack(ref destBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      }
      // The old version follows the variable-length list, so a reader has to walk every mail entry
      // to reach it.
      ret = stOldVersion.pack(ref destBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      return ret;
  }


 public TdrError.ErrorType  unpack(ref TdrReadBuf srcBuf,  uint cutVer)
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
      ret = srcBuf.readUInt8(ref bType);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = stCurVersion.unpack(ref srcBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = srcBuf.readUInt16(ref wNum);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      // wNum already holds the received count here, even when this check rejects it.
      if ((int)(wNum) > astMailInfo.GetLength(0))
      {
          return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
      }

      // Entries at index wNum and above keep whatever an earlier unpack or the caller put there.
      for (int i=0; i<(int)wNum; ++i)
      {
      ret = astMailInfo[i].unpack(ref srcBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      }
      // The trailing version is read only after every listed mail has parsed successfully.
      ret = stOldVersion.unpack(ref srcBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      return ret;
 }
 
}

//协议包体定义
public class CSReqDeleteMailPara
{
   public byte bType;
   /// <summary>
   /// Identifies the mail to delete; it is written after the type byte, and unpack reads it in that
   /// order.
   /// </summary>
   public DataVersion stMailVersion;
   public CSReqDeleteMailPara()
   {
      stMailVersion = new DataVersion ();
   } 

   public static readonly uint BASEVERSION = 1;
   public static readonly uint CURRVERSION = 1;
   public TdrError.ErrorType construct()
   {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      return ret;
   }

  public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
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


      ret = destBuf.writeUInt8(bType);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      // Only the type byte and this version go on the wire, so the request size depends only on
      // DataVersion's layout.
      ret = stMailVersion.pack(ref destBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      return ret;
  }


 public TdrError.ErrorType  unpack(ref TdrReadBuf srcBuf,  uint cutVer)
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


      ret = srcBuf.readUInt8(ref bType);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = stMailVersion.unpack(ref srcBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      return ret;
 }
 
}
//协议包体定义
public class CSResDeleteMailPara
{
   public PromptInfo stResultInfo;
   public byte bType;
   public DataVersion stMailVersion;
   /// <summary>
   /// A count of 1 byte, so on the wire it can reach 255, but only values up to 5 are accepted.
   /// </summary>
   public byte bAttachAwardNum;
   /// <summary>
   /// Only the first bAttachAwardNum entries are meaningful once pack or unpack has run.
   /// </summary>
   public AwardInfo[] astAttachAward;
   public CSResDeleteMailPara()
   {
      stResultInfo = new PromptInfo ();
      stMailVersion = new DataVersion ();
      // The 5 slots are created in advance and set the limit that the count checks in pack and
      // unpack compare against.
      astAttachAward = new AwardInfo[5];
      for (int i=0; i<5; ++i)
      {
        astAttachAward[i] = new AwardInfo ();
      }
   } 

   public static readonly uint BASEVERSION = 1;
   public static readonly uint CURRVERSION = 1;
   public TdrError.ErrorType construct()
   {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      return ret;
   }

  public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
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


      ret = stResultInfo.pack(ref destBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = destBuf.writeUInt8(bType);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = stMailVersion.pack(ref destBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      // As in the mail list, the count is written before it is compared with the array size.
      ret = destBuf.writeUInt8(bAttachAwardNum);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      // For example, a count of 6 against 5 slots returns TDR_ERR_REFER_SURPASS_COUNT, and no
      // award is packed.
      if ((int)(bAttachAwardNum) > astAttachAward.GetLength(0))
      {
         return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
      }

      for (int i=0; i<(int)bAttachAwardNum; ++i)
      {
      ret = astAttachAward[i].pack(ref destBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      }
      return ret;
  }


 public TdrError.ErrorType  unpack(ref TdrReadBuf srcBuf,  uint cutVer)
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
      ret = srcBuf.readUInt8(ref bType);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = stMailVersion.unpack(ref srcBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = srcBuf.readUInt8(ref bAttachAwardNum);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      // A received count above 5 stops the read here, leaving bAttachAwardNum set to that count.
      if ((int)(bAttachAwardNum) > astAttachAward.GetLength(0))
      {
          return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
      }

      for (int i=0; i<(int)bAttachAwardNum; ++i)
      {
      ret = astAttachAward[i].unpack(ref srcBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      }
      return ret;
 }
 
}

//协议包体定义
public class CSReqDeleteMailBatchPara
{
   public byte bType;
   /// <summary>
   /// Number of versions that follow on the wire, sent as 2 bytes and capped at 50 by the array
   /// size.
   /// </summary>
   public ushort wNum;
   public DataVersion[] astMailVersion;
   public CSReqDeleteMailBatchPara()
   {
      // All 50 slots are filled in advance so that unpack can read into them in place.
      astMailVersion = new DataVersion[50];
      for (int i=0; i<50; ++i)
      {
        astMailVersion[i] = new DataVersion ();
      }
   } 

   public static readonly uint BASEVERSION = 1;
   public static readonly uint CURRVERSION = 1;
   public TdrError.ErrorType construct()
   {
      TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
      return ret;
   }

  public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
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


      ret = destBuf.writeUInt8(bType);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      // Written before the range check, so an oversized count is already in the buffer when the
      // error is returned.
      ret = destBuf.writeUInt16(wNum);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      // With wNum 0 the loop below writes nothing, and the body is just the type byte and the
      // 2-byte count.
      if ((int)(wNum) > astMailVersion.GetLength(0))
      {
         return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
      }

      for (int i=0; i<(int)wNum; ++i)
      {
      ret = astMailVersion[i].pack(ref destBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      }
      return ret;
  }


 public TdrError.ErrorType  unpack(ref TdrReadBuf srcBuf,  uint cutVer)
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


      ret = srcBuf.readUInt8(ref bType);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      ret = srcBuf.readUInt16(ref wNum);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      // A count between 51 and 65535 is rejected before any version is read.
      if ((int)(wNum) > astMailVersion.GetLength(0))
      {
          return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
      }

      // Each version is read into an existing slot, so slots beyond wNum keep their earlier
      // contents.
      for (int i=0; i<(int)wNum; ++i)
      {
      ret = astMailVersion[i].unpack(ref srcBuf, cutVer);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      }
      return ret;
 }
 
}
}
