/*
 * Holds one row of the item table: a 32-bit id, a signed byte type and a name in a 16-byte
 * zero-terminated buffer. pack and unpack move the id, the type, then the name as a 4-byte length
 * followed by the text and its terminator. On read, that length is checked against the remaining
 * input, the array size and the terminator. load reads the id and type the same way but takes the
 * name as a fixed 16-byte block without a length, after turning off endian handling on the buffer.
 */
namespace SSRes
{
using System;
using tsf4g_tdr_csharp;

	// 物品表（LocalConfig/<语言>/Thing）：chType 为 THINGTYPE，szName 长 STRING_LENGTH_MAX_NAME_THING
	public class Thing:tsf4g_csharp_interface
	{
		public Int32		iID;
		/// <summary>
		/// Stored as a signed byte while THINGTYPE values start at 1; nothing here checks that it
		/// names a valid kind.
		/// </summary>
		public sbyte		chType;
		public byte[]		szName;
		public Thing()
		{
		// 16 bytes including the terminator, so names of up to 15 bytes fit; the length is counted
		// in bytes, not characters.
		szName=new byte[16];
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
			iRet = destBuf.writeInt32( iID );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeInt8( chType );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			// The length slot is reserved first and backfilled once the name is written; for
			// example, a 5-byte name yields 6 in the slot.
			int iszNameSizePos = destBuf.getUsedSize();
			iRet = destBuf.reserve( sizeof( uint ) );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			int iszNameBeginPos = destBuf.getUsedSize();
			int iszNameLen = TdrTypeUtil.cstrlen( szName );
			if ( iszNameLen >= 16 )
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString( szName, iszNameLen );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeUInt8((byte)0);
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeUInt32((uint)( destBuf.getUsedSize() - iszNameBeginPos ), iszNameSizePos );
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
			iRet = srcBuf.readInt32( ref iID );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt8( ref chType );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			uint iszNameLen = 0;
			iRet = srcBuf.readUInt32( ref iszNameLen );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			if ( iszNameLen > srcBuf.getLeftSize() )
			{
				return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			}
			// A length above 16 would overflow szName, so it is refused before any bytes are read.
			if ( iszNameLen > szName.GetLength(0) )
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			if ( sizeof( byte ) > iszNameLen )
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			}
			iRet = srcBuf.readCString( ref szName, (int)iszNameLen );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			// Catches a terminator missing at the end or a zero inside the text: a length of 6
			// must mean five non-zero bytes followed by 0.
			if ( szName[iszNameLen-sizeof(byte)] != 0 || iszNameLen != TdrTypeUtil.cstrlen( szName ) + 1 )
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
			iRet = srcBuf.readInt32( ref iID );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt8( ref chType );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			// The fixed 16-byte width means this form has no length prefix, so data for load is
			// laid out differently from packed data.
			int iszNameStrCount = 16; 
			iRet = srcBuf.readCString( ref szName, iszNameStrCount ); 
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}

			return iRet;
		}
	}
}
