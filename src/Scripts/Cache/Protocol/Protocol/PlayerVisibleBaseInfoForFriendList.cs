/*
 * Holds the smaller player profile used for friend lists. The partial class's pack and unpack
 * methods serialize it in a fixed order. bHasTodayPlayerDailyReportData decides whether
 * stTodayPlayerDailyReportData is carried at all.
 */
namespace Protocol
{
	public partial class PlayerVisibleBaseInfoForFriendList
	{
		public uint dwUID;
		public byte[] szName;
		public byte[] szPlayerPotraitURL;
		public byte bGender;
		public uint dwMaxSingleGameScoreVehicleThisWeek;
		public uint dwMaxSingleGameScoreThisWeek;
		public byte bPrivacyFlagLen;
		public byte[] szPrivacyFlag;
		public ushort wLevel;
		public uint dwLastResetWeekRecordTime;
		public byte bLanguage;
		public uint dwMaxSingleGameScoreVehicleLastWeek;
		public uint dwMaxSingleGameScoreLastWeek;
		public uint dwLastLoginTime;
		public byte bVipLevel;
		public uint dwCurRacerID;
		public PlayerDailyReportData stYesPlayerDailyReportData;
		/// <summary>
		/// Presence flag: only the value 1 makes pack write, and unpack read, the today report that
		/// follows. Any other value leaves it out.
		/// </summary>
		public byte bHasTodayPlayerDailyReportData;
		public PlayerDailyReportData stTodayPlayerDailyReportData;

		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 7;
		public static readonly uint VERSION_dwCurRacerID = 5;
		public static readonly uint VERSION_stYesPlayerDailyReportData = 7;
		public static readonly uint VERSION_bHasTodayPlayerDailyReportData = 7;
		public static readonly uint VERSION_stTodayPlayerDailyReportData = 7;
	}
}// Protocol
