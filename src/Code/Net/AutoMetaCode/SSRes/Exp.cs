/*
 * Holds one row of the experience table: a single unsigned 64-bit minimum experience value. pack
 * and unpack move it through the TDR buffers after the version clamp; load reads the same value
 * after switching off endian handling on the source buffer.
 */
namespace SSRes
{
using System;
using tsf4g_tdr_csharp;

	// 经验表（LocalConfig/Exp）：每一级所需的最少经验
	public class Exp:tsf4g_csharp_interface
	{
		/// <summary>
		/// Unsigned 64-bit, so it holds values from 0 up to 18446744073709551615; pack, unpack and
		/// load do no range check.
		/// </summary>
		public ulong		ullMinExp;
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

			return iRet;
		}
		public TdrError.ErrorType pack( ref TdrWriteBuf destBuf, uint cutVer )
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			// A single write, so a buffer error here is returned as is and the row is left
			// unwritten.
			iRet = destBuf.writeUInt64( ullMinExp );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}

			return iRet;
		}
		public TdrError.ErrorType unpack( ref TdrReadBuf srcBuf, uint cutVer )
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = srcBuf.readUInt64( ref ullMinExp );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}

			return iRet;
		}
		public TdrError.ErrorType load( ref TdrReadBuf srcBuf, uint cutVer )
		{
			// This is the only step that separates load from unpack; the read that follows is
			// otherwise identical.
			srcBuf.disableEndian();
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = srcBuf.readUInt64( ref ullMinExp );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}

			return iRet;
		}
	}
}
