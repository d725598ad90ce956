/*
 * Serializes one observed cell record as five signed 32-bit integers in a fixed order: iCellId,
 * iMcc, iMnc, iLac, iRssi. pack and unpack walk the fields in that same order and stop at the
 * first buffer error. After a failed call, earlier fields may already be written or read while
 * later ones are left untouched.
 */
using tsf4g_tdr_csharp;
using ErrorType = tsf4g_tdr_csharp.TdrError.ErrorType;

namespace Protocol
{
	// 终端看到的一个基站
	public class LBSCell
	{
		public LBSCell()
		{
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		/// <summary>
		/// Field declaration order does not set the wire order; the order of calls in pack and
		/// unpack does, and those two methods must change together.
		/// </summary>
		public int iCellId;
		public int iMcc;
		public int iMnc;
		public int iLac;
		public int iRssi;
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
			iRet = destBuf.writeInt32(iCellId);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeInt32(iMcc);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeInt32(iMnc);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeInt32(iLac);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeInt32(iRssi);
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
			// The reads mirror pack exactly; any field added to one method must be added at the
			// same position in the other, or every later value shifts.
			iRet = srcBuf.readInt32(ref iCellId);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = srcBuf.readInt32(ref iMcc);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = srcBuf.readInt32(ref iMnc);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = srcBuf.readInt32(ref iLac);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = srcBuf.readInt32(ref iRssi);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			return iRet;
		}
	}
}
