/*
 * Serializes one observed wifi entry: szMac as a length-prefixed, zero-terminated string, followed
 * by the 32-bit iRssi. pack measures the text, writes it with its terminator, and then backfills
 * the 4-byte length slot it reserved first. unpack reads that length, checks it against the
 * remaining input and the 64-byte array, and rejects any string whose stored length disagrees with
 * where its terminator sits.
 */
using tsf4g_tdr_csharp;
using ErrorType = tsf4g_tdr_csharp.TdrError.ErrorType;

namespace Protocol
{
	// 终端看到的一个wifi热点
	public class LBSWifi
	{
		public LBSWifi()
		{
			szMac = new byte[64];
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public byte[] szMac;
		public int iRssi;
		public ErrorType construct()
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			// The length slot is reserved before the text is written and filled in afterward from
			// the bytes actually written; for example, "ab" gives 2 bytes plus the zero, so the
			// slot holds 3.
			int iSizePos_szMac = destBuf.getUsedSize();
			iRet = destBuf.reserve(4);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			int iBeginPos_szMac = destBuf.getUsedSize();
			int iLen_szMac = TdrTypeUtil.cstrlen(szMac);
			// A length of 64 or more is refused because the 64-byte array must still have room for
			// the terminator.
			if (iLen_szMac >= 64)
			{
			   return ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString(szMac, iLen_szMac);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeUInt8(0);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeUInt32((uint)(destBuf.getUsedSize() - iBeginPos_szMac), iSizePos_szMac);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeInt32(iRssi);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			return iRet;
		}
		public ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			uint iLen_szMac = 0;
			iRet = srcBuf.readUInt32(ref iLen_szMac);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			// The length is checked against the remaining input first, then against the array
			// size, and a value of zero is refused because even an empty string carries its
			// terminator byte.
			if (iLen_szMac > srcBuf.getLeftSize())
			{
			   return ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			}
			if (iLen_szMac > szMac.GetLength(0))
			{
			   return ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			if (1 > iLen_szMac)
			{
			   return ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			}
			iRet = srcBuf.readCString(ref szMac, (int)iLen_szMac);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			// The last byte must be zero and no earlier byte may be: a prefix of 3 with bytes a,
			// b, 0 passes, while a, 0, 0 gives a cstrlen of 1 and fails.
			if (szMac[iLen_szMac - 1] != 0 || iLen_szMac != TdrTypeUtil.cstrlen(szMac) + 1)
			{
			   return ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
			iRet = srcBuf.readInt32(ref iRssi);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			return iRet;
		}
	}
}
