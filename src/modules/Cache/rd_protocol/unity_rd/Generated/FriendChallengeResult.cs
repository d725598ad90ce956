/*
 * Packs and unpacks a fixed 13-byte record in this order: a four-byte friend identifier, a
 * one-byte outcome and two four-byte award amounts. Its only version is 1, so no field is
 * conditional.
 */
using tsf4g_tdr_csharp;

namespace Protocol {
public class FriendChallengeResult
{
	public uint dwFriendUID;
	/// <summary>
	/// This is copied as a raw byte; neither pack nor unpack limits it to 0 or 1.
	/// </summary>
	public byte bWin;
	public uint dwMyAwardGold;
	public uint dwFriendAwardGold;

	public FriendChallengeResult()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;


	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		return iRet;
	}
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf,uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// Both 0 and any value above 1 become 1, so the bytes written never depend on the caller's
		// version.
		if( 0 == cutVer || CURRVERSION < cutVer )
		{
			cutVer = CURRVERSION;
		}

		if( BASEVERSION > cutVer )
		{
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		/* pack dwFriendUID */
		iRet = destBuf.writeUInt32(dwFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack bWin */
		iRet = destBuf.writeUInt8(bWin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack dwMyAwardGold */
		iRet = destBuf.writeUInt32(dwMyAwardGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack dwFriendAwardGold */
		iRet = destBuf.writeUInt32(dwFriendAwardGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		return iRet;
	}

	/// <summary>
	/// Reads the four fields in pack's order and returns the first read error. After a failure, the
	/// fields before it keep the new values and the rest keep their old ones.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf,uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if( 0 == cutVer || CURRVERSION < cutVer )
		{
			cutVer = CURRVERSION;
		}

		if( BASEVERSION > cutVer )
		{
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		/* unpack dwFriendUID */
		iRet = srcBuf.readUInt32(ref dwFriendUID);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack bWin */
		iRet = srcBuf.readUInt8(ref bWin);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack dwMyAwardGold */
		iRet = srcBuf.readUInt32(ref dwMyAwardGold);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack dwFriendAwardGold */
		iRet = srcBuf.readUInt32(ref dwFriendAwardGold);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		return iRet;
	}

}

}
