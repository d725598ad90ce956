/*
 * Serializes a request that carries no real data. pack and unpack only move the single byte bDummy
 * through the TDR buffer after the version check, so the message body on the wire is never empty.
 */
using tsf4g_tdr_csharp;
using ErrorType = tsf4g_tdr_csharp.TdrError.ErrorType;

namespace Protocol
{
	// CS_MSG_LBS_REQ_DEL_PLAYERPOSITION：清除自己的位置，无参数
	public class CSReqDelPlayerPositionPara
	{
		public CSReqDelPlayerPositionPara()
		{
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		/// <summary>
		/// This is the only field on the wire: one unsigned byte, written and read as is.
		/// </summary>
		public byte bDummy;
		public ErrorType construct()
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			// A cutVer of 0, or one above CURRVERSION, becomes CURRVERSION; since both versions
			// are 1 here, every input ends as 1.
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = destBuf.writeUInt8(bDummy);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			return iRet;
		}
		public ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = srcBuf.readUInt8(ref bDummy);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			return iRet;
		}
	}
}
