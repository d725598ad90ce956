/*
 * Serializes a system broadcast as a length-prefixed, zero-terminated byte string followed by two
 * single-byte fields. pack reserves a 4-byte size slot and writes the string bytes plus a
 * terminating zero. It then goes back and fills the slot with the number of bytes actually
 * written. unpack reads that size, checks it against the remaining buffer and the 2048-byte array,
 * and then reads exactly that many bytes. It confirms the string ends at the declared size before
 * reading the trailing fields. The cut version is clamped but never changes the layout, since both
 * version constants are 1.
 */
using System;

namespace Protocol
{
    public class SystemBroadcast
    {
        public static readonly uint BASEVERSION = 1;

        public static readonly uint CURRVERSION = 1;

        public SystemBroadcast()
        {
            // The array has a fixed capacity of 2048 bytes. The text is stored as a C-style string
            // ending at the first zero byte.
            this.szContent = new byte[2048];
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType construct()
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            return iRet;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if(cutVer == 0 || SystemBroadcast.CURRVERSION < cutVer)
            {
                cutVer = SystemBroadcast.CURRVERSION;
            }

            if (SystemBroadcast.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // The position is noted and 4 bytes are reserved, so the size can be written here once
            // the string length on the wire is known.
            int szContentSizeInfoPos = 0;
            szContentSizeInfoPos = destBuf.getUsedSize();
            iRet = destBuf.reserve(4);
            if(iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            int szContentBeginPos = 0;
            szContentBeginPos = destBuf.getUsedSize();
            // cstrlen counts bytes before the first zero. A length of 2048 or more is rejected,
            // because the terminator also has to fit, which caps the text at 2047 bytes.
            int szContentLength = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(this.szContent);
            if (szContentLength >= 2048)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }

            iRet = destBuf.writeCString(this.szContent, szContentLength);
            if(iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // The terminating zero is written explicitly, and unpack requires it.
            iRet = destBuf.writeUInt8(0);
            if(iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // For the text "hi", cstrlen gives 2 and the bytes h, i, 0 are written. The size
            // patched into the reserved slot is therefore 3.
            UInt32 szContentSize = (UInt32)(destBuf.getUsedSize() - szContentBeginPos);
            iRet = destBuf.writeUInt32(szContentSize, szContentSizeInfoPos);
            if(iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // These two bytes follow the string, so their offset depends on the string length just
            // written.
            iRet = destBuf.writeUInt8(this.bLoopNum);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = destBuf.writeUInt8(this.bBroadCastType);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            return iRet;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if (cutVer == 0 || SystemBroadcast.CURRVERSION < cutVer)
            {
                cutVer = SystemBroadcast.CURRVERSION;
            }

            if (SystemBroadcast.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // The checks run in this order: the size must not exceed the remaining input, must not
            // exceed the 2048-byte array, and must be at least 1. This happens before any string
            // byte is copied.
            UInt32 szContentSize = (UInt32)0;
            iRet = srcBuf.readUInt32(ref szContentSize);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            if (szContentSize > srcBuf.getLeftSize())
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }

            if (szContentSize > this.szContent.GetLength(0))
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }

            // A size of 0 is rejected, because even an empty string carries its terminating zero.
            if (1 > szContentSize)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }

            iRet = srcBuf.readCString(ref this.szContent, (int)szContentSize);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // The last byte inside the declared size must be zero.
            if (this.szContent[szContentSize - 1] != 0)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }

            // The string must not end early. With size 3 and bytes h, 0, 0, cstrlen is 1, so 1 + 1
            // = 2 does not match 3 and a conflict is returned.
            int szContentLen = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(this.szContent);
            szContentLen = szContentLen + 1;
            if (szContentSize != szContentLen)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }

            iRet = srcBuf.readUInt8(ref this.bLoopNum);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = srcBuf.readUInt8(ref this.bBroadCastType);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            return iRet;
        }

        public byte[] szContent;
        public byte bLoopNum;
        public byte bBroadCastType;
    }
}
