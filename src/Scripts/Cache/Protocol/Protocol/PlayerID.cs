/*
 * Packs and unpacks a player identity: a four-byte dwUID, a one-byte bType, then szOpenID as a
 * zero-terminated string behind a four-byte length. Pack writes the length last, into space
 * reserved before the string. Unpack checks that length against the bytes left in the buffer, the
 * 64-byte array and the string's own terminator before accepting it.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
	public class PlayerID
	{
		public uint dwUID;
		public byte bType;
		public byte[] szOpenID;

		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;

		public PlayerID()
		{
			szOpenID = new byte[64];
		}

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
			if (cutVer < BASEVERSION)
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			ret = destBuf.writeUInt32(this.dwUID);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt8(this.bType);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// Remembers where the length goes and reserves four bytes for it; later the string's
			// size, terminator included, is written back at that spot. For example, "abc" gives a
			// length of 3 + 1 = 4.
			int this_sizeinfo_szOpenID = destBuf.getUsedSize();
			ret = destBuf.reserve(4);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			int this_cursize_szOpenID = destBuf.getUsedSize();
			int this_count_szOpenID = TdrTypeUtil.cstrlen(this.szOpenID);
			// A string of 64 or more bytes before its first zero would leave no room for the
			// terminator in the 64-byte array, so it is rejected.
			if (this_count_szOpenID >= 64)
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			ret = destBuf.writeCString(this.szOpenID, this_count_szOpenID);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			int this_size_szOpenID = destBuf.getUsedSize() - this_cursize_szOpenID;
			ret = destBuf.writeUInt32((uint)this_size_szOpenID, this_sizeinfo_szOpenID);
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
			ret = srcBuf.readUInt32(ref this.dwUID);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			ret = srcBuf.readUInt8(ref this.bType);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			uint this_count_szOpenID = 0;
			ret = srcBuf.readUInt32(ref this_count_szOpenID);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			if (this_count_szOpenID > srcBuf.getLeftSize())
				return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			if (this_count_szOpenID > this.szOpenID.GetLength(0))
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			if (1 > this_count_szOpenID)
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			ret = srcBuf.readCString(ref this.szOpenID, (int)this_count_szOpenID);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// The length must end on the terminator and match the first zero in the array. For
			// example, a length of 4 with the bytes a, b, 0, 0 fails, because cstrlen gives 2 + 1
			// = 3.
			if (0 != this.szOpenID[this_count_szOpenID - 1])
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			int szOpenID_real_len = TdrTypeUtil.cstrlen(this.szOpenID) + 1;
			if (this_count_szOpenID != szOpenID_real_len)
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			return ret;
		}
	}
}// Protocol
