/*
 * Serializes a mail body: a type byte, a typed data block, and up to five award entries. pack
 * writes bType and then hands its value to stData so the data block is written for that type. It
 * then writes a count byte followed by that many AwardInfo records. unpack reads in the identical
 * order, so bType is known before stData.unpack runs. cutVer is clamped to the 1..5 window and
 * passed unchanged to every nested pack and unpack.
 */
using System;

namespace Protocol
{
    public class MailContent
    {
        public static readonly uint BASEVERSION = 1;

        public static readonly uint CURRVERSION = 5;

        public MailContent()
        {
            this.stData = new MailContentData();
            // All five award slots are filled here, so pack and unpack can index any i below 5
            // without a null check.
            this.astAttachAward = new AwardInfo[5]; for (int i = 0; i < 5; i++){ this.astAttachAward[i] = new AwardInfo(); };
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType construct()
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            return iRet;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if(cutVer == 0 || MailContent.CURRVERSION < cutVer)
            {
                cutVer = MailContent.CURRVERSION;
            }

            if (MailContent.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            iRet = destBuf.writeUInt8(this.bType);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // bType is widened to Int64 and passed to stData. Because unpack reads bType before
            // calling stData.unpack, the same value reaches both sides.
            Int64 bTypeValue = this.bType;
            iRet = this.stData.pack(bTypeValue, ref destBuf, cutVer);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // The count byte is written before the range check below. With a count of 6, that byte
            // is already in destBuf when TDR_ERR_REFER_SURPASS_COUNT is returned.
            iRet = destBuf.writeUInt8(this.bAttachAwardNum);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            if (5 < this.bAttachAwardNum)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }

            // Only the first bAttachAwardNum entries are written. For example, a count of 2 writes
            // astAttachAward[0] and [1] and skips [2] to [4].
            for (int i = 0; i < this.bAttachAwardNum; ++i)
            {
                iRet = this.astAttachAward[i].pack(ref destBuf, cutVer);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }

            }

            return iRet;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if (cutVer == 0 || MailContent.CURRVERSION < cutVer)
            {
                cutVer = MailContent.CURRVERSION;
            }

            if (MailContent.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            iRet = srcBuf.readUInt8(ref this.bType);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            Int64 bTypeValue = this.bType;
            iRet = this.stData.unpack(bTypeValue, ref srcBuf, cutVer);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = srcBuf.readUInt8(ref this.bAttachAwardNum);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // A count above 5 is rejected. The field still holds the value that was read, and no
            // award entry is touched.
            if (5 < this.bAttachAwardNum)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }

            // Slots at or beyond the count are not read, so they keep whatever they held before
            // this unpack.
            for (int i = 0; i < this.bAttachAwardNum; ++i)
            {
                iRet = this.astAttachAward[i].unpack(ref srcBuf, cutVer);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }

            }

            return iRet;
        }

        public byte bType;
        public MailContentData stData;
        public byte bAttachAwardNum;
        public AwardInfo[] astAttachAward;
    }
}
