/*
 * Serializes a player's base record to and from TDR buffers. pack first writes the nested
 * visible-info and current-car records, then currency and count fields. Next come a one-byte count
 * of option-flag bytes with the bytes themselves, then the single-game bonus task fields, the
 * nested show-off car list and the random item ID. unpack reads them back in the same order. The
 * cutVer passed in is clamped to this type's CURRVERSION of 7 and handed unchanged to each nested
 * record. iRandItemPara1 exists only when the effective cutVer is at least 5, and the first
 * non-success code ends the call.
 */
namespace Protocol
{
public class PlayerBaseInfo
{
	public static readonly uint BASEVERSION
		 = 1;
	public static readonly uint CURRVERSION
		 = 7;
	/// <summary>
	/// The nested records are created by the field initializers, so pack and unpack can call them
	/// without allocating.
	/// </summary>
	public PlayerVisibleBaseInfo stVisibleInfo = new PlayerVisibleBaseInfo();
	public VehicleIDInfo stCurCar = new VehicleIDInfo();
	public uint dwTire = new uint();
	public uint dwTrophy = new uint();
	public uint dwGold = new uint();
	public uint dwHonor = new uint();
	/// <summary>
	/// wCarNum and wRacerNum are written as plain values; no array on this record is sized by them.
	/// </summary>
	public ushort wCarNum = new ushort();
	public ushort wRacerNum = new ushort();
	public byte bOptionFlagLen = new byte();
	/// <summary>
	/// Only the first bOptionFlagLen bytes, at most 2, are on the wire.
	/// </summary>
	public byte[] szOptionFlag = new byte[2];
	public byte bSingleGameBonusTaskType = new byte();
	public uint dwSingleGameBonusTaskThreshold = new uint();
	public uint dwSingleGameBonusTaskAwardGold = new uint();
	public byte bSingleGameBonusTaskScoreRatio = new byte();
	public byte bSingleGameBonusTaskExpRatio = new byte();
	public ShowOffCarIDArray stShowOffCarIDArray = new ShowOffCarIDArray();
	public uint dwRandItemID = new uint();
	/// <summary>
	/// iRandItemPara1 is the last field and is present only for a cutVer of 5 and above.
	/// </summary>
	public static readonly uint VERSION_iRandItemPara1
		 = 5;
	public int iRandItemPara1 = new int();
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
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		// The nested records must stay at this position; unpack reads them at the same point.
		iRet = stVisibleInfo.pack(ref destBuf, cutVer);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = stCurCar.pack(ref destBuf, cutVer);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt32(dwTire);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt32(dwTrophy);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt32(dwGold);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt32(dwHonor);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt16(wCarNum);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt16(wRacerNum);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt8(bOptionFlagLen);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		// The count byte is already in destBuf when this check fails; a count above 2 would index
		// past szOptionFlag.
		if (2 < bOptionFlagLen)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for (int i = 0; i < bOptionFlagLen; ++i)
		{
			iRet = destBuf.writeUInt8(szOptionFlag[i]);
			if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
			{
				return iRet;
			}
		}
		iRet = destBuf.writeUInt8(bSingleGameBonusTaskType);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt32(dwSingleGameBonusTaskThreshold);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt32(dwSingleGameBonusTaskAwardGold);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt8(bSingleGameBonusTaskScoreRatio);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt8(bSingleGameBonusTaskExpRatio);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		// ShowOffCarIDArray has a CURRVERSION of 1, so the cutVer of up to 7 passed here is
		// clamped to 1 inside it.
		iRet = stShowOffCarIDArray.pack(ref destBuf, cutVer);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt32(dwRandItemID);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		// Example: a cutVer of 7 or 0 writes iRandItemPara1 as four more bytes, while a cutVer of
		// 4 ends the record at dwRandItemID.
		if (VERSION_iRandItemPara1 <= cutVer)
		{
			iRet = destBuf.writeInt32(iRandItemPara1);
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

		// Reads in exactly the order pack wrote, so any change to one method's field order must be
		// made in the other too.
		iRet = stVisibleInfo.unpack(ref srcBuf, cutVer);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = stCurCar.unpack(ref srcBuf, cutVer);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt32(ref dwTire);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt32(ref dwTrophy);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt32(ref dwGold);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt32(ref dwHonor);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt16(ref wCarNum);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt16(ref wRacerNum);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt8(ref bOptionFlagLen);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		// Checked before the loop so that a count byte from the wire cannot index past the
		// two-byte szOptionFlag.
		if (2 < bOptionFlagLen)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for (int i = 0; i < bOptionFlagLen; ++i)
		{
			// Entries beyond bOptionFlagLen keep their earlier values.
			iRet = srcBuf.readUInt8(ref szOptionFlag[i]);
			if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
			{
				return iRet;
			}
		}
		iRet = srcBuf.readUInt8(ref bSingleGameBonusTaskType);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt32(ref dwSingleGameBonusTaskThreshold);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt32(ref dwSingleGameBonusTaskAwardGold);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt8(ref bSingleGameBonusTaskScoreRatio);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt8(ref bSingleGameBonusTaskExpRatio);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = stShowOffCarIDArray.unpack(ref srcBuf, cutVer);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt32(ref dwRandItemID);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		if (VERSION_iRandItemPara1 <= cutVer)
		{
			iRet = srcBuf.readInt32(ref iRandItemPara1);
			if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
			{
				return iRet;
			}
		}

		else
		{
			// Cleared so that an older layout does not carry a value over from an earlier unpack.
			iRandItemPara1 = 0;
		}

		return iRet;
		}

	public PlayerBaseInfo()
	{
		}
}
}
