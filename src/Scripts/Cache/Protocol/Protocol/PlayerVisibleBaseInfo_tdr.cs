/*
 * Converts a full player profile to and from a TDR byte buffer. pack and unpack share one field
 * order, which differs from the friend-list layout: gender and this week's scores sit between the
 * name and the portrait URL. Both methods pass the clamped cut version down to every nested
 * object, so the whole tree follows one layout. Both stop at the first failing call and return its
 * error code. Fields added in version 5 and 7 are written only for a high enough cut version, and
 * on older input they are read back as defaults.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
	public partial class PlayerVisibleBaseInfo
	{
		/// <summary>
		/// Every nested object and array is allocated here. pack and unpack then work on them in
		/// place and never allocate. The array sizes fix the string limits checked below.
		/// </summary>
		public PlayerVisibleBaseInfo()
		{
			stID = new PlayerID();
			szName = new byte[128];
			szPlayerPotraitURL = new byte[512];
			szPrivacyFlag = new byte[2];
			stAchievementArray = new AchievementArray();
			stVehicleRefitDisplayInfo = new VehicleRefitArray();
			stYesPlayerDailyReportData = new PlayerDailyReportData();
			stTodayPlayerDailyReportData = new PlayerDailyReportData();
		}

		/// <summary>
		/// Changes no field and always reports success.
		/// </summary>
		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			return ret;
		}

		/// <summary>
		/// Writes the fields in the fixed order shared with unpack. If a call fails partway, the
		/// buffer keeps the bytes already written and the error is returned.
		/// </summary>
		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			// A cut version of 0, or one above 7, selects the newest layout. A cut version in
			// between keeps its value and drops the fields newer than it.
			if (0 == cutVer || CURRVERSION < cutVer)
				cutVer = CURRVERSION;
			if (cutVer < BASEVERSION)
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			// The player id is nested, and it is packed with the same cut version so its own
			// versioned fields match this one's.
			ret = stID.pack(ref destBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// The name's length prefix is not known yet, so 4 bytes are reserved and their offset
			// is saved for patching once the characters and terminator are written.
			int this_sizeinfo_szName = destBuf.getUsedSize();
			ret = destBuf.reserve(4);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			int this_cursize_szName = destBuf.getUsedSize();
			// The name may have at most 127 characters so it and its terminator fit the 128-byte
			// array.
			int this_count_szName = TdrTypeUtil.cstrlen(this.szName);
			if (this_count_szName >= 128)
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			ret = destBuf.writeCString(this.szName, this_count_szName);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// The prefix counts the characters plus the terminator. For example, "Bo" yields 3,
			// which is written into the slot reserved earlier.
			int this_size_szName = destBuf.getUsedSize() - this_cursize_szName;
			ret = destBuf.writeUInt32((uint)this_size_szName, this_sizeinfo_szName);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// Gender and this week's scores come before the portrait URL here. Friend-list data is
			// not laid out the same way, so the two classes cannot read each other's bytes.
			ret = destBuf.writeUInt8(this.bGender);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwMaxSingleGameScoreVehicleThisWeek);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwMaxSingleGameScoreThisWeek);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// The portrait URL uses the same reserve, write, terminate and patch steps as the
			// name, with a limit of 511 characters.
			int this_sizeinfo_szPlayerPotraitURL = destBuf.getUsedSize();
			ret = destBuf.reserve(4);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			int this_cursize_szPlayerPotraitURL = destBuf.getUsedSize();
			int this_count_szPlayerPotraitURL = TdrTypeUtil.cstrlen(this.szPlayerPotraitURL);
			if (this_count_szPlayerPotraitURL >= 512)
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			ret = destBuf.writeCString(this.szPlayerPotraitURL, this_count_szPlayerPotraitURL);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			int this_size_szPlayerPotraitURL = destBuf.getUsedSize() - this_cursize_szPlayerPotraitURL;
			ret = destBuf.writeUInt32((uint)this_size_szPlayerPotraitURL, this_sizeinfo_szPlayerPotraitURL);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwMaxSingleGameMileage);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt16(this.wMaxSingleGameChaCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt16(this.wMaxSingleGameDriftCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwMaxSingleGameScore);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwMaxSingleGameCoinCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwSingleGameCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt8(this.bPrivacyFlagLen);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// The flag count has already been written. A count above the 2-byte array's size stops
			// packing with TDR_ERR_REFER_SURPASS_COUNT.
			if (2 < this.bPrivacyFlagLen)
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			for (int i0 = 0; i0 < this.bPrivacyFlagLen; ++i0)
			{
			ret = destBuf.writeUInt8(this.szPrivacyFlag[i0]);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			}
			ret = destBuf.writeUInt64(this.ullExp);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// The achievement array writes its own bytes at this point in the stream, using the
			// same cut version.
			ret = stAchievementArray.pack(ref destBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwLastResetWeekRecordTime);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt8(this.bLanguage);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwMaxSingleGameScoreVehicleLastWeek);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwMaxSingleGameScoreLastWeek);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwWeekGoldCrownCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwWeekSilverCrownCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwWeekBronzeCrownCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwLastLoginTime);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// The vehicle refit info is packed by its own class and sits between the login time
			// and the total game time.
			ret = stVehicleRefitDisplayInfo.pack(ref destBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwTotalGameTime);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt8(this.bVipLevel);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// Present from version 5. For cut versions 1 to 4 these 4 bytes are skipped entirely.
			if (VERSION_dwCurRacerID <= cutVer)
			{
				ret = destBuf.writeUInt32(this.dwCurRacerID);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			}
			// Unlike the friend-list form, this layout has no presence flag. From version 7 both
			// daily reports are always written.
			if (VERSION_stYesPlayerDailyReportData <= cutVer)
			{
				ret = stYesPlayerDailyReportData.pack(ref destBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			}
			if (VERSION_stTodayPlayerDailyReportData <= cutVer)
			{
				ret = stTodayPlayerDailyReportData.pack(ref destBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			}
			return ret;
		}

		/// <summary>
		/// Reads the fields in the same order pack wrote them. The cut version must match the one
		/// used when packing, or every later field is read from the wrong offset.
		/// </summary>
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			if (0 == cutVer || CURRVERSION < cutVer)
				cutVer = CURRVERSION;
			if (cutVer < BASEVERSION)
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			// The nested player id reads its own bytes first.
			ret = stID.unpack(ref srcBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// This 4-byte prefix is the name's byte count including its terminator.
			uint this_count_szName = 0;
			ret = srcBuf.readUInt32(ref this_count_szName);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// The prefix must fit in the bytes still unread and in the 128-byte array before
			// anything is copied. A count of 0 is refused because it has no room for the
			// terminator.
			if (this_count_szName > srcBuf.getLeftSize())
				return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			if (this_count_szName > this.szName.GetLength(0))
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			if (1 > this_count_szName)
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			ret = srcBuf.readCString(ref this.szName, (int)this_count_szName);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// The last byte read must be zero.
			if (0 != this.szName[this_count_szName - 1])
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			// The characters must hold no earlier zero byte. For example, a prefix of 5 over
			// "Ab\0c\0" gives a real length of 3 and fails with TDR_ERR_STR_LEN_CONFLICT.
			int szName_real_len = TdrTypeUtil.cstrlen(this.szName) + 1;
			if (this_count_szName != szName_real_len)
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			ret = srcBuf.readUInt8(ref this.bGender);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwMaxSingleGameScoreVehicleThisWeek);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwMaxSingleGameScoreThisWeek);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// The portrait URL is read after this week's scores, matching pack's order, and gets
			// the same four checks against its 512-byte array.
			uint this_count_szPlayerPotraitURL = 0;
			ret = srcBuf.readUInt32(ref this_count_szPlayerPotraitURL);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			if (this_count_szPlayerPotraitURL > srcBuf.getLeftSize())
				return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			if (this_count_szPlayerPotraitURL > this.szPlayerPotraitURL.GetLength(0))
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			if (1 > this_count_szPlayerPotraitURL)
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			ret = srcBuf.readCString(ref this.szPlayerPotraitURL, (int)this_count_szPlayerPotraitURL);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			if (0 != this.szPlayerPotraitURL[this_count_szPlayerPotraitURL - 1])
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			int szPlayerPotraitURL_real_len = TdrTypeUtil.cstrlen(this.szPlayerPotraitURL) + 1;
			if (this_count_szPlayerPotraitURL != szPlayerPotraitURL_real_len)
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			ret = srcBuf.readUInt32(ref this.dwMaxSingleGameMileage);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt16(ref this.wMaxSingleGameChaCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt16(ref this.wMaxSingleGameDriftCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwMaxSingleGameScore);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwMaxSingleGameCoinCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwSingleGameCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt8(ref this.bPrivacyFlagLen);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// A stored count above 2 is rejected before the loop, because only 2 flag slots exist.
			if (2 < this.bPrivacyFlagLen)
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			for (int i0 = 0; i0 < this.bPrivacyFlagLen; ++i0)
			{
			ret = srcBuf.readUInt8(ref this.szPrivacyFlag[i0]);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			}
			ret = srcBuf.readUInt64(ref this.ullExp);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// The achievements and, further on, the vehicle refit info are read by their own
			// classes at the same cut version.
			ret = stAchievementArray.unpack(ref srcBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwLastResetWeekRecordTime);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt8(ref this.bLanguage);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwMaxSingleGameScoreVehicleLastWeek);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwMaxSingleGameScoreLastWeek);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwWeekGoldCrownCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwWeekSilverCrownCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwWeekBronzeCrownCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwLastLoginTime);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = stVehicleRefitDisplayInfo.unpack(ref srcBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwTotalGameTime);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt8(ref this.bVipLevel);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// Data older than version 5 has no racer id, so the field is set to 0 rather than
			// keeping a previous value.
			if (VERSION_dwCurRacerID <= cutVer)
			{
				ret = srcBuf.readUInt32(ref this.dwCurRacerID);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			}
			else { this.dwCurRacerID = 0; }
			// Each daily report is read only for version 7 data. For older data it is handed to
			// its own construct instead.
			if (VERSION_stYesPlayerDailyReportData <= cutVer)
			{
				ret = stYesPlayerDailyReportData.unpack(ref srcBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			}
			else
			{
				ret = stYesPlayerDailyReportData.construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			}
			if (VERSION_stTodayPlayerDailyReportData <= cutVer)
			{
				ret = stTodayPlayerDailyReportData.unpack(ref srcBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			}
			else
			{
				ret = stTodayPlayerDailyReportData.construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			}
			return ret;
		}

	}
}// Protocol
