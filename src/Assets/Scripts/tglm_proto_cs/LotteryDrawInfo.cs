/*
 * Serializes one lottery-draw record to and from a TDR byte buffer, with the layout chosen by a
 * cut version. Both pack and unpack first clamp cutVer into the range BASEVERSION to CURRVERSION.
 * They then process three fixed fields, and after those three fields that are present only when
 * cutVer reaches their VERSION_ constant. Writer and reader must pass the same effective cutVer,
 * or they will disagree on where the record ends. Each step stops on the first buffer error and
 * returns that error unchanged.
 */
using System;

namespace Protocol
{
    public class LotteryDrawInfo
    {
        /// <summary>
        /// BASEVERSION and CURRVERSION bound the cut versions this type accepts; cutVer is pulled
        /// into this window before any byte moves.
        /// </summary>
        public static readonly uint BASEVERSION = 1;

        public static readonly uint CURRVERSION = 16;
        /// <summary>
        /// Each VERSION_ constant is the lowest cutVer at which its field appears on the wire. All
        /// three equal CURRVERSION (16), so a cutVer from 1 to 15 leaves all three out.
        /// </summary>
        public static readonly uint VERSION_dwConsumeLuckPoint = 16;
        public static readonly uint VERSION_dwConsumeFriends = 16;
        public static readonly uint VERSION_bFriendsLotteryTaken = 16;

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

            // A cutVer of 0 means "current", and any value above 16 is capped. For example, 0
            // becomes 16, 20 becomes 16, and 15 stays 15.
            if(cutVer == 0 || LotteryDrawInfo.CURRVERSION < cutVer)
            {
                cutVer = LotteryDrawInfo.CURRVERSION;
            }

            if (LotteryDrawInfo.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // The first three fields are written at every cut version. A failing write returns at
            // once, so any bytes written before it stay in destBuf.
            iRet = destBuf.writeUInt8(this.bDrawNum);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = destBuf.writeUInt32(this.dwConsumeTrophy);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = destBuf.writeUInt32(this.dwConsumeGold);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // At cutVer 16 the record is 1+4+4+4+4+1 = 18 bytes. At cutVer 15 these three
            // version-gated writes are skipped, leaving 9 bytes.
            if (LotteryDrawInfo.VERSION_dwConsumeLuckPoint <= cutVer)
            {
                iRet = destBuf.writeUInt32(this.dwConsumeLuckPoint);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }

            if (LotteryDrawInfo.VERSION_dwConsumeFriends <= cutVer)
            {
                iRet = destBuf.writeUInt32(this.dwConsumeFriends);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }

            if (LotteryDrawInfo.VERSION_bFriendsLotteryTaken <= cutVer)
            {
                iRet = destBuf.writeUInt8(this.bFriendsLotteryTaken);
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

            // The same clamp as in pack, so a reader given cutVer 0 expects the full 18-byte
            // layout.
            if (cutVer == 0 || LotteryDrawInfo.CURRVERSION < cutVer)
            {
                cutVer = LotteryDrawInfo.CURRVERSION;
            }

            if (LotteryDrawInfo.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            iRet = srcBuf.readUInt8(ref this.bDrawNum);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = srcBuf.readUInt32(ref this.dwConsumeTrophy);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = srcBuf.readUInt32(ref this.dwConsumeGold);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // This mirrors pack field for field and in the same order, because the reader consumes
            // bytes strictly in sequence.
            if (LotteryDrawInfo.VERSION_dwConsumeLuckPoint <= cutVer)
            {
                iRet = srcBuf.readUInt32(ref this.dwConsumeLuckPoint);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }
            else
            {
                // A field that is absent at this cutVer is reset to 0, so a value from an earlier
                // unpack into the same object does not survive.
                this.dwConsumeLuckPoint = 0;
            }

            if (LotteryDrawInfo.VERSION_dwConsumeFriends <= cutVer)
            {
                iRet = srcBuf.readUInt32(ref this.dwConsumeFriends);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }
            else
            {
                this.dwConsumeFriends = 0;
            }

            if (LotteryDrawInfo.VERSION_bFriendsLotteryTaken <= cutVer)
            {
                iRet = srcBuf.readUInt8(ref this.bFriendsLotteryTaken);
                if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    return iRet;
                }
            }
            else
            {
                this.bFriendsLotteryTaken = 0;
            }

            return iRet;
        }

        /// <summary>
        /// Each byte field takes 1 byte on the wire and each UInt32 takes 4.
        /// </summary>
        public byte bDrawNum;
        public UInt32 dwConsumeTrophy;
        public UInt32 dwConsumeGold;
        public UInt32 dwConsumeLuckPoint;
        public UInt32 dwConsumeFriends;
        public byte bFriendsLotteryTaken;
    }
}
