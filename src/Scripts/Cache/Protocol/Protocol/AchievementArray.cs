/*
 * Serialises a counted list of up to 13 achievement entries: a two-byte count followed by that
 * many AchievementInfo records, each packed or unpacked in turn with the same cut version. The
 * constructor allocates all 13 entries so that unpack can fill them in place.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
	public class AchievementArray
	{
		public ushort wNum;
		public AchievementInfo[] astInfo;	// PAT_MAX: one per PLAYER_ACHIEVEMENT_TYPE

		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;

		public AchievementArray()
		{
			astInfo = new AchievementInfo[13];
			for (int i0 = 0; i0 < 13; ++i0)
				astInfo[i0] = new AchievementInfo();
		}

		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			return ret;
		}

		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			// Any cutVer ends up as 1 here, including 0 and larger values.
			if (0 == cutVer || CURRVERSION < cutVer)
				cutVer = CURRVERSION;
			if (cutVer < BASEVERSION)
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			ret = destBuf.writeUInt16(this.wNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// Only the first wNum entries go on the wire; for example, wNum 2 gives 2 + 2 × 7 = 16
			// bytes. A count over 13 fails with TDR_ERR_REFER_SURPASS_COUNT.
			if (13 < this.wNum)
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			for (int i0 = 0; i0 < this.wNum; ++i0)
			{
			ret = astInfo[i0].pack(ref destBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			}
			return ret;
		}

		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			if (0 == cutVer || CURRVERSION < cutVer)
				cutVer = CURRVERSION;
			if (cutVer < BASEVERSION)
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			ret = srcBuf.readUInt16(ref this.wNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// Entries past the count read here keep whatever values they held before.
			if (13 < this.wNum)
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			for (int i0 = 0; i0 < this.wNum; ++i0)
			{
			ret = astInfo[i0].unpack(ref srcBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			}
			return ret;
		}
	}
}// Protocol
