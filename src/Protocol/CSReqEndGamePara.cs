/*
 * Serializes an end-of-game request to and from a TDR byte buffer in a fixed field order, nesting
 * per-item records and an optional EndGameData block. pack writes every field and then overwrites
 * the leading four-byte dwVersion slot with the cut version it used. unpack reads that slot first
 * and passes the version found there, not the caller's cutVer, to each nested unpack.
 */
using tsf4g_tdr_csharp;

namespace Protocol {
public class CSReqEndGamePara
{
	public uint dwVersion;
	public byte bEndGameReason;
	public byte bUsedGameItemNum;
	public GameItemUseInfo[] astGameItemUseInfo;
	public byte bHasEndGameData;
	public EndGameData stEndGameData;
	public uint dwClientTime;
	public byte bSceneID;

	public CSReqEndGamePara()
	{
		// Every slot is filled up front because pack and unpack call methods on
		// astGameItemUseInfo[i] and stEndGameData without null checks.
		astGameItemUseInfo = new GameItemUseInfo[50];
		for (int i=0; i< 50; ++i )
		{
			astGameItemUseInfo[i] = new GameItemUseInfo();
		}
		stEndGameData = new EndGameData();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 16;


	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		return iRet;
	}
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf,uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0 or above 16 is taken as 16, so pack(ref buf, 0) and pack(ref buf, 99)
		// produce the same bytes.
		if( 0 == cutVer || CURRVERSION < cutVer )
		{
			cutVer = CURRVERSION;
		}

		if( BASEVERSION > cutVer )
		{
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		if (BASEVERSION > cutVer)
		{
			return TdrError.ErrorType.TDR_ERR_CUTVER_CONFILICT;
		}

		// This is the offset of the record's first byte, which is the dwVersion slot. It is kept
		// so the resolved version can be written back there once every other field is packed.
		int iBegin = destBuf.getUsedSize();

		/* pack dwVersion */
		iRet = destBuf.writeUInt32(dwVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack bEndGameReason */
		iRet = destBuf.writeUInt8(bEndGameReason);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack bUsedGameItemNum */
		iRet = destBuf.writeUInt8(bUsedGameItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}


		/* pack astGameItemUseInfo */
		if( 50 < bUsedGameItemNum )
		{
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for( int i=0; i < bUsedGameItemNum; ++i )
		{
			iRet = astGameItemUseInfo[i].pack(ref destBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
		}

		/* pack bHasEndGameData */
		iRet = destBuf.writeUInt8(bHasEndGameData);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}


		// Only a value of exactly 1 includes stEndGameData. A value of 0, or any other value such
		// as 2, leaves it out, and unpack applies the same test.
		if( 1 == bHasEndGameData )
		{
			/* pack stEndGameData */
			iRet = stEndGameData.pack(ref destBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
		}

		/* pack dwClientTime */
		iRet = destBuf.writeUInt32(dwClientTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		/* pack bSceneID */
		iRet = destBuf.writeUInt8(bSceneID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		iRet = destBuf.writeUInt32(cutVer, iBegin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}

		return iRet;
	}

	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf,uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		/* unpack cutver */
		uint stSrcVersion = 0;
		/* unpack version*/
		iRet = srcBuf.readUInt32(ref stSrcVersion, srcBuf.getUsedSize());
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
		}
		// Versions outside 1..16 fail before any field is stored, so a stream carrying version 17
		// is refused instead of misread.
		if (BASEVERSION > stSrcVersion || stSrcVersion > CURRVERSION)
		{
			return TdrError.ErrorType.TDR_ERR_NET_CUTVER_INVALID;
		}
		if (BASEVERSION > stSrcVersion)
		{
			return TdrError.ErrorType.TDR_ERR_CUTVER_CONFILICT;
		}
		/* set cutver = version in socket message */
		cutVer = stSrcVersion;

		/* unpack dwVersion */
		iRet = srcBuf.readUInt32(ref dwVersion);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack bEndGameReason */
		iRet = srcBuf.readUInt8(ref bEndGameReason);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack bUsedGameItemNum */
		iRet = srcBuf.readUInt8(ref bUsedGameItemNum);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack astGameItemUseInfo */
		if( 50 < bUsedGameItemNum )
		{
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for( int i=0; i < bUsedGameItemNum; ++i )
		{
			iRet = astGameItemUseInfo[i].unpack(ref srcBuf,cutVer);
			if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
			{
				return iRet;
			}
		}

		/* unpack bHasEndGameData */
		iRet = srcBuf.readUInt8(ref bHasEndGameData);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		// When the block is absent, stEndGameData is not reset and keeps whatever an earlier
		// unpack left in it.
		if( 1 == bHasEndGameData )
		{
			/* unpack stEndGameData */
			iRet = stEndGameData.unpack(ref srcBuf,cutVer);
			if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
			{
				return iRet;
			}
		}

		/* unpack dwClientTime */
		iRet = srcBuf.readUInt32(ref dwClientTime);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		/* unpack bSceneID */
		iRet = srcBuf.readUInt8(ref bSceneID);
		if( TdrError.ErrorType.TDR_NO_ERROR != iRet )
		{
			return iRet;
		}

		return iRet;
	}

}

}
