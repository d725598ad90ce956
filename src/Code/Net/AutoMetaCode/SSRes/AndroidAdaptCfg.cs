/*
 * Holds one row of the Android adaptation table: a single model string kept in a 256-byte
 * zero-terminated buffer. pack writes a 4-byte length slot, then the text and its terminator, and
 * backfills the slot afterward. unpack checks that length against the remaining input, the array
 * size and the terminator. load instead reads a fixed 256-byte block with no length prefix, after
 * switching off endian handling.
 */
namespace SSRes
{
using System;
using tsf4g_tdr_csharp;

	// 安卓机型适配表（LocalConfig/AndroidAdaptCfg）：szModel 长 STRING_LENGTH_MAX_ANDROID_MODEL
	public class AndroidAdaptCfg:tsf4g_csharp_interface
	{
		public byte[]		szModel;
		public AndroidAdaptCfg()
		{
		// The capacity includes the terminator, so at most 255 text bytes fit.
		szModel=new byte[256];
		}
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
			int iszModelSizePos = destBuf.getUsedSize();
			iRet = destBuf.reserve( sizeof( uint ) );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			int iszModelBeginPos = destBuf.getUsedSize();
			int iszModelLen = TdrTypeUtil.cstrlen( szModel );
			// A 256-byte text would leave no room for the zero that follows, so pack refuses it
			// with TDR_ERR_STR_LEN_TOO_BIG.
			if ( iszModelLen >= 256 )
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString( szModel, iszModelLen );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeUInt8((byte)0);
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			// The stored length is text plus terminator: a 10-byte model name stores 11.
			iRet = destBuf.writeUInt32((uint)( destBuf.getUsedSize() - iszModelBeginPos ), iszModelSizePos );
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
			uint iszModelLen = 0;
			iRet = srcBuf.readUInt32( ref iszModelLen );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			if ( iszModelLen > srcBuf.getLeftSize() )
			{
				return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			}
			if ( iszModelLen > szModel.GetLength(0) )
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			// A zero length is refused, since even an empty string needs its one terminator byte.
			if ( sizeof( byte ) > iszModelLen )
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			}
			iRet = srcBuf.readCString( ref szModel, (int)iszModelLen );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			if ( szModel[iszModelLen-sizeof(byte)] != 0 || iszModelLen != TdrTypeUtil.cstrlen( szModel ) + 1 )
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}

			return iRet;
		}
		public TdrError.ErrorType load( ref TdrReadBuf srcBuf, uint cutVer )
		{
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
			// The fixed width matches the array size; load reads no length prefix and takes all
			// 256 bytes as they are, without the terminator checks that unpack makes.
			int iszModelStrCount = 256; 
			iRet = srcBuf.readCString( ref szModel, iszModelStrCount ); 
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}

			return iRet;
		}
	}
}
