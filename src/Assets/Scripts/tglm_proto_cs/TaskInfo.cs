/*
 * Serializes one task's state as a fixed sequence of integers. There are two UInt32s, then two
 * bytes, then four UInt32s. pack and unpack clamp cutVer and then move the fields in the same
 * order, stopping at the first buffer error and returning it unchanged. No field depends on the
 * cut version, so every call produces or expects the same 22-byte layout. The two methods share
 * nothing beyond the object's fields.
 */
using System;

namespace Protocol
{
    public class TaskInfo
    {
        public static readonly uint BASEVERSION = 1;

        /// <summary>
        /// CURRVERSION equals BASEVERSION, so every cutVer is clamped to 1. For example, 0 becomes
        /// 1 and 5 becomes 1.
        /// </summary>
        public static readonly uint CURRVERSION = 1;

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

            if(cutVer == 0 || TaskInfo.CURRVERSION < cutVer)
            {
                cutVer = TaskInfo.CURRVERSION;
            }

            if (TaskInfo.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // The record is 4 + 1 + 1 + 4 + 4 + 4 + 4 = 22 bytes. A write failure returns at once,
            // leaving any earlier bytes in destBuf.
            iRet = destBuf.writeUInt32(this.dwID);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = destBuf.writeUInt8(this.bVersion);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = destBuf.writeUInt8(this.bStatus);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = destBuf.writeUInt32(this.dwProgress);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // The three time fields follow dwProgress in the order start, last update, finish.
            // unpack relies on that same order.
            iRet = destBuf.writeUInt32(this.dwStartTime);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = destBuf.writeUInt32(this.dwLastUpdateTime);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = destBuf.writeUInt32(this.dwFinishTime);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            return iRet;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if (cutVer == 0 || TaskInfo.CURRVERSION < cutVer)
            {
                cutVer = TaskInfo.CURRVERSION;
            }

            if (TaskInfo.BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // The reads mirror pack exactly. Reading the two single bytes in a different position
            // would shift every later UInt32.
            iRet = srcBuf.readUInt32(ref this.dwID);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = srcBuf.readUInt8(ref this.bVersion);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = srcBuf.readUInt8(ref this.bStatus);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = srcBuf.readUInt32(ref this.dwProgress);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = srcBuf.readUInt32(ref this.dwStartTime);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            iRet = srcBuf.readUInt32(ref this.dwLastUpdateTime);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            // If srcBuf ends before dwFinishTime, the fields read earlier keep their new values
            // while this one is left as it was.
            iRet = srcBuf.readUInt32(ref this.dwFinishTime);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                return iRet;
            }

            return iRet;
        }

        /// <summary>
        /// Byte is the same type as byte. bVersion and bStatus each take one byte on the wire.
        /// </summary>
        public UInt32 dwID;
        public Byte bVersion;
        public Byte bStatus;
        public UInt32 dwProgress;
        public UInt32 dwStartTime;
        public UInt32 dwLastUpdateTime;
        public UInt32 dwFinishTime;
    }
}
