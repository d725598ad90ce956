/*
 * Holds one item record and converts it between its fields and bytes through the TDR buffers. pack
 * writes the fields in declaration order. Each of the three text fields gets a 4-byte length
 * prefix, which is filled in after the text and its zero terminator are written. unpack reads that
 * same layout back and checks every prefix against the remaining input, the array size and where
 * the terminator actually sits. load reads a different, fixed-width layout with no prefixes, and
 * visualize prints every field as labelled text. Each byte[] overload wraps the array in a reader
 * or writer and delegates, and every step returns at the first non-success code.
 */
namespace SSRes
{
using System;
using tsf4g_tdr_csharp;

	public class ItemParam:tsf4g_csharp_interface
	{
		public Int32		iItemID;
		/// <summary>
		/// Zero-terminated text in a 16-byte array; pack accepts at most 15 bytes before the first
		/// zero so the terminator always fits.
		/// </summary>
		public byte[]		szName;
		public Int32		iItemType;
		public Int32		iConsumeType;
		/// <summary>
		/// Same scheme as szName with 32 bytes of room, so at most 31 text bytes.
		/// </summary>
		public byte[]		szResName;
		/// <summary>
		/// Same scheme with 256 bytes of room, so at most 255 text bytes.
		/// </summary>
		public byte[]		szDesc;
		/// <summary>
		/// A single raw byte on the wire; visualize shows it as two hex digits.
		/// </summary>
		public byte		bCanUseBeforeBuy;
		public Int32		iMaxUseNumInGame;
		/// <summary>
		/// The array sizes set here are the capacities that load reads into and that unpack uses as
		/// the upper bound for each length prefix, so changing one changes which input is accepted.
		/// </summary>
		public ItemParam()
		{
		szName=new byte[16];
		szResName=new byte[32];
		szDesc=new byte[256];
		}
		/// <summary>
		/// Both versions are 1, so every normalized cutVer ends up as 1 and the BASEVERSION guard
		/// cannot fail with these values.
		/// </summary>
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

			return iRet;
		}
		/// <summary>
		/// buffer and usedSize are only assigned when packing succeeds; on failure the caller's
		/// usedSize keeps its old value.
		/// </summary>
		public TdrError.ErrorType pack( ref byte[] buffer, int size, ref int usedSize, uint cutVer )
		{
			if (buffer==null || buffer.GetLength(0)==0 || size > buffer.GetLength(0))
			{
				return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
			}
			TdrWriteBuf destBuf = new TdrWriteBuf(ref buffer,size);
			TdrError.ErrorType iRet = pack(ref destBuf,cutVer);
			if (iRet == TdrError.ErrorType.TDR_NO_ERROR)
			{
				buffer = destBuf.getBeginPtr();
				usedSize = destBuf.getUsedSize();
			}
			return iRet;
		}
		public TdrError.ErrorType pack( ref TdrWriteBuf destBuf, uint cutVer )
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			// A cutVer of 0 or above CURRVERSION means use the current version; for example 0 and
			// 7 both become 1.
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = destBuf.writeInt32( iItemID );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			// The prefix slot is reserved first and the text is measured from just past it, so the
			// prefix counts the text plus its zero terminator. Example: szName holding "abc" gives
			// cstrLen 3, writes 3 bytes and a 0, so iItemLen is 4.
			int iItemStrPos = destBuf.getUsedSize();
			iRet = destBuf.reserve( sizeof( uint ) );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			int iItemStrPos2 = destBuf.getUsedSize();
			int cstrLen = TdrTypeUtil.cstrlen( szName ); 
			// A length of 16 would leave no room for the terminator inside the 16-byte array, and
			// it would also fail unpack's check that the prefix is at most szName's length.
			if ( cstrLen >= 16 )
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString( szName, cstrLen ); 
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeUInt8((byte)0); 
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			int iItemLen = destBuf.getUsedSize() - iItemStrPos2;
			// Writes the length at the reserved position instead of appending, so the stream keeps
			// its field order.
			iRet = destBuf.writeUInt32((uint)( iItemLen ), iItemStrPos );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeInt32( iItemType );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeInt32( iConsumeType );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			// Same prefix scheme as szName; a 31-byte name gives a prefix of 32, the largest
			// unpack accepts for szResName.
			int iResNameStrPos = destBuf.getUsedSize();
			iRet = destBuf.reserve( sizeof( uint ) );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			int iResNameStrPos2 = destBuf.getUsedSize();
			int cstrLen2 = TdrTypeUtil.cstrlen( szResName ); 
			if ( cstrLen2 >= 32 )
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString( szResName, cstrLen2 ); 
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeUInt8((byte)0); 
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			int iResNameLen = destBuf.getUsedSize() - iResNameStrPos2;
			iRet = destBuf.writeUInt32((uint)( iResNameLen ), iResNameStrPos );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			// Same scheme again; a 255-byte description gives a prefix of 256.
			int iDescStrPos = destBuf.getUsedSize();
			iRet = destBuf.reserve( sizeof( uint ) );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			int iDescStrPos2 = destBuf.getUsedSize();
			int cstrLen3 = TdrTypeUtil.cstrlen( szDesc ); 
			if ( cstrLen3 >= 256 )
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString( szDesc, cstrLen3 ); 
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeUInt8((byte)0); 
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			int iDescLen = destBuf.getUsedSize() - iDescStrPos2;
			iRet = destBuf.writeUInt32((uint)( iDescLen ), iDescStrPos );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeUInt8( bCanUseBeforeBuy );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeInt32( iMaxUseNumInGame );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}

			return iRet;
		}
		/// <summary>
		/// usedSize is set even on failure and reports how many bytes were consumed before the
		/// error.
		/// </summary>
		public TdrError.ErrorType unpack( ref byte[] buffer, int size, ref int usedSize, uint cutVer )
		{
			if (buffer==null || buffer.GetLength(0)==0 || size > buffer.GetLength(0))
			{
				return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
			}
			TdrReadBuf srcBuf = new TdrReadBuf(ref buffer,size);
			TdrError.ErrorType iRet = unpack(ref srcBuf,cutVer);
			usedSize = srcBuf.getUsedSize();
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
			// Fields are assigned as they are read, so an error part-way leaves the earlier fields
			// updated and the later ones unchanged.
			iRet = srcBuf.readInt32( ref iItemID );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			// The prefix is checked in a fixed order before any text byte is read: enough input
			// left, fits in szName, at least one byte for the terminator.
			uint iItemStrPos = 0;
			iRet = srcBuf.readUInt32( ref iItemStrPos );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			if ( iItemStrPos > srcBuf.getLeftSize() )
			{
				return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			}
			if ( iItemStrPos > szName.GetLength(0) )
			{ 
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			if ( sizeof( byte ) > iItemStrPos )
			{ 
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			}
			iRet = srcBuf.readCString( ref szName, (int)iItemStrPos ); 
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			// The last byte covered by the prefix must be the terminator, and there may be no
			// earlier zero. With prefix 4, the bytes 'a','b','c',0 pass. The bytes 'a',0,'c',0
			// give cstrlen 1 + 1 = 2, which is not 4, and return TDR_ERR_STR_LEN_CONFLICT.
			if ( szName[iItemStrPos-sizeof(byte)] != 0 )
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
			int iItemCStrLen = TdrTypeUtil.cstrlen( szName ) + 1; 
			if (iItemStrPos != iItemCStrLen )
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
			iRet = srcBuf.readInt32( ref iItemType );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iConsumeType );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			// Same three checks as for szName, bounded by the 32-byte szResName.
			uint iResNameStrPos = 0;
			iRet = srcBuf.readUInt32( ref iResNameStrPos );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			if ( iResNameStrPos > srcBuf.getLeftSize() )
			{
				return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			}
			if ( iResNameStrPos > szResName.GetLength(0) )
			{ 
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			if ( sizeof( byte ) > iResNameStrPos )
			{ 
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			}
			iRet = srcBuf.readCString( ref szResName, (int)iResNameStrPos ); 
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			if ( szResName[iResNameStrPos-sizeof(byte)] != 0 )
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
			int iResNameCStrLen = TdrTypeUtil.cstrlen( szResName ) + 1; 
			if (iResNameStrPos != iResNameCStrLen )
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
			// Same checks bounded by the 256-byte szDesc.
			uint iDescStrPos = 0;
			iRet = srcBuf.readUInt32( ref iDescStrPos );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			if ( iDescStrPos > srcBuf.getLeftSize() )
			{
				return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			}
			if ( iDescStrPos > szDesc.GetLength(0) )
			{ 
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			if ( sizeof( byte ) > iDescStrPos )
			{ 
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			}
			iRet = srcBuf.readCString( ref szDesc, (int)iDescStrPos ); 
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			if ( szDesc[iDescStrPos-sizeof(byte)] != 0 )
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
			int iDescCStrLen = TdrTypeUtil.cstrlen( szDesc ) + 1; 
			if (iDescStrPos != iDescCStrLen )
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
			iRet = srcBuf.readUInt8( ref bCanUseBeforeBuy );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iMaxUseNumInGame );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}

			return iRet;
		}
		public TdrError.ErrorType load( ref byte [] buffer, int size, ref int usedSize, uint cutVer )
		{
			if (buffer==null || buffer.GetLength(0)==0 || size > buffer.GetLength(0))
			{
				return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
			}
			TdrReadBuf srcBuf = new TdrReadBuf(ref buffer,size);
			TdrError.ErrorType iRet = load(ref srcBuf,cutVer);
			usedSize = srcBuf.getUsedSize();
			return iRet;
		}
		/// <summary>
		/// Reads a fixed-width layout instead of unpack's prefixed one. Each text field fills its
		/// whole array width, with no length or terminator checks, so a full record is 4 + 16 + 4 +
		/// 4 + 32 + 256 + 1 + 4 = 321 bytes.
		/// </summary>
		public TdrError.ErrorType load( ref TdrReadBuf srcBuf, uint cutVer )
		{
			// Changes srcBuf's endian mode before any field is read, and because srcBuf comes in
			// by ref the caller's reader keeps that mode after return.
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
			iRet = srcBuf.readInt32( ref iItemID );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			int iItemStrCount = 16; 
			iRet = srcBuf.readCString( ref szName, iItemStrCount ); 
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iItemType );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iConsumeType );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			int iResNameStrCount = 32; 
			iRet = srcBuf.readCString( ref szResName, iResNameStrCount ); 
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			int iDescStrCount = 256; 
			iRet = srcBuf.readCString( ref szDesc, iDescStrCount ); 
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readUInt8( ref bCanUseBeforeBuy );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iMaxUseNumInGame );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}

			return iRet;
		}
		/// <summary>
		/// buffer receives the text even when printing fails, holding whatever was produced up to
		/// the failing field.
		/// </summary>
		public TdrError.ErrorType visualize( ref string buffer, int indent, char separator )
		{
			TdrVisualBuf destBuf = new TdrVisualBuf();
			TdrError.ErrorType iRet = visualize(ref destBuf, indent, separator);
			buffer = destBuf.getVisualBuf();
			return iRet;
		}
		/// <summary>
		/// Prints each field in declaration order with its bracketed name and stops at the first
		/// failing print.
		/// </summary>
		public TdrError.ErrorType visualize( ref TdrVisualBuf destBuf, int indent, char separator )
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[iItemID]", "{0:d}", iItemID );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			
			iRet = TdrBufUtil.printString( ref destBuf, indent, separator, "[szName]",  szName);
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[iItemType]", "{0:d}", iItemType );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[iConsumeType]", "{0:d}", iConsumeType );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			
			iRet = TdrBufUtil.printString( ref destBuf, indent, separator, "[szResName]",  szResName);
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			
			iRet = TdrBufUtil.printString( ref destBuf, indent, separator, "[szDesc]",  szDesc);
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[bCanUseBeforeBuy]", "0x{0:x2}", bCanUseBeforeBuy );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[iMaxUseNumInGame]", "{0:d}", iMaxUseNumInGame );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}

			return iRet;
		}
		/// <summary>
		/// Once the array passes the size checks, the result is always
		/// TDR_ERR_HAVE_NOT_SET_SIZEINFO from the overload below, and sizeInfo is never assigned.
		/// </summary>
		public TdrError.ErrorType getSizeInfo( byte [] buffer, int size, ref uint sizeInfo ) 
		{
			if (buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
			{
				return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
			}
			TdrReadBuf srcBuf = new TdrReadBuf(ref buffer,size);
			TdrError.ErrorType iRet = getSizeInfo( srcBuf, ref sizeInfo );
			return iRet; 
		}
		/// <summary>
		/// Ignores srcBuf entirely and reports that no size is set.
		/// </summary>
		public TdrError.ErrorType getSizeInfo( TdrReadBuf srcBuf, ref uint sizeInfo ) 
		{
			return TdrError.ErrorType.TDR_ERR_HAVE_NOT_SET_SIZEINFO;
		}
	}
}
