/*
 * Holds a player's full visible profile as public fields. The partial class's pack and unpack
 * methods serialize these fields in a fixed order. The byte arrays hold zero-terminated strings,
 * and the nested objects are created up front so they can be filled in place.
 */
namespace Protocol
{
	public partial class PlayerVisibleBaseInfo
	{
		public PlayerID stID;
		public byte[] szName;
		public byte bGender;
		public uint dwMaxSingleGameScoreVehicleThisWeek;
		public uint dwMaxSingleGameScoreThisWeek;
		public byte[] szPlayerPotraitURL;
		public uint dwMaxSingleGameMileage;
		public ushort wMaxSingleGameChaCount;
		public ushort wMaxSingleGameDriftCount;
		public uint dwMaxSingleGameScore;
		public uint dwMaxSingleGameCoinCount;
		public uint dwSingleGameCount;
		public byte bPrivacyFlagLen;
		public byte[] szPrivacyFlag;
		public ulong ullExp;
		public AchievementArray stAchievementArray;
		public uint dwLastResetWeekRecordTime;
		public byte bLanguage;
		public uint dwMaxSingleGameScoreVehicleLastWeek;
		public uint dwMaxSingleGameScoreLastWeek;
		public uint dwWeekGoldCrownCount;
		public uint dwWeekSilverCrownCount;
		public uint dwWeekBronzeCrownCount;
		public uint dwLastLoginTime;
		public VehicleRefitArray stVehicleRefitDisplayInfo;
		public uint dwTotalGameTime;
		public byte bVipLevel;
		public uint dwCurRacerID;
		public PlayerDailyReportData stYesPlayerDailyReportData;
		public PlayerDailyReportData stTodayPlayerDailyReportData;

		/// <summary>
		/// A cut version is clamped to BASEVERSION..CURRVERSION. Each VERSION_ field travels only
		/// when the cut version is at least its value. For example, with cut version 5 dwCurRacerID
		/// is sent but neither daily report is.
		/// </summary>
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 7;
		public static readonly uint VERSION_dwCurRacerID = 5;
		public static readonly uint VERSION_stYesPlayerDailyReportData = 7;
		public static readonly uint VERSION_stTodayPlayerDailyReportData = 7;
	}
}// Protocol
