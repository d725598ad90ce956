/*
 * Serializes a full mail as a MailHead followed by a MailContent. pack and unpack clamp cutVer
 * into 1..5, then hand that value to the head and then the content, in that order. The first
 * nested error is returned unchanged. The two parts share no state, and their byte sequence is
 * simply concatenated.
 */
namespace Protocol
{
    public class MailInfo
    {
        public static readonly uint BASEVERSION = 1;

        public static readonly uint CURRVERSION = 5;

        public MailInfo()
        {
            this.stHead = new MailHead();
            this.stContent = new MailContent();
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType construct()
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            return iRet;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            // cutVer is capped at this type's CURRVERSION of 5 before being passed down. Each
            // nested type then clamps it again against its own version range.
            if(cutVer == 0 || MailInfo.CURRVERSION < cutVer)
            {
                cutVer = MailInfo.CURRVERSION;
            }

            if (MailInfo.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // The head is written before the content, and unpack keeps that order. Swapping either
            // side would misread every byte after the head.
            iRet = this.stHead.pack(ref destBuf, cutVer);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = this.stContent.pack(ref destBuf, cutVer);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            return iRet;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if (cutVer == 0 || MailInfo.CURRVERSION < cutVer)
            {
                cutVer = MailInfo.CURRVERSION;
            }

            if (MailInfo.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            iRet = this.stHead.unpack(ref srcBuf, cutVer);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = this.stContent.unpack(ref srcBuf, cutVer);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            return iRet;
        }

        /// <summary>
        /// Both parts are created in the constructor, so pack and unpack can call them without a
        /// null check.
        /// </summary>
        public MailHead stHead;
        public MailContent stContent;
    }
}
