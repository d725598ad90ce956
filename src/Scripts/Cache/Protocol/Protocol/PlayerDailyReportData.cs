/*
 * Carries one set of daily report counters and packs them as sixteen unsigned 32-bit values in
 * declaration order; unpack reads them back in the same order. Both methods first settle the cut
 * version, then stop at the first buffer error and return it. Since BASEVERSION and CURRVERSION
 * are both 7, a caller passing a cut version from 1 to 6 gets TDR_ERR_CUTVER_TOO_SMALL instead of
 * data.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
	// 玩家每日战报（昨日/今日），PlayerVisibleBaseInfo 第7版起携带
	public class PlayerDailyReportData
	{
		/// <summary>
		/// Every counter is a uint and takes four bytes on the wire, so the whole record is 16 × 4
		/// = 64 bytes. Adding, removing or reordering a field changes the layout for both pack and
		/// unpack, and for whatever reads the other end.
		/// </summary>
		public uint dwHighestScore;
		public uint dwTotalPickGoldCount;
		public uint dwFinlishTaskCount;
		public uint dwSendHeartCount;
		public uint dwRecvHeartCount;
		public uint dwRefitVehicleCount;
		public uint dwUpgradeRacerCount;
		public uint dwDefeatFriendCount;
		public uint dwPKFriendCount;
		public uint dwWinFriendCount;
		public uint dwBePKCount;
		public uint dwPassedCarCount;
		public uint dwDestroyCarCount;
		public uint dwDestroyedHelicopterCount;
		public uint dwTotalMileageCount;
		public uint dwContinueComboMaxNum;

		/// <summary>
		/// Version 7 is both the lower and upper bound: cutVer 0 or 9 becomes 7, cutVer 7 stays 7,
		/// and cutVer 3 stays 3 and fails the BASEVERSION check.
		/// </summary>
		public static readonly uint BASEVERSION = 7;
		public static readonly uint CURRVERSION = 7;

		/// <summary>
		/// Does no work; the counters keep the zero they get at construction.
		/// </summary>
		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			return ret;
		}

		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			if (0 == cutVer || CURRVERSION < cutVer)
				cutVer = CURRVERSION;
			// This check runs before any write, so a rejected version leaves destBuf untouched.
			if (cutVer < BASEVERSION)
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			// Each write is checked at once; on the first failure the remaining counters are not
			// written and that error is returned.
			ret = destBuf.writeUInt32(this.dwHighestScore);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwTotalPickGoldCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwFinlishTaskCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwSendHeartCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwRecvHeartCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwRefitVehicleCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwUpgradeRacerCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwDefeatFriendCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwPKFriendCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwWinFriendCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwBePKCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwPassedCarCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwDestroyCarCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwDestroyedHelicopterCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwTotalMileageCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwContinueComboMaxNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			return ret;
		}

		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			if (0 == cutVer || CURRVERSION < cutVer)
				cutVer = CURRVERSION;
			// The version rule is the same as in pack: cutVer 1 to 6 returns before anything is
			// read.
			if (cutVer < BASEVERSION)
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			// The reads must follow the exact order of the writes in pack, because the buffer
			// holds bare values with no field markers. After a failed read, the counters not yet
			// reached keep their old values.
			ret = srcBuf.readUInt32(ref this.dwHighestScore);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwTotalPickGoldCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwFinlishTaskCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwSendHeartCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwRecvHeartCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwRefitVehicleCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwUpgradeRacerCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwDefeatFriendCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwPKFriendCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwWinFriendCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwBePKCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwPassedCarCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwDestroyCarCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwDestroyedHelicopterCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwTotalMileageCount);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwContinueComboMaxNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			return ret;
		}
	}
}// Protocol
