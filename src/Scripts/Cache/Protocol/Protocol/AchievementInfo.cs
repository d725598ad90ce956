/*
 * Packs and unpacks one achievement entry as seven bytes: wID as two bytes, bLevel as one and
 * dwValue as four, in that order both ways. Any read or write error is returned at once, and the
 * later fields are left alone.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
	public class AchievementInfo
	{
		public ushort wID;		// PLAYER_ACHIEVEMENT_TYPE
		public byte bLevel;		// PLAYER_ACHIEVEMENT_LEVEL
		public uint dwValue;

		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;

		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			return ret;
		}

		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			// With both versions at 1, cutVer 0 or anything above 1 becomes 1, and the too-small
			// check that follows cannot fail.
			if (0 == cutVer || CURRVERSION < cutVer)
				cutVer = CURRVERSION;
			if (cutVer < BASEVERSION)
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			ret = destBuf.writeUInt16(this.wID);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt8(this.bLevel);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt32(this.dwValue);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			return ret;
		}

		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			if (0 == cutVer || CURRVERSION < cutVer)
				cutVer = CURRVERSION;
			if (cutVer < BASEVERSION)
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			// The read order must mirror pack exactly, since the fields carry no tags or lengths.
			ret = srcBuf.readUInt16(ref this.wID);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt8(ref this.bLevel);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt32(ref this.dwValue);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			return ret;
		}
	}
}// Protocol
