/*
 * Serializes a player's visible profile for a location-based list to and from TDR buffers. pack
 * writes fixed-size numbers directly. It writes each of the two strings as a UInt32 length prefix
 * followed by the string bytes and a trailing zero. It writes the privacy flags as a one-byte
 * count followed by that many bytes. unpack reads the same sequence and checks each length before
 * using it. Any failed check or non-success buffer code is returned at once, with earlier bytes or
 * fields already written.
 */
namespace Protocol
{
public class PlayerVisibleBaseInfoForLbsList
{
	public static readonly uint BASEVERSION
		 = 1;
	public static readonly uint CURRVERSION
		 = 5;
	/// <summary>
	/// dwCurRacerID is written and read only when the effective cutVer is at least 5.
	/// </summary>
	public static readonly uint VERSION_dwCurRacerID
		 = 5;
	public uint dwUID = new uint();
	/// <summary>
	/// Holds a zero-terminated byte string; pack accepts at most 127 bytes before the terminator,
	/// so the zero still fits in the 128-byte array.
	/// </summary>
	public byte[] szName = new byte[128];
	public byte bGender = new byte();
	public byte[] szPlayerPotraitURL = new byte[512];
	public uint dwMaxSingleGameScoreVehicleThisWeek = new uint();
	public uint dwMaxSingleGameScoreThisWeek = new uint();
	public ushort wLevel = new ushort();
	public byte bPrivacyFlagLen = new byte();
	/// <summary>
	/// Only the first bPrivacyFlagLen entries, at most 2, are written or read.
	/// </summary>
	public byte[] szPrivacyFlag = new byte[2];
	public byte bLanguage = new byte();
	public uint dwLastResetWeekRecordTime = new uint();
	public byte bVipLevel = new byte();
	public uint dwCurRacerID = new uint();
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

		iRet = destBuf.writeUInt32(dwUID);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		// The position before the 4 reserved bytes is remembered so that the length can be written
		// there once the string size is known.
		int iBegin4dwName = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		// Counting starts after the reserved prefix, so the prefix bytes themselves are not
		// included in the length.
		int iBasePos4dwName = destBuf.getUsedSize();
		int iStrLen4szName = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szName);
		// A length of 128 or more is refused because the array's 128 bytes must also hold the
		// terminator.
		if (iStrLen4szName >= 128)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		iRet = destBuf.writeCString(szName, iStrLen4szName);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}

		// Appends the terminator explicitly after the string bytes.
		iRet = destBuf.writeUInt8(0);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		// Example: for a three-byte name, if writeCString writes those 3 bytes, the terminator
		// makes the count 4, and 4 is written into the reserved slot at iBegin4dwName.
		int UsedSize4dwName = destBuf.getUsedSize() - iBasePos4dwName;
		iRet = destBuf.writeUInt32((uint)UsedSize4dwName, iBegin4dwName);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt8(bGender);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		int iBegin4szPlayerPotraitURL = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		int iBasePos4szPlayerPotraitURL = destBuf.getUsedSize();
		// Same prefix-and-terminator scheme as szName, with a limit of 511 bytes before the
		// terminator for the 512-byte array.
		int iStrLen4szPlayerPotraitURL = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szPlayerPotraitURL);
		if (iStrLen4szPlayerPotraitURL >= 512)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		iRet = destBuf.writeCString(szPlayerPotraitURL, iStrLen4szPlayerPotraitURL);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}

		iRet = destBuf.writeUInt8(0);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		int UsedSize4szPlayerPotraitURL = destBuf.getUsedSize() - iBasePos4szPlayerPotraitURL;
		iRet = destBuf.writeUInt32((uint)UsedSize4szPlayerPotraitURL, iBegin4szPlayerPotraitURL);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt32(dwMaxSingleGameScoreVehicleThisWeek);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt32(dwMaxSingleGameScoreThisWeek);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt16(wLevel);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt8(bPrivacyFlagLen);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		// The count byte is already in destBuf when this check fails; a count above 2 would index
		// past szPrivacyFlag.
		if (2 < bPrivacyFlagLen)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for (int i = 0; i < bPrivacyFlagLen; ++i)
		{
			iRet = destBuf.writeUInt8(szPrivacyFlag[i]);
			if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
			{
				return iRet;
			}
		}
		iRet = destBuf.writeUInt8(bLanguage);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt32(dwLastResetWeekRecordTime);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = destBuf.writeUInt8(bVipLevel);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		if (VERSION_dwCurRacerID <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwCurRacerID);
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

		iRet = srcBuf.readUInt32(ref dwUID);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		uint UsedSize4dwName = 0;
		iRet = srcBuf.readUInt32(ref UsedSize4dwName);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		// Before any string byte is copied, the prefix is checked in this order: against the bytes
		// left in srcBuf, against the 128-byte array, and against the minimum of 1 needed for the
		// terminator.
		if (UsedSize4dwName > srcBuf.getLeftSize())
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if (UsedSize4dwName > szName.GetLength(0))
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > UsedSize4dwName)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}
		iRet = srcBuf.readCString(ref szName, (int)UsedSize4dwName);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}

		// The last byte the prefix covers must be the terminator.
		if (szName[UsedSize4dwName - 1] != 0)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		// cstrlen plus one must equal the prefix, which rejects a string with an earlier zero;
		// example: a prefix of 4 with bytes 'B','o',0,0 gives 2 + 1 = 3 and fails.
		int check_str_len_4_szName = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szName) + 1;
		if (UsedSize4dwName != check_str_len_4_szName)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		iRet = srcBuf.readUInt8(ref bGender);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		uint UsedSize4szPlayerPotraitURL = 0;
		iRet = srcBuf.readUInt32(ref UsedSize4szPlayerPotraitURL);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		// Same three checks as for szName, made against the 512-byte array.
		if (UsedSize4szPlayerPotraitURL > srcBuf.getLeftSize())
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if (UsedSize4szPlayerPotraitURL > szPlayerPotraitURL.GetLength(0))
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > UsedSize4szPlayerPotraitURL)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}
		iRet = srcBuf.readCString(ref szPlayerPotraitURL, (int)UsedSize4szPlayerPotraitURL);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}

		if (szPlayerPotraitURL[UsedSize4szPlayerPotraitURL - 1] != 0)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		int check_str_len_4_szPlayerPotraitURL = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szPlayerPotraitURL) + 1;
		if (UsedSize4szPlayerPotraitURL != check_str_len_4_szPlayerPotraitURL)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		iRet = srcBuf.readUInt32(ref dwMaxSingleGameScoreVehicleThisWeek);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt32(ref dwMaxSingleGameScoreThisWeek);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt16(ref wLevel);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt8(ref bPrivacyFlagLen);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		if (2 < bPrivacyFlagLen)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		// Entries at index bPrivacyFlagLen and above keep whatever they held before.
		for (int i = 0; i < bPrivacyFlagLen; ++i)
		{
			iRet = srcBuf.readUInt8(ref szPrivacyFlag[i]);
			if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
			{
				return iRet;
			}
		}
		iRet = srcBuf.readUInt8(ref bLanguage);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt32(ref dwLastResetWeekRecordTime);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		iRet = srcBuf.readUInt8(ref bVipLevel);
		if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return iRet;
		}
		if (VERSION_dwCurRacerID <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwCurRacerID);
			if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
			{
				return iRet;
			}
		}

		else
		{
			// Reset so that an older layout does not leave a racer ID from a previous unpack.
			dwCurRacerID = 0;
		}

		return iRet;
		}

	public PlayerVisibleBaseInfoForLbsList()
	{
	}
}
}
