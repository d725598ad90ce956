/*
 * Serializes a tagged award: a one-byte content type followed by the AwardContent member that the
 * type selects. pack and unpack use the same order, and unpack reads the tag first so that the
 * content knows which member to decode. The constructor creates stContent, so content calls only
 * see it null if a caller replaces it.
 */
using System;

namespace Protocol
{
    public class AwardInfo
    {
        public static readonly uint BASEVERSION = 1;

        public static readonly uint CURRVERSION = 1;

        public AwardInfo()
        {
            this.stContent = new AwardContent();
        }

        /// <summary>
        /// Leaves the fields untouched and reports success; it neither resets bContentType nor
        /// calls stContent.construct.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType construct()
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            return iRet;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            // Same clamp as AwardContent; the clamped cutVer is what the content receives, so 0
            // arrives there as 1.
            if (cutVer == 0 || AwardInfo.CURRVERSION < cutVer)
            {
                cutVer = AwardInfo.CURRVERSION;
            }

            if (AwardInfo.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            iRet = destBuf.writeUInt8(this.bContentType);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // Widens the byte tag to the 64-bit selector type; e.g. tag 3 is compared as 3L
            // against the enum cases.
            Int64 bContentTypeValue = this.bContentType;
            iRet = this.stContent.pack(bContentTypeValue, ref destBuf, cutVer);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            return iRet;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if (cutVer == 0 || AwardInfo.CURRVERSION < cutVer)
            {
                cutVer = AwardInfo.CURRVERSION;
            }

            if (AwardInfo.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            iRet = srcBuf.readUInt8(ref this.bContentType);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // The tag is read before the content; reversing the order would decode the content
            // with the previous tag.
            Int64 bContentTypeValue = this.bContentType;
            iRet = this.stContent.unpack(bContentTypeValue, ref srcBuf, cutVer);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            return iRet;
        }

        public byte bContentType;       // ENMAWARDCONTENTTYPE
        public AwardContent stContent;
    }
}
