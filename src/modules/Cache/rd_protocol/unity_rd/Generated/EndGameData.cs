/*
 * Converts the end-of-game statistics record to and from a TDR byte stream, writing every field in
 * declaration order with fixed widths: one byte for b fields, two for w fields, and four for dw
 * and the signed i fields. Three counted arrays (up to 20 item effects, 50 checkpoint records and
 * 50 gas events) are each preceded by a one-byte count, and a nested StartGameData is always
 * included. The ten fields tagged with version 11 at the end are written and read only when the
 * resolved cut version is at least 11, so a version-10 stream is shorter. pack and unpack must
 * keep exactly the same order, since nothing on the wire marks where a field begins.
 */
using tsf4g_tdr_csharp;

namespace Protocol {
public class EndGameData
{
	/// <summary>
	/// This is the count of astItemEffectInfo entries that are transferred. Values above 20 are
	/// rejected by both pack and unpack.
	/// </summary>
	public byte bItemEffectInfoNum;
	/// <summary>
	/// The constructor gives this array a fixed capacity of 20. Only the first bItemEffectInfoNum
	/// entries are transferred, and unpack leaves the later entries as they were.
	/// </summary>
	public ItemEffectInfo[] astItemEffectInfo;
	public ushort wAccHijackTruckTime;
	public ushort wMaxHijackTruckTime;
	public ushort wDefeatFriendNum;
	public uint dwScore;
	public uint dwTotalCoinCount;
	/// <summary>
	/// This is the counter for astCheckPointStatData. The checks in pack and unpack limit it to 50,
	/// although a byte could hold up to 255.
	/// </summary>
	public byte bPassedCheckPointNum;
	public CheckPointStatData[] astCheckPointStatData;
	public uint dwLastPassedFriendUID;
	/// <summary>
	/// This is the counter for astGameAddGasEvent, with the same cap of 50 enforced in both
	/// directions.
	/// </summary>
	public byte bAddGasEventNum;
	public GameAddGasEvent[] astGameAddGasEvent;
	/// <summary>
	/// This record is always packed and unpacked with no presence flag, so it takes space on the
	/// wire even when its contents are unused.
	/// </summary>
	public StartGameData stStartGameData;
	public ushort wMaxComboChaCount;
	public ushort wCollisionCount;
	public ushort wJumpCarCount;
	/// <summary>
	/// bDriftCount is a single byte on the wire and carries at most 255, while the wDriftMilage
	/// field after it is two bytes.
	/// </summary>
	public byte bDriftCount;
	public ushort wDriftMilage;
	public uint dwDestroyedCarNum;
	public uint dwEndCountDownTime;
	public uint dwEndCountDownRealTime;
	/// <summary>
	/// The fields from iRaceLeftCount through iSecBOSS_Count2 are signed and go through
	/// writeInt32/readInt32, whereas the neighbouring dw fields use the unsigned calls. Switching a
	/// field between the two changes how the same four bytes are read back: for example, -1 read as
	/// unsigned becomes 4294967295.
	/// </summary>
	public int iRaceLeftCount;
	public int iRaceRightCount;
	public int iRaceJumpCount;
	public int iJumpUpMax;
	public int iSpeedDebuffMax;
	public int iSpeedDebuffMin;
	public int iRaceSpeedUpMax;
	public int iRaceSpeedUpTime;
	public int iJumpUpTotalTime;
	public int iRaceFCMin;
	public int iSecSR_MinRange;
	public int iSecSR_MaxRange;
	public int iSecSR_Score;
	public int iSecSR_Count1;
	public int iSecSR_Count2;
	public int iSecBOSS_MinRange;
	public int iSecBOSS_MaxRange;
	public int iSecBOSS_Count1;
	public int iSecBOSS_Count2;
	public uint dwTotalHelicopterTime;
	public uint dwTotalAwardStageTime;
	public uint dwMinAwardStageInterval;
	public uint dwTotalNoConsumeTime;
	public uint dwTotalNoConsumeTimeEx;
	/// <summary>
	/// This field and the nine after it exist on the wire only from cut version 11 on; each one has
	/// its own VERSION_ constant.
	/// </summary>
	public uint dwRockModeMinDistance;
	public uint dwRockModeMaxTimeOnce;
	public ushort wRockModeMaxScoreOnce;
	public ushort wRockModeMaxDodgeCountOnce;
	public ushort wRockModeMaxHitCountOnce;
	public uint dwFlyModeMaxTimeOnce;
	public uint dwFlyModeMaxMilageOnce;
	public uint dwFlyModeMinMilageOnce;
	public uint dwFlyModeMaxGoldOnce;
	public uint dwFlyModeMaxScoreOnce;

	/// <summary>
	/// All three arrays are allocated at full capacity and every slot is filled, because the pack
	/// and unpack loops call methods on elements by index without null checks. Each instance
	/// therefore carries 120 element objects plus the nested StartGameData.
	/// </summary>
	public EndGameData()
	{
		astItemEffectInfo = new ItemEffectInfo[20];
		for (int i=0; i< 20; ++i )
		{
			astItemEffectInfo[i] = new ItemEffectInfo();
		}
		astCheckPointStatData = new CheckPointStatData[50];
		for (int i=0; i< 50; ++i )
		{
			astCheckPointStatData[i] = new CheckPointStatData();
		}
		astGameAddGasEvent = new GameAddGasEvent[50];
		for (int i=0; i< 50; ++i )
		{
			astGameAddGasEvent[i] = new GameAddGasEvent();
		}
		stStartGameData = new StartGameData();
	}

	/// <summary>
	/// These two constants bound the accepted cut versions: a cutVer of 0 or above 16 is treated as
	/// 16, and anything below 1 is rejected.
	/// </summary>
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 16;
	/// <summary>
	/// Each VERSION_ constant is the lowest cut version whose stream contains that field. All ten
	/// are 11, so the fields appear or disappear together. A field added later needs its own
	/// constant and a matching check in both pack and unpack.
	/// </summary>
	public static readonly uint VERSION_dwRockModeMinDistance = 11;
	public static readonly uint VERSION_dwRockModeMaxTimeOnce = 11;
	public static readonly uint VERSION_wRockModeMaxScoreOnce = 11;
	public static readonly uint VERSION_wRockModeMaxDodgeCountOnce = 11;
	public static readonly uint VERSION_wRockModeMaxHitCountOnce = 11;
	public static readonly uint VERSION_dwFlyModeMaxTimeOnce = 11;
	public static readonly uint VERSION_dwFlyModeMaxMilageOnce = 11;
	public static readonly uint VERSION_dwFlyModeMinMilageOnce = 11;
	public static readonly uint VERSION_dwFlyModeMaxGoldOnce = 11;
	public static readonly uint VERSION_dwFlyModeMaxScoreOnce = 11;



	/// <summary>
	/// Does no work and returns TDR_NO_ERROR, leaving every field and array element as it is.
	/// </summary>
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		return iRet;
	}
	/// <summary>
	/// Writes the record at the resolved cut version and stops at the first failed write, returning
	/// that error; bytes already written are not removed here. This method does not write its own
	/// version into the stream, so the reader must be given the same cut version.
	/// </summary>
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf,uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// For example, a cutVer of 0 or 20 becomes 16 and every field is written. A cutVer of 10
		// is kept, passes the BASEVERSION check, and leaves out the ten version-11 fields, 34
		// bytes in total.
		if( 0 == cutVer || CURRVERSION < cutVer )
		{
			cutVer = CURRVERSION;
		}

		if( BASEVERSION > cutVer )
		{
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		/* pack bItemEffectInfoNum */
		iRet = destBuf.writeUInt8(bItemEffectInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}


		/* pack astItemEffectInfo */
		if( 20 < bItemEffectInfoNum )
		{
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for( int i=0; i < bItemEffectInfoNum; ++i )
		{
			// Nested records receive the resolved cutVer, so their own version cut-offs line up
			// with this record's.
			iRet = astItemEffectInfo[i].pack(ref destBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
		}

		/* pack wAccHijackTruckTime */
		iRet = destBuf.writeUInt16(wAccHijackTruckTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack wMaxHijackTruckTime */
		iRet = destBuf.writeUInt16(wMaxHijackTruckTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack wDefeatFriendNum */
		iRet = destBuf.writeUInt16(wDefeatFriendNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack dwScore */
		iRet = destBuf.writeUInt32(dwScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack dwTotalCoinCount */
		iRet = destBuf.writeUInt32(dwTotalCoinCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack bPassedCheckPointNum */
		iRet = destBuf.writeUInt8(bPassedCheckPointNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}


		/* pack astCheckPointStatData */
		if( 50 < bPassedCheckPointNum )
		{
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for( int i=0; i < bPassedCheckPointNum; ++i )
		{
			iRet = astCheckPointStatData[i].pack(ref destBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
		}

		/* pack dwLastPassedFriendUID */
		iRet = destBuf.writeUInt32(dwLastPassedFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack bAddGasEventNum */
		iRet = destBuf.writeUInt8(bAddGasEventNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}


		/* pack astGameAddGasEvent */
		if( 50 < bAddGasEventNum )
		{
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for( int i=0; i < bAddGasEventNum; ++i )
		{
			iRet = astGameAddGasEvent[i].pack(ref destBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
		}

		/* pack stStartGameData */
		iRet = stStartGameData.pack(ref destBuf,cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack wMaxComboChaCount */
		iRet = destBuf.writeUInt16(wMaxComboChaCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack wCollisionCount */
		iRet = destBuf.writeUInt16(wCollisionCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack wJumpCarCount */
		iRet = destBuf.writeUInt16(wJumpCarCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack bDriftCount */
		iRet = destBuf.writeUInt8(bDriftCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack wDriftMilage */
		iRet = destBuf.writeUInt16(wDriftMilage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack dwDestroyedCarNum */
		iRet = destBuf.writeUInt32(dwDestroyedCarNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack dwEndCountDownTime */
		iRet = destBuf.writeUInt32(dwEndCountDownTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack dwEndCountDownRealTime */
		iRet = destBuf.writeUInt32(dwEndCountDownRealTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iRaceLeftCount */
		iRet = destBuf.writeInt32(iRaceLeftCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iRaceRightCount */
		iRet = destBuf.writeInt32(iRaceRightCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iRaceJumpCount */
		iRet = destBuf.writeInt32(iRaceJumpCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iJumpUpMax */
		iRet = destBuf.writeInt32(iJumpUpMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iSpeedDebuffMax */
		iRet = destBuf.writeInt32(iSpeedDebuffMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iSpeedDebuffMin */
		iRet = destBuf.writeInt32(iSpeedDebuffMin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iRaceSpeedUpMax */
		iRet = destBuf.writeInt32(iRaceSpeedUpMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iRaceSpeedUpTime */
		iRet = destBuf.writeInt32(iRaceSpeedUpTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iJumpUpTotalTime */
		iRet = destBuf.writeInt32(iJumpUpTotalTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iRaceFCMin */
		iRet = destBuf.writeInt32(iRaceFCMin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iSecSR_MinRange */
		iRet = destBuf.writeInt32(iSecSR_MinRange);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iSecSR_MaxRange */
		iRet = destBuf.writeInt32(iSecSR_MaxRange);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iSecSR_Score */
		iRet = destBuf.writeInt32(iSecSR_Score);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iSecSR_Count1 */
		iRet = destBuf.writeInt32(iSecSR_Count1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iSecSR_Count2 */
		iRet = destBuf.writeInt32(iSecSR_Count2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iSecBOSS_MinRange */
		iRet = destBuf.writeInt32(iSecBOSS_MinRange);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iSecBOSS_MaxRange */
		iRet = destBuf.writeInt32(iSecBOSS_MaxRange);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iSecBOSS_Count1 */
		iRet = destBuf.writeInt32(iSecBOSS_Count1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack iSecBOSS_Count2 */
		iRet = destBuf.writeInt32(iSecBOSS_Count2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack dwTotalHelicopterTime */
		iRet = destBuf.writeUInt32(dwTotalHelicopterTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack dwTotalAwardStageTime */
		iRet = destBuf.writeUInt32(dwTotalAwardStageTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack dwMinAwardStageInterval */
		iRet = destBuf.writeUInt32(dwMinAwardStageInterval);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack dwTotalNoConsumeTime */
		iRet = destBuf.writeUInt32(dwTotalNoConsumeTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack dwTotalNoConsumeTimeEx */
		iRet = destBuf.writeUInt32(dwTotalNoConsumeTimeEx);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}


		// Each version-11 block is tested separately against cutVer. With cutVer 11 through 16 all
		// ten fields are written; with 1 through 10 none of them are.
		if( VERSION_dwRockModeMinDistance <= cutVer  )
		{
			/* pack dwRockModeMinDistance */
			iRet = destBuf.writeUInt32(dwRockModeMinDistance);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
		}

		if( VERSION_dwRockModeMaxTimeOnce <= cutVer  )
		{
			/* pack dwRockModeMaxTimeOnce */
			iRet = destBuf.writeUInt32(dwRockModeMaxTimeOnce);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
		}

		if( VERSION_wRockModeMaxScoreOnce <= cutVer  )
		{
			/* pack wRockModeMaxScoreOnce */
			iRet = destBuf.writeUInt16(wRockModeMaxScoreOnce);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
		}

		if( VERSION_wRockModeMaxDodgeCountOnce <= cutVer  )
		{
			/* pack wRockModeMaxDodgeCountOnce */
			iRet = destBuf.writeUInt16(wRockModeMaxDodgeCountOnce);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
		}

		if( VERSION_wRockModeMaxHitCountOnce <= cutVer  )
		{
			/* pack wRockModeMaxHitCountOnce */
			iRet = destBuf.writeUInt16(wRockModeMaxHitCountOnce);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
		}

		if( VERSION_dwFlyModeMaxTimeOnce <= cutVer  )
		{
			/* pack dwFlyModeMaxTimeOnce */
			iRet = destBuf.writeUInt32(dwFlyModeMaxTimeOnce);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
		}

		if( VERSION_dwFlyModeMaxMilageOnce <= cutVer  )
		{
			/* pack dwFlyModeMaxMilageOnce */
			iRet = destBuf.writeUInt32(dwFlyModeMaxMilageOnce);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
		}

		if( VERSION_dwFlyModeMinMilageOnce <= cutVer  )
		{
			/* pack dwFlyModeMinMilageOnce */
			iRet = destBuf.writeUInt32(dwFlyModeMinMilageOnce);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
		}

		if( VERSION_dwFlyModeMaxGoldOnce <= cutVer  )
		{
			/* pack dwFlyModeMaxGoldOnce */
			iRet = destBuf.writeUInt32(dwFlyModeMaxGoldOnce);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
		}

		if( VERSION_dwFlyModeMaxScoreOnce <= cutVer  )
		{
			/* pack dwFlyModeMaxScoreOnce */
			iRet = destBuf.writeUInt32(dwFlyModeMaxScoreOnce);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
		}

		return iRet;
	}

	/// <summary>
	/// Reads fields in the same order as pack. cutVer must match the writer's cut version, or every
	/// field after the version-11 boundary is read from the wrong offset. When called from the
	/// request wrapper, cutVer is the version read from the stream.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf,uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0 is treated as the current version 16, so a caller with no version expects
		// the full record, including the version-11 fields.
		if( 0 == cutVer || CURRVERSION < cutVer )
		{
			cutVer = CURRVERSION;
		}

		if( BASEVERSION > cutVer )
		{
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		/* unpack bItemEffectInfoNum */
		iRet = srcBuf.readUInt8(ref bItemEffectInfoNum);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack astItemEffectInfo */
		if( 20 < bItemEffectInfoNum )
		{
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		// Only the first bItemEffectInfoNum elements are overwritten. For example, a count of 3
		// after an earlier count of 5 leaves elements 3 and 4 holding the older values.
		for( int i=0; i < bItemEffectInfoNum; ++i )
		{
			iRet = astItemEffectInfo[i].unpack(ref srcBuf,cutVer);
			if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
			{
				return iRet;
			}
		}

		/* unpack wAccHijackTruckTime */
		iRet = srcBuf.readUInt16(ref wAccHijackTruckTime);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack wMaxHijackTruckTime */
		iRet = srcBuf.readUInt16(ref wMaxHijackTruckTime);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack wDefeatFriendNum */
		iRet = srcBuf.readUInt16(ref wDefeatFriendNum);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack dwScore */
		iRet = srcBuf.readUInt32(ref dwScore);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack dwTotalCoinCount */
		iRet = srcBuf.readUInt32(ref dwTotalCoinCount);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack bPassedCheckPointNum */
		iRet = srcBuf.readUInt8(ref bPassedCheckPointNum);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack astCheckPointStatData */
		if( 50 < bPassedCheckPointNum )
		{
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for( int i=0; i < bPassedCheckPointNum; ++i )
		{
			iRet = astCheckPointStatData[i].unpack(ref srcBuf,cutVer);
			if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
			{
				return iRet;
			}
		}

		/* unpack dwLastPassedFriendUID */
		iRet = srcBuf.readUInt32(ref dwLastPassedFriendUID);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack bAddGasEventNum */
		iRet = srcBuf.readUInt8(ref bAddGasEventNum);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack astGameAddGasEvent */
		if( 50 < bAddGasEventNum )
		{
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for( int i=0; i < bAddGasEventNum; ++i )
		{
			iRet = astGameAddGasEvent[i].unpack(ref srcBuf,cutVer);
			if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
			{
				return iRet;
			}
		}

		/* unpack stStartGameData */
		iRet = stStartGameData.unpack(ref srcBuf,cutVer);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack wMaxComboChaCount */
		iRet = srcBuf.readUInt16(ref wMaxComboChaCount);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack wCollisionCount */
		iRet = srcBuf.readUInt16(ref wCollisionCount);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack wJumpCarCount */
		iRet = srcBuf.readUInt16(ref wJumpCarCount);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack bDriftCount */
		iRet = srcBuf.readUInt8(ref bDriftCount);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack wDriftMilage */
		iRet = srcBuf.readUInt16(ref wDriftMilage);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack dwDestroyedCarNum */
		iRet = srcBuf.readUInt32(ref dwDestroyedCarNum);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack dwEndCountDownTime */
		iRet = srcBuf.readUInt32(ref dwEndCountDownTime);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack dwEndCountDownRealTime */
		iRet = srcBuf.readUInt32(ref dwEndCountDownRealTime);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iRaceLeftCount */
		iRet = srcBuf.readInt32(ref iRaceLeftCount);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iRaceRightCount */
		iRet = srcBuf.readInt32(ref iRaceRightCount);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iRaceJumpCount */
		iRet = srcBuf.readInt32(ref iRaceJumpCount);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iJumpUpMax */
		iRet = srcBuf.readInt32(ref iJumpUpMax);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iSpeedDebuffMax */
		iRet = srcBuf.readInt32(ref iSpeedDebuffMax);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iSpeedDebuffMin */
		iRet = srcBuf.readInt32(ref iSpeedDebuffMin);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iRaceSpeedUpMax */
		iRet = srcBuf.readInt32(ref iRaceSpeedUpMax);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iRaceSpeedUpTime */
		iRet = srcBuf.readInt32(ref iRaceSpeedUpTime);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iJumpUpTotalTime */
		iRet = srcBuf.readInt32(ref iJumpUpTotalTime);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iRaceFCMin */
		iRet = srcBuf.readInt32(ref iRaceFCMin);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iSecSR_MinRange */
		iRet = srcBuf.readInt32(ref iSecSR_MinRange);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iSecSR_MaxRange */
		iRet = srcBuf.readInt32(ref iSecSR_MaxRange);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iSecSR_Score */
		iRet = srcBuf.readInt32(ref iSecSR_Score);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iSecSR_Count1 */
		iRet = srcBuf.readInt32(ref iSecSR_Count1);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iSecSR_Count2 */
		iRet = srcBuf.readInt32(ref iSecSR_Count2);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iSecBOSS_MinRange */
		iRet = srcBuf.readInt32(ref iSecBOSS_MinRange);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iSecBOSS_MaxRange */
		iRet = srcBuf.readInt32(ref iSecBOSS_MaxRange);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iSecBOSS_Count1 */
		iRet = srcBuf.readInt32(ref iSecBOSS_Count1);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack iSecBOSS_Count2 */
		iRet = srcBuf.readInt32(ref iSecBOSS_Count2);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack dwTotalHelicopterTime */
		iRet = srcBuf.readUInt32(ref dwTotalHelicopterTime);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack dwTotalAwardStageTime */
		iRet = srcBuf.readUInt32(ref dwTotalAwardStageTime);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack dwMinAwardStageInterval */
		iRet = srcBuf.readUInt32(ref dwMinAwardStageInterval);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack dwTotalNoConsumeTime */
		iRet = srcBuf.readUInt32(ref dwTotalNoConsumeTime);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack dwTotalNoConsumeTimeEx */
		iRet = srcBuf.readUInt32(ref dwTotalNoConsumeTimeEx);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}


		// When the stream predates version 11, the field is set to 0 instead of being read, so no
		// value from an earlier unpack survives. The same rule holds for each of the ten
		// version-11 fields below.
		if ( VERSION_dwRockModeMinDistance <= cutVer )
		{
			/* unpack dwRockModeMinDistance */
			iRet = srcBuf.readUInt32(ref dwRockModeMinDistance);
			if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
			{
				return iRet;
			}
		}
		else
		{
			dwRockModeMinDistance = 0;
		}

		if ( VERSION_dwRockModeMaxTimeOnce <= cutVer )
		{
			/* unpack dwRockModeMaxTimeOnce */
			iRet = srcBuf.readUInt32(ref dwRockModeMaxTimeOnce);
			if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
			{
				return iRet;
			}
		}
		else
		{
			dwRockModeMaxTimeOnce = 0;
		}

		if ( VERSION_wRockModeMaxScoreOnce <= cutVer )
		{
			/* unpack wRockModeMaxScoreOnce */
			iRet = srcBuf.readUInt16(ref wRockModeMaxScoreOnce);
			if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
			{
				return iRet;
			}
		}
		else
		{
			wRockModeMaxScoreOnce = 0;
		}

		if ( VERSION_wRockModeMaxDodgeCountOnce <= cutVer )
		{
			/* unpack wRockModeMaxDodgeCountOnce */
			iRet = srcBuf.readUInt16(ref wRockModeMaxDodgeCountOnce);
			if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
			{
				return iRet;
			}
		}
		else
		{
			wRockModeMaxDodgeCountOnce = 0;
		}

		if ( VERSION_wRockModeMaxHitCountOnce <= cutVer )
		{
			/* unpack wRockModeMaxHitCountOnce */
			iRet = srcBuf.readUInt16(ref wRockModeMaxHitCountOnce);
			if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
			{
				return iRet;
			}
		}
		else
		{
			wRockModeMaxHitCountOnce = 0;
		}

		if ( VERSION_dwFlyModeMaxTimeOnce <= cutVer )
		{
			/* unpack dwFlyModeMaxTimeOnce */
			iRet = srcBuf.readUInt32(ref dwFlyModeMaxTimeOnce);
			if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
			{
				return iRet;
			}
		}
		else
		{
			dwFlyModeMaxTimeOnce = 0;
		}

		if ( VERSION_dwFlyModeMaxMilageOnce <= cutVer )
		{
			/* unpack dwFlyModeMaxMilageOnce */
			iRet = srcBuf.readUInt32(ref dwFlyModeMaxMilageOnce);
			if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
			{
				return iRet;
			}
		}
		else
		{
			dwFlyModeMaxMilageOnce = 0;
		}

		if ( VERSION_dwFlyModeMinMilageOnce <= cutVer )
		{
			/* unpack dwFlyModeMinMilageOnce */
			iRet = srcBuf.readUInt32(ref dwFlyModeMinMilageOnce);
			if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
			{
				return iRet;
			}
		}
		else
		{
			dwFlyModeMinMilageOnce = 0;
		}

		if ( VERSION_dwFlyModeMaxGoldOnce <= cutVer )
		{
			/* unpack dwFlyModeMaxGoldOnce */
			iRet = srcBuf.readUInt32(ref dwFlyModeMaxGoldOnce);
			if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
			{
				return iRet;
			}
		}
		else
		{
			dwFlyModeMaxGoldOnce = 0;
		}

		if ( VERSION_dwFlyModeMaxScoreOnce <= cutVer )
		{
			/* unpack dwFlyModeMaxScoreOnce */
			iRet = srcBuf.readUInt32(ref dwFlyModeMaxScoreOnce);
			if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
			{
				return iRet;
			}
		}
		else
		{
			dwFlyModeMaxScoreOnce = 0;
		}

		// Returns TDR_NO_ERROR when every read succeeded. After an earlier failure, the fields
		// before the failing one already hold new values and the rest keep their old ones.
		return iRet;
	}

}

}
