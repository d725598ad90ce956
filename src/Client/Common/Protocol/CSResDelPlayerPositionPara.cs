/*
 * Carries the server's answer to the delete-position request as a single PromptInfo. pack and
 * unpack clamp cutVer and then delegate the whole body to that object, so the wire layout is
 * exactly PromptInfo's layout.
 */
using tsf4g_tdr_csharp;
using ErrorType = tsf4g_tdr_csharp.TdrError.ErrorType;

namespace Protocol
{
	// CS_MSG_LBS_RES_DEL_PLAYERPOSITION
	public class CSResDelPlayerPositionPara
	{
		public CSResDelPlayerPositionPara()
		{
			// Allocated in the constructor so that a freshly built response can be unpacked into
			// without further setup.
			stResultInfo = new PromptInfo();
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public PromptInfo stResultInfo;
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
			// Errors from the nested pack come back unchanged, so callers see PromptInfo's own
			// error codes.
			iRet = stResultInfo.pack(ref destBuf, cutVer);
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
			iRet = stResultInfo.unpack(ref srcBuf, cutVer);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			return iRet;
		}
	}
}
