/*
 * Serializes a task description. It has three fixed fields, a title string, a description string,
 * a progress total, up to five awards, a brief description string, and a final byte. Each string
 * is encoded as a 4-byte size slot, the text bytes, and a zero byte. pack reserves the slot first
 * and fills it in once the string is written. unpack validates each size against the remaining
 * input and the destination array before copying. It then checks that the zero byte sits exactly
 * at the end. Both methods walk the fields in one fixed order, and the first error stops the walk.
 */
using System;

namespace Protocol
{
    public class TaskDescInfo
    {
        public static readonly uint BASEVERSION = 1;

        public static readonly uint CURRVERSION = 1;

        public TaskDescInfo()
        {
            // The string capacities are 64 bytes for the title and 1024 bytes each for the two
            // descriptions. Five award slots are preallocated so indexing below 5 never meets
            // null.
            this.szTitle = new byte[64];
            this.szDesc = new byte[1024];
            this.astAwardInfo = new AwardInfo[5]; for (int i = 0; i < 5; i++){ this.astAwardInfo[i] = new AwardInfo(); };
            this.szBriefDesc = new byte[1024];
        }

        /// <summary>
        /// Returns TDR_NO_ERROR and changes no field.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType construct()
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            return iRet;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if(cutVer == 0 || TaskDescInfo.CURRVERSION < cutVer)
            {
                cutVer = TaskDescInfo.CURRVERSION;
            }

            if (TaskDescInfo.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // dwID, dwDisplayVersion, and bType come first as 9 fixed bytes, ahead of any
            // variable-length data.
            iRet = destBuf.writeUInt32(this.dwID);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = destBuf.writeUInt32(this.dwDisplayVersion);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = destBuf.writeUInt8(this.bType);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // The title's size slot position is recorded and reserved. It is filled in only after
            // the title bytes are written.
            int szTitleSizeInfoPos = 0;
            szTitleSizeInfoPos = destBuf.getUsedSize();
            iRet = destBuf.reserve(4);
            if(iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            int szTitleBeginPos = 0;
            szTitleBeginPos = destBuf.getUsedSize();
            int szTitleLength = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(this.szTitle);
            // The title is limited to 63 bytes so that the zero terminator fits within the 64-byte
            // array.
            if (szTitleLength >= 64)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }

            // Only the bytes before the first zero are copied. The explicit zero written next
            // becomes the terminator on the wire.
            iRet = destBuf.writeCString(this.szTitle, szTitleLength);
            if(iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = destBuf.writeUInt8(0);
            if(iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // The title "Run" gives a length of 3 and writes R, u, n, 0. The slot then receives
            // size 4.
            UInt32 szTitleSize = (UInt32)(destBuf.getUsedSize() - szTitleBeginPos);
            iRet = destBuf.writeUInt32(szTitleSize, szTitleSizeInfoPos);
            if(iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // The description uses the same scheme as the title, allowing up to 1023 text bytes.
            int szDescSizeInfoPos = 0;
            szDescSizeInfoPos = destBuf.getUsedSize();
            iRet = destBuf.reserve(4);
            if(iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            int szDescBeginPos = 0;
            szDescBeginPos = destBuf.getUsedSize();
            int szDescLength = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(this.szDesc);
            if (szDescLength >= 1024)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }

            iRet = destBuf.writeCString(this.szDesc, szDescLength);
            if(iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = destBuf.writeUInt8(0);
            if(iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            UInt32 szDescSize = (UInt32)(destBuf.getUsedSize() - szDescBeginPos);
            iRet = destBuf.writeUInt32(szDescSize, szDescSizeInfoPos);
            if(iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // dwTotalProgress and the award count come after the description, so their offsets
            // shift with both string lengths.
            iRet = destBuf.writeUInt32(this.dwTotalProgress);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = destBuf.writeUInt8(this.bAwardNum);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // The count byte is already written when a count above 5 is rejected, so on this error
            // destBuf holds a partial record.
            if (5 < this.bAwardNum)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }

            // Only the first bAwardNum awards are packed. For example, a count of 2 writes
            // astAwardInfo[0] and [1].
            for (int i = 0; i < this.bAwardNum; ++i)
            {
                iRet = this.astAwardInfo[i].pack(ref destBuf, cutVer);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }

            }

            // The brief description follows the awards, so where it starts depends on how many
            // awards were packed and how large each one is.
            int szBriefDescSizeInfoPos = 0;
            szBriefDescSizeInfoPos = destBuf.getUsedSize();
            iRet = destBuf.reserve(4);
            if(iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            int szBriefDescBeginPos = 0;
            szBriefDescBeginPos = destBuf.getUsedSize();
            int szBriefDescLength = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(this.szBriefDesc);
            // As with the description, a brief description of up to 1023 bytes is accepted.
            if (szBriefDescLength >= 1024)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }

            iRet = destBuf.writeCString(this.szBriefDesc, szBriefDescLength);
            if(iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = destBuf.writeUInt8(0);
            if(iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            UInt32 szBriefDescSize = (UInt32)(destBuf.getUsedSize() - szBriefDescBeginPos);
            iRet = destBuf.writeUInt32(szBriefDescSize, szBriefDescSizeInfoPos);
            if(iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // bProgressOccasion is the last byte of the record.
            iRet = destBuf.writeUInt8(this.bProgressOccasion);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            return iRet;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if (cutVer == 0 || TaskDescInfo.CURRVERSION < cutVer)
            {
                cutVer = TaskDescInfo.CURRVERSION;
            }

            if (TaskDescInfo.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // unpack reads the three fixed fields in the same order pack wrote them.
            iRet = srcBuf.readUInt32(ref this.dwID);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = srcBuf.readUInt32(ref this.dwDisplayVersion);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = srcBuf.readUInt8(ref this.bType);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // The title size slot is read first, and each check below runs before any title byte
            // is copied.
            UInt32 szTitleSize = (UInt32)0;
            iRet = srcBuf.readUInt32(ref szTitleSize);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // The declared size must fit in the bytes left in srcBuf.
            if (szTitleSize > srcBuf.getLeftSize())
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }

            // The declared size must also fit in the 64-byte title array, so at most 64 bytes
            // including the terminator are accepted.
            if (szTitleSize > this.szTitle.GetLength(0))
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }

            // A size of 0 is rejected, because the terminator always takes at least one byte.
            if (1 > szTitleSize)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }

            iRet = srcBuf.readCString(ref this.szTitle, (int)szTitleSize);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // The byte at the end of the declared size must be zero.
            if (this.szTitle[szTitleSize - 1] != 0)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }

            // The terminator must be the first zero byte. With size 4 and bytes R, 0, n, 0,
            // cstrlen is 1, so 1 + 1 = 2 does not match 4 and a conflict is returned.
            int szTitleLen = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(this.szTitle);
            szTitleLen = szTitleLen + 1;
            if (szTitleSize != szTitleLen)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }

            // The description goes through the same size, capacity, terminator, and length checks
            // as the title, against its 1024-byte array.
            UInt32 szDescSize = (UInt32)0;
            iRet = srcBuf.readUInt32(ref szDescSize);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            if (szDescSize > srcBuf.getLeftSize())
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }

            if (szDescSize > this.szDesc.GetLength(0))
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }

            if (1 > szDescSize)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }

            iRet = srcBuf.readCString(ref this.szDesc, (int)szDescSize);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            if (this.szDesc[szDescSize - 1] != 0)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }

            int szDescLen = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(this.szDesc);
            szDescLen = szDescLen + 1;
            if (szDescSize != szDescLen)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }

            iRet = srcBuf.readUInt32(ref this.dwTotalProgress);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // The award count is read and capped at 5 before any award is unpacked.
            iRet = srcBuf.readUInt8(ref this.bAwardNum);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            if (5 < this.bAwardNum)
            {
                // On this error bAwardNum keeps the out-of-range value that was read.
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }

            // Award slots at or beyond the count are not read and keep their earlier contents.
            for (int i = 0; i < this.bAwardNum; ++i)
            {
                iRet = this.astAwardInfo[i].unpack(ref srcBuf, cutVer);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }

            }

            // The brief description is validated the same way against its own 1024-byte array.
            UInt32 szBriefDescSize = (UInt32)0;
            iRet = srcBuf.readUInt32(ref szBriefDescSize);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            if (szBriefDescSize > srcBuf.getLeftSize())
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }

            if (szBriefDescSize > this.szBriefDesc.GetLength(0))
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }

            if (1 > szBriefDescSize)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }

            iRet = srcBuf.readCString(ref this.szBriefDesc, (int)szBriefDescSize);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            if (this.szBriefDesc[szBriefDescSize - 1] != 0)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }

            int szBriefDescLen = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(this.szBriefDesc);
            szBriefDescLen = szBriefDescLen + 1;
            if (szBriefDescSize != szBriefDescLen)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }

            // This final byte completes the record. Any bytes after it in srcBuf are left unread.
            iRet = srcBuf.readUInt8(ref this.bProgressOccasion);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            return iRet;
        }

        /// <summary>
        /// The three byte arrays hold zero-terminated text. bAwardNum says how many entries of
        /// astAwardInfo are meaningful.
        /// </summary>
        public UInt32 dwID;
        public UInt32 dwDisplayVersion;
        public byte bType;
        public byte[] szTitle;
        public byte[] szDesc;
        public UInt32 dwTotalProgress;
        public byte bAwardNum;
        public AwardInfo[] astAwardInfo;
        public byte[] szBriefDesc;
        public byte bProgressOccasion;
    }
}
