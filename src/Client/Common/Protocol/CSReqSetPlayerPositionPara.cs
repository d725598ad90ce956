/*
 * Makes one SSPositionInfo the whole body of the set-position request. pack and unpack add nothing
 * beyond the version clamp: they hand the same buffer and the clamped cutVer to the nested
 * position info and return its error code unchanged.
 */
using tsf4g_tdr_csharp;
using ErrorType = tsf4g_tdr_csharp.TdrError.ErrorType;

namespace Protocol
{
	// CS_MSG_LBS_REQ_SET_PLAYERPOSITION
	public class CSReqSetPlayerPositionPara
	{
		public CSReqSetPlayerPositionPara()
		{
			// Created here so pack and unpack can call into it at once; if this field were null,
			// both calls would throw.
			stPositionInfo = new SSPositionInfo();
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public SSPositionInfo stPositionInfo;
		public ErrorType construct()
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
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
			iRet = stPositionInfo.pack(ref destBuf, cutVer);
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
			iRet = stPositionInfo.unpack(ref srcBuf, cutVer);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			return iRet;
		}
	}
}
