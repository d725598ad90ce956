/*
 * Holds one per-level racer record made only of fixed-size numbers and moves it between fields and
 * bytes with the TDR buffers. pack, unpack and load all walk the same thirteen fields in
 * declaration order: a uint, a byte, a uint, then ten Int32 values, 49 bytes in total. load
 * differs from unpack only in changing the reader's endian mode first. visualize prints the fields
 * as labelled text. The byte[] overloads wrap the array in a reader or writer and delegate, and
 * every step returns at the first non-success code.
 */
namespace SSRes
{
using System;
using tsf4g_tdr_csharp;

	public class RacerLevel:tsf4g_csharp_interface
	{
		/// <summary>
		/// Written and read as an unsigned 32-bit value at offset 0; visualize prints it in
		/// decimal.
		/// </summary>
		public uint		dwRacerID;
		/// <summary>
		/// One byte on the wire at offset 4, so only 0 to 255 can be stored; visualize prints level
		/// 12 as 0x0c.
		/// </summary>
		public byte		bLevel;
		/// <summary>
		/// Starts at offset 5, because the byte before it is not padded.
		/// </summary>
		public uint		dwUpgradeGold;
		/// <summary>
		/// The ten Int32 fields from here through iMassBoost are processed in this order by pack,
		/// unpack, load and visualize. Adding or reordering a field without matching all four would
		/// shift every later value in the stream.
		/// </summary>
		public Int32		iAddScoreBonusRatio;
		public Int32		iAddExpBonusRatio;
		public Int32		iAddShootBonusScoreRatio;
		public Int32		iAddSuperJetExtraTime;
		public Int32		iAddMagnetExtraTime;
		public Int32		iAddEnergyBombBonusScoreRatio;
		public Int32		iAddInvisibleExtraTime;
		public Int32		iExtraGas;
		public Int32		iMagnet;
		public Int32		iMassBoost;
		/// <summary>
		/// Both are 1, so any cutVer normalizes to 1 and the BASEVERSION guard cannot fail with
		/// these values.
		/// </summary>
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

			return iRet;
		}
		/// <summary>
		/// On failure neither buffer nor usedSize is assigned; on success usedSize is 49 for this
		/// layout.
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
		/// <summary>
		/// Each write appends to destBuf. If one fails part-way, the bytes already written stay in
		/// destBuf, but the wrapper above does not report them through usedSize.
		/// </summary>
		public TdrError.ErrorType pack( ref TdrWriteBuf destBuf, uint cutVer )
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			// 0 or anything above 1, such as 5, becomes 1.
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			// Offsets follow from the widths: 0 for dwRacerID, 4 for bLevel, 5 for dwUpgradeGold,
			// then the Int32 fields from 9 in steps of 4, ending at iMassBoost on 45 to 48.
			iRet = destBuf.writeUInt32( dwRacerID );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeUInt8( bLevel );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeUInt32( dwUpgradeGold );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeInt32( iAddScoreBonusRatio );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeInt32( iAddExpBonusRatio );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeInt32( iAddShootBonusScoreRatio );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeInt32( iAddSuperJetExtraTime );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeInt32( iAddMagnetExtraTime );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeInt32( iAddEnergyBombBonusScoreRatio );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeInt32( iAddInvisibleExtraTime );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeInt32( iExtraGas );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeInt32( iMagnet );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeInt32( iMassBoost );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}

			return iRet;
		}
		/// <summary>
		/// usedSize is assigned whether or not unpack succeeds, reporting how far reading got.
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
		/// <summary>
		/// Fields are assigned as they are read, so short input leaves the leading fields updated
		/// and the rest holding their old values. With 20 bytes, dwRacerID through
		/// iAddExpBonusRatio are filled (ending at byte 17), and the read of
		/// iAddShootBonusScoreRatio returns its error.
		/// </summary>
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
			iRet = srcBuf.readUInt32( ref dwRacerID );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readUInt8( ref bLevel );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readUInt32( ref dwUpgradeGold );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iAddScoreBonusRatio );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iAddExpBonusRatio );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iAddShootBonusScoreRatio );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iAddSuperJetExtraTime );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iAddMagnetExtraTime );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iAddEnergyBombBonusScoreRatio );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iAddInvisibleExtraTime );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iExtraGas );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iMagnet );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iMassBoost );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}

			return iRet;
		}
		/// <summary>
		/// Same wrapper as unpack's, with usedSize set even on failure.
		/// </summary>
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
		/// Same field order and widths as unpack, so the same 49 bytes are consumed; only the
		/// reader's endian mode differs.
		/// </summary>
		public TdrError.ErrorType load( ref TdrReadBuf srcBuf, uint cutVer )
		{
			// Set before any read, and left set on the caller's srcBuf after return, since srcBuf
			// is passed by ref.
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
			iRet = srcBuf.readUInt32( ref dwRacerID );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readUInt8( ref bLevel );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readUInt32( ref dwUpgradeGold );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iAddScoreBonusRatio );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iAddExpBonusRatio );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iAddShootBonusScoreRatio );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iAddSuperJetExtraTime );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iAddMagnetExtraTime );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iAddEnergyBombBonusScoreRatio );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iAddInvisibleExtraTime );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iExtraGas );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iMagnet );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iMassBoost );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}

			return iRet;
		}
		/// <summary>
		/// buffer receives the text even when printing fails, holding whatever was produced before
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
		/// Prints one labelled entry per field in declaration order and stops at the first failing
		/// print.
		/// </summary>
		public TdrError.ErrorType visualize( ref TdrVisualBuf destBuf, int indent, char separator )
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[dwRacerID]", "{0:d}", dwRacerID );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			// bLevel is printed in hex while every other field here is decimal.
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[bLevel]", "0x{0:x2}", bLevel );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[dwUpgradeGold]", "{0:d}", dwUpgradeGold );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[iAddScoreBonusRatio]", "{0:d}", iAddScoreBonusRatio );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[iAddExpBonusRatio]", "{0:d}", iAddExpBonusRatio );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[iAddShootBonusScoreRatio]", "{0:d}", iAddShootBonusScoreRatio );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[iAddSuperJetExtraTime]", "{0:d}", iAddSuperJetExtraTime );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[iAddMagnetExtraTime]", "{0:d}", iAddMagnetExtraTime );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[iAddEnergyBombBonusScoreRatio]", "{0:d}", iAddEnergyBombBonusScoreRatio );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[iAddInvisibleExtraTime]", "{0:d}", iAddInvisibleExtraTime );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[iExtraGas]", "{0:d}", iExtraGas );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[iMagnet]", "{0:d}", iMagnet );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = TdrBufUtil.printVariable( ref destBuf, indent, separator, "[iMassBoost]", "{0:d}", iMassBoost );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}

			return iRet;
		}
		/// <summary>
		/// After the size checks pass, the result is always TDR_ERR_HAVE_NOT_SET_SIZEINFO from the
		/// overload below, and sizeInfo is never assigned.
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
