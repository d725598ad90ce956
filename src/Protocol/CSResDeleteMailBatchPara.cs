/*
 * Wire format of the batch mail delete answer: a PromptInfo result, a type byte, an award count
 * byte, then that many AwardInfo records. pack and unpack walk the fields in the same order and
 * return at the first TDR error, and both refuse a count larger than the 200-slot array.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
//协议包体定义: 批量删除邮件的回应，附件奖励最多 MAX_MAIL_BATCH_ATTACH_AWARD_NUM 个
public class CSResDeleteMailBatchPara
{
   public PromptInfo stResultInfo;
   public byte bType;
   public byte bAttachAwardNum;
   public AwardInfo[] astAttachAward;
   public CSResDeleteMailBatchPara()
   {
      stResultInfo = new PromptInfo ();
      // All 200 slots are created up front so unpack fills them in place; only the first
      // bAttachAwardNum entries carry data.
      astAttachAward = new AwardInfo[200];
      for (int i=0; i<200; ++i)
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

      // A cut version of 0, or one above CURRVERSION, becomes the current version; one below
      // BASEVERSION is refused.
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
      ret = destBuf.writeUInt8(bAttachAwardNum);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      // The count is checked after it has been written, so a pack that fails here has already put
      // the header bytes into destBuf.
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
      ret = srcBuf.readUInt8(ref bAttachAwardNum);
      if (TdrError.ErrorType.TDR_NO_ERROR != ret)
      {
          return ret;
      }
      // The count read from the wire is a byte (0..255), so any value from 201 to 255 is rejected
      // here.
      if ((int)(bAttachAwardNum) > astAttachAward.GetLength(0))
      {
          return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
      }

      // Slots past the count keep whatever an earlier unpack left in them.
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
}
