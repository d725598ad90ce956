/*
 * Holds one achievement config row: an id, a display priority, a default value and three
 * thresholds. pack and unpack move the six fields in declaration order through the TDR buffers
 * after the version clamp, stopping at the first failed call. load reads the same six fields in
 * the same order, but first turns off endian handling on the source buffer.
 */
namespace SSRes
{
using System;
using tsf4g_tdr_csharp;

	// 成就表（LocalConfig/AchievementCfg）：各级勋章的门槛，iDisplayPriority < 0 不显示
	public class AchievementCfg:tsf4g_csharp_interface
	{
		/// <summary>
		/// The only 16-bit field in the row; it must be read with readUInt16 to stay aligned with
		/// the fields after it.
		/// </summary>
		public ushort		wID;
		/// <summary>
		/// Signed, so negative priorities can be stored.
		/// </summary>
		public Int32		iDisplayPriority;
		public uint		dwDefaultValue;
		/// <summary>
		/// The three thresholds are plain unsigned values; pack, unpack and load enforce no
		/// ordering between bronze, silver and gold.
		/// </summary>
		public uint		dwBronceThreshold;
		public uint		dwSilverThreshold;
		public uint		dwGoldThreshold;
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
			// A cutVer of 0 means the current version, and any value above 1 is also cut back to
			// 1.
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = destBuf.writeUInt16( wID );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			// Written as signed 32-bit to match the field type; unpack and load must read it with
			// readInt32 to keep the sign.
			iRet = destBuf.writeInt32( iDisplayPriority );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeUInt32( dwDefaultValue );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeUInt32( dwBronceThreshold );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeUInt32( dwSilverThreshold );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = destBuf.writeUInt32( dwGoldThreshold );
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
			iRet = srcBuf.readUInt16( ref wID );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iDisplayPriority );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readUInt32( ref dwDefaultValue );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readUInt32( ref dwBronceThreshold );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readUInt32( ref dwSilverThreshold );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readUInt32( ref dwGoldThreshold );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}

			return iRet;
		}
		public TdrError.ErrorType load( ref TdrReadBuf srcBuf, uint cutVer )
		{
			// Endian handling on srcBuf is switched off before any read; this is the only step
			// that separates load from unpack.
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
			// The field order here must stay identical to pack and unpack.
			iRet = srcBuf.readUInt16( ref wID );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readInt32( ref iDisplayPriority );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readUInt32( ref dwDefaultValue );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readUInt32( ref dwBronceThreshold );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readUInt32( ref dwSilverThreshold );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}
			iRet = srcBuf.readUInt32( ref dwGoldThreshold );
			if ( iRet != TdrError.ErrorType.TDR_NO_ERROR )
			{
				return iRet;
			}

			return iRet;
		}
	}
}
