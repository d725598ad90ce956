/*
 * Defines two message records that copy themselves field by field into a TdrWriteBuf with pack and
 * back out of a TdrReadBuf with unpack, in one fixed order, so the bytes one side writes match
 * what the other side reads. Both methods first clamp the requested cut version to the type's
 * CURRVERSION. They stop at the first call that does not return TDR_NO_ERROR and return that code,
 * leaving bytes already written or fields already read in place. ClientFriendInfo nests a
 * friend-list visible-info record and packs it first, with the same cut version.
 */
namespace Protocol
{
public class FriendChallengeData
{
	/// <summary>
	/// BASEVERSION and CURRVERSION bound the cut versions that pack and unpack accept; a cutVer of
	/// 0, or one above CURRVERSION, is treated as CURRVERSION.
	/// </summary>
	public static readonly uint BASEVERSION
		 = 1;
	public static readonly uint CURRVERSION
		 = 5;
	/// <summary>
	/// dwRacerID is on the wire only when the effective cutVer is at least this value, 5.
	/// </summary>
	public static readonly uint VERSION_dwRacerID
		 = 5;
	public uint dwScore = new uint();
	public uint dwTime = new uint();
	public uint dwVehicleID = new uint();
	public uint dwRacerID = new uint();
	/// <summary>
	/// Changes no field and always returns TDR_NO_ERROR.
	/// </summary>
	public tsf4g_tdr_csharp.TdrError.ErrorType construct()
	{
		tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
		return iRet;
		}



	public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
	{
		tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
		// Example: a cutVer of 0 or 9 becomes 5, while a cutVer of 3 is kept as it is.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		iRet = destBuf.writeUInt32(dwScore);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt32(dwTime);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt32(dwVehicleID);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		// With cutVer 5 the record is four UInt32 values, 16 bytes; with cutVer 1 to 4 dwRacerID
		// is left out and it is 12 bytes, so the reader must use the same cutVer as the writer.
		if (VERSION_dwRacerID <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwRacerID);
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
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		iRet = srcBuf.readUInt32(ref dwScore);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt32(ref dwTime);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt32(ref dwVehicleID);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		if (VERSION_dwRacerID <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwRacerID);
			if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
			{
				return iRet;
			}
		}

		else
		{
			// An older layout carries no racer ID, so it is reset to 0 rather than keeping the
			// value from an earlier unpack.
			dwRacerID = 0;
		}

		return iRet;
		}

	public FriendChallengeData()
	{
		}
}
public class ClientFriendInfo
{
	public static readonly uint BASEVERSION
		 = 1;
	public static readonly uint CURRVERSION
		 = 7;
	public PlayerVisibleBaseInfoForFriendList stVisibleInfo = new PlayerVisibleBaseInfoForFriendList();
	/// <summary>
	/// wTimeToNextGift, bFriendFundStatus and dwFriendFundGoldNum follow the nested record as 2, 1
	/// and 4 bytes; none of them is version-gated.
	/// </summary>
	public ushort wTimeToNextGift = new ushort();
	public byte bFriendFundStatus = new byte();
	public uint dwFriendFundGoldNum = new uint();
	public tsf4g_tdr_csharp.TdrError.ErrorType construct()
	{
		tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
		return iRet;
		}



	public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
	{
		tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
		// CURRVERSION here is 7, so a cutVer of 0 reaches the nested stVisibleInfo as 7.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		// The nested record is written before the scalar fields, and unpack reads it at the same
		// position.
		iRet = stVisibleInfo.pack(ref destBuf, cutVer);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt16(wTimeToNextGift);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt8(bFriendFundStatus);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt32(dwFriendFundGoldNum);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		return iRet;
		}



	public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
	{
		tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		// Reads the nested record first, matching the order pack used.
		iRet = stVisibleInfo.unpack(ref srcBuf, cutVer);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt16(ref wTimeToNextGift);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt8(ref bFriendFundStatus);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt32(ref dwFriendFundGoldNum);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}

		return iRet;
		}

	public ClientFriendInfo()
	{
		}
}
}
