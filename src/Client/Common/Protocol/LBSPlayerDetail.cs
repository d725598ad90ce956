/*
 * Serializes one entry of the nearby-player list: the player's visible info, then an LBSPlayerPos
 * holding the distance, then the one-byte bRemainSendMsgNum. CURRVERSION is 5 here, so the clamped
 * cutVer passed to the nested pack and unpack calls can exceed 1, and each nested type applies its
 * own clamp on top.
 */
using tsf4g_tdr_csharp;
using ErrorType = tsf4g_tdr_csharp.TdrError.ErrorType;

namespace Protocol
{
	// 周边玩家列表的一项
	public class LBSPlayerDetail
	{
		public LBSPlayerDetail()
		{
			stPlayerVisibleBaseInfoForLbsList = new PlayerVisibleBaseInfoForLbsList();
			stLBSPlayerPos = new LBSPlayerPos();
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 5;
		public PlayerVisibleBaseInfoForLbsList stPlayerVisibleBaseInfoForLbsList;
		public LBSPlayerPos stLBSPlayerPos;
		/// <summary>
		/// A single unsigned byte, so values run from 0 to 255.
		/// </summary>
		public byte bRemainSendMsgNum;
		public ErrorType construct()
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			// Example: cutVer 0 or 9 becomes 5, while cutVer 3 is kept and passed on as 3;
			// LBSPlayerPos, whose CURRVERSION is 1, then clamps 3 down to 1 itself.
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = stPlayerVisibleBaseInfoForLbsList.pack(ref destBuf, cutVer);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = stLBSPlayerPos.pack(ref destBuf, cutVer);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeUInt8(bRemainSendMsgNum);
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
			iRet = stPlayerVisibleBaseInfoForLbsList.unpack(ref srcBuf, cutVer);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = stLBSPlayerPos.unpack(ref srcBuf, cutVer);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = srcBuf.readUInt8(ref bRemainSendMsgNum);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			return iRet;
		}
	}
}
