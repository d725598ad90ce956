/*
 * Defines lobby message payloads (a lottery draw, a random item, message segments, an
 * unpack-failure notice, a data report and an ads request) and their binary form in TDR read and
 * write buffers. Each class has a pack and an unpack that handle the same fields in the same
 * order, so the two must change together. Both first clamp cutVer: 0 or anything above CURRVERSION
 * becomes CURRVERSION, and anything below BASEVERSION fails. Fields with a VERSION_ constant are
 * on the wire only when cutVer reaches that value, and unpack sets them to zero otherwise. Nested
 * structs get the same clamped cutVer, and each step returns the first error it meets, so the
 * buffer or the fields can be left partly done.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
    /// <summary>
    /// Draw request: a version number, a type byte, a nested draw-info struct, and a VIP level byte
    /// that is on the wire only from version 12.
    /// </summary>
    public class CSReqDrawLotteryPara
	{
		public uint dwVersion;
		public byte bType;
		public LotteryDrawInfo stDrawInfo;
		public byte bVipLevel;
		
		public CSReqDrawLotteryPara ()
		{
		        // The nested struct is created here so pack and unpack can call into it directly.
		        stDrawInfo = new LotteryDrawInfo();
    		}

    		public static readonly uint BASEVERSION = 1;
    		public static readonly uint CURRVERSION = 16;

    		/// <summary>
    		/// Example: with cutVer 11 the message ends after stDrawInfo and unpack sets bVipLevel
    		/// to 0. With any cutVer from 12 to 16, one more byte is written and read.
    		/// </summary>
    		public static readonly uint VERSION_bVipLevel = 12;

		/// <summary>
		/// Returns success and changes no field, so values stay as the constructor or the caller
		/// left them.
		/// </summary>
		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			return ret;
		}
		
		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

			// Example: a cutVer of 0 or 20 becomes 16, and a cutVer of 5 stays 5. Everything below
			// uses the clamped value.
			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			// The order of these writes is the wire layout. unpack reads in exactly this order.
			ret = destBuf.writeUInt32(dwVersion);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = destBuf.writeUInt8(bType);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			// The nested struct decides its own optional fields from the same clamped cutVer.
			ret = stDrawInfo.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			if (VERSION_bVipLevel <= cutVer)
			{
				ret = destBuf.writeUInt8(bVipLevel);
				if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				{
					return ret;
				}
			}

		
			return ret;		
		}
		
		/// <summary>
		/// Reads straight into this object's fields. If a read fails partway, the fields read
		/// before it already hold new values.
		/// </summary>
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		
			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = srcBuf.readUInt32(ref dwVersion);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = srcBuf.readUInt8(ref bType);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = stDrawInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			if (VERSION_bVipLevel <= cutVer)
			{
				ret = srcBuf.readUInt8(ref bVipLevel);
				if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				{
					return ret;
				}
			}
			else
			{
				// Zeroing here keeps a reused object from carrying over a VIP level from an
				// earlier, newer message.
				bVipLevel = 0;
			}
			
			return ret;		
		}
    }
    /// <summary>
    /// Draw response: a result prompt, a count byte followed by that many award entries (at most
    /// 50), four gold and trophy amounts, and three more amounts that exist only at version 16.
    /// </summary>
    public class CSResDrawLotteryPara
	{
		public PromptInfo stResultInfo;
		public byte bAwardNum;
		public AwardInfo[] astAwardInfo;
		public uint dwConsumeGold;
		public uint dwCurGold;
		public uint dwConsumeTrophy;
		public uint dwCurTrophy;
		public uint dwConsumeLuckPoint;
		public uint dwCurLuckPoint;
		public uint dwConsumeFriends;
		
		public CSResDrawLotteryPara ()
		{
		        stResultInfo = new PromptInfo();
		        // All 50 entries are allocated up front so unpack can fill them in place.
		        // bAwardNum says how many are in use.
		        astAwardInfo = new AwardInfo[50];
		        for (int i = 0; i < astAwardInfo.Length; i++)
		        {
		            astAwardInfo[i] = new AwardInfo();
		        }
    		}

    		public static readonly uint BASEVERSION = 1;
    		public static readonly uint CURRVERSION = 16;

    		/// <summary>
    		/// All three constants equal CURRVERSION, so these fields are written only when cutVer
    		/// clamps to 16. For example, cutVer 15 leaves out all 12 bytes.
    		/// </summary>
    		public static readonly uint VERSION_dwConsumeLuckPoint = 16;
    		public static readonly uint VERSION_dwCurLuckPoint = 16;
    		public static readonly uint VERSION_dwConsumeFriends = 16;

		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			return ret;
		}
		
		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = stResultInfo.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			// The count byte is written before the limit check below. So when bAwardNum exceeds
			// 50, the byte is already in the buffer when the error comes back.
			ret = destBuf.writeUInt8(bAwardNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			if ((uint)50 < bAwardNum)
			{
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			// Only the first bAwardNum entries are packed. For example, bAwardNum 3 writes
			// astAwardInfo[0] to [2], and the other 47 are ignored.
			for (int i = 0; i < bAwardNum; i++)
			{
				ret = astAwardInfo[i].pack(ref destBuf, cutVer);
				if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				{
					return ret;
				}
			}
			// These four amounts are always present, at any accepted cutVer.
			ret = destBuf.writeUInt32(dwConsumeGold);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = destBuf.writeUInt32(dwCurGold);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = destBuf.writeUInt32(dwConsumeTrophy);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = destBuf.writeUInt32(dwCurTrophy);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			if (VERSION_dwConsumeLuckPoint <= cutVer)
			{
				ret = destBuf.writeUInt32(dwConsumeLuckPoint);
				if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				{
					return ret;
				}
			}
			if (VERSION_dwCurLuckPoint <= cutVer)
			{
				ret = destBuf.writeUInt32(dwCurLuckPoint);
				if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				{
					return ret;
				}
			}
			if (VERSION_dwConsumeFriends <= cutVer)
			{
				ret = destBuf.writeUInt32(dwConsumeFriends);
				if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				{
					return ret;
				}
			}

		
			return ret;		
		}
		
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		
			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = stResultInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = srcBuf.readUInt8(ref bAwardNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			// Checked before the loop, so an incoming count above 50 cannot index past the
			// 50-entry array.
			if ((uint)50 < bAwardNum)
			{
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i = 0; i < bAwardNum; i++)
			{
				// Entries at or beyond bAwardNum are not touched and keep whatever an earlier
				// unpack left there.
				ret = astAwardInfo[i].unpack(ref srcBuf, cutVer);
				if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				{
					return ret;
				}
			}
			ret = srcBuf.readUInt32(ref dwConsumeGold);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = srcBuf.readUInt32(ref dwCurGold);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = srcBuf.readUInt32(ref dwConsumeTrophy);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = srcBuf.readUInt32(ref dwCurTrophy);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			if (VERSION_dwConsumeLuckPoint <= cutVer)
			{
				ret = srcBuf.readUInt32(ref dwConsumeLuckPoint);
				if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				{
					return ret;
				}
			}
			else
			{
				// The three zeroing branches below run together, because all three fields share
				// version 16.
				dwConsumeLuckPoint = 0;
			}
			if (VERSION_dwCurLuckPoint <= cutVer)
			{
				ret = srcBuf.readUInt32(ref dwCurLuckPoint);
				if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				{
					return ret;
				}
			}
			else
			{
				dwCurLuckPoint = 0;
			}
			if (VERSION_dwConsumeFriends <= cutVer)
			{
				ret = srcBuf.readUInt32(ref dwConsumeFriends);
				if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				{
					return ret;
				}
			}
			else
			{
				dwConsumeFriends = 0;
			}
			
			return ret;		
		}
    }
    /// <summary>
    /// Random-item request whose whole payload is one byte, written and read as is.
    /// </summary>
    public class CSReqGetRandomItemPara
	{
		public byte bDummyData;
		
		public CSReqGetRandomItemPara ()
		{
    		}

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

			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = destBuf.writeUInt8(bDummyData);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}

		
			return ret;		
		}
		
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		
			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = srcBuf.readUInt8(ref bDummyData);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			
			return ret;		
		}
    }
    /// <summary>
    /// Random-item response: a result prompt, an item id, gold consumed, current gold, and a signed
    /// iPara1 that appears from version 5.
    /// </summary>
    public class CSResGetRandomItemPara
	{
		public PromptInfo stResultInfo;
		public uint dwGetItemID;
		public uint dwConsumedGold;
		public uint dwCurGold;
		public int iPara1;
		
		public CSResGetRandomItemPara ()
		{
		        stResultInfo = new PromptInfo();
    		}

    		public static readonly uint BASEVERSION = 1;
    		public static readonly uint CURRVERSION = 5;

    		/// <summary>
    		/// Example: with cutVer 4 the message is the prompt plus three 4-byte values. From
    		/// version 5 there are 4 more bytes, and below 5 unpack sets iPara1 to 0.
    		/// </summary>
    		public static readonly uint VERSION_iPara1 = 5;

		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			return ret;
		}
		
		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = stResultInfo.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = destBuf.writeUInt32(dwGetItemID);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = destBuf.writeUInt32(dwConsumedGold);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = destBuf.writeUInt32(dwCurGold);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			if (VERSION_iPara1 <= cutVer)
			{
				// This is the only signed field here, written as a 32-bit signed integer.
				ret = destBuf.writeInt32(iPara1);
				if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				{
					return ret;
				}
			}

		
			return ret;		
		}
		
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		
			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = stResultInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = srcBuf.readUInt32(ref dwGetItemID);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = srcBuf.readUInt32(ref dwConsumedGold);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = srcBuf.readUInt32(ref dwCurGold);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			if (VERSION_iPara1 <= cutVer)
			{
				ret = srcBuf.readInt32(ref iPara1);
				if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				{
					return ret;
				}
			}
			else
			{
				iPara1 = 0;
			}
			
			return ret;		
		}
    }
    /// <summary>
    /// One segment of a message: a sequence id, a total count byte, an index byte, a length, and up
    /// to 1024 data bytes. The id, count and index are only carried here and are not checked
    /// against each other.
    /// </summary>
    public class CSNtyMsgSegmentPara
	{
		public uint dwSequenceID;
		public byte bTotalNum;
		public byte bCurIdx;
		public uint dwDataLen;
		public byte[] szData;
		
		public CSNtyMsgSegmentPara ()
		{
		        // A fixed 1024-byte buffer. Only the first dwDataLen bytes go on the wire.
		        szData = new byte[1024];
    		}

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

			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = destBuf.writeUInt32(dwSequenceID);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = destBuf.writeUInt8(bTotalNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = destBuf.writeUInt8(bCurIdx);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			// The length goes out before it is checked against 1024. Example: dwDataLen 1024 gives
			// 4+1+1+4+1024 = 1034 bytes in all.
			ret = destBuf.writeUInt32(dwDataLen);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			if ((uint)1024 < dwDataLen)
			{
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			// Bytes are written one at a time, and any failure stops the loop with that error.
			for (int i = 0; i < dwDataLen; i++)
			{
				ret = destBuf.writeUInt8(szData[i]);
				if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				{
					return ret;
				}
			}

		
			return ret;		
		}
		
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		
			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = srcBuf.readUInt32(ref dwSequenceID);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = srcBuf.readUInt8(ref bTotalNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = srcBuf.readUInt8(ref bCurIdx);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = srcBuf.readUInt32(ref dwDataLen);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			// Rejects a length above the buffer capacity before the loop indexes szData.
			if ((uint)1024 < dwDataLen)
			{
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i = 0; i < dwDataLen; i++)
			{
				// Bytes past dwDataLen keep their earlier contents. Readers must go by dwDataLen,
				// not by the array length.
				ret = srcBuf.readUInt8(ref szData[i]);
				if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				{
					return ret;
				}
			}
			
			return ret;		
		}
    }
    /// <summary>
    /// Unpack-failure notice: a result prompt, two DataVersion structs, and two zero-terminated
    /// byte strings. Each string is preceded by a 4-byte length that counts its terminator.
    /// </summary>
    public class CSNtyMsgUnpackFailedPara
	{
		public PromptInfo stResultInfo;
		public DataVersion stClientVersion_IOS;
		public DataVersion stClientVersion_Android;
		public byte[] szDownloadURL_IOS;
		public byte[] szDownloadURL_Android;
		
		public CSNtyMsgUnpackFailedPara ()
		{
		        stResultInfo = new PromptInfo();
		        stClientVersion_IOS = new DataVersion();
		        stClientVersion_Android = new DataVersion();
		        // Each string must end with a zero inside its 2048-byte buffer, so it holds at
		        // most 2047 bytes of text.
		        szDownloadURL_IOS = new byte[2048];
		        szDownloadURL_Android = new byte[2048];
    		}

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

			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = stResultInfo.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = stClientVersion_IOS.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = stClientVersion_Android.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			// Records the current offset and reserves 4 bytes for the length. The string is
			// written after them, and the real length is written back into the reserved slot
			// afterwards.
			int pos = destBuf.getUsedSize();
			ret = destBuf.reserve(4);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			int startPos = destBuf.getUsedSize();
			// cstrlen counts the bytes before the first zero. A result of 2048 means there is no
			// terminator in the buffer, so this fails.
			int length = TdrTypeUtil.cstrlen(szDownloadURL_IOS);
			if (length >= 2048)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			ret = destBuf.writeCString(szDownloadURL_IOS, length);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			// The terminator is written on its own, after the text bytes.
			ret = destBuf.writeUInt8(0x0);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			// Example: "abc" gives length 3, writes four bytes ('a', 'b', 'c', 0), so strLen is 4
			// and 4 goes into the slot.
			int strLen = destBuf.getUsedSize() - startPos;
			
			// The two-argument write puts the value at the reserved offset pos rather than at the
			// end.
			ret = destBuf.writeUInt32((uint)(strLen), pos);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			// The Android string is written the same way, with its own reserved length slot.
			int pos_2 = destBuf.getUsedSize();
			ret = destBuf.reserve(4);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			int startPos_2 = destBuf.getUsedSize();
			int length_2 = TdrTypeUtil.cstrlen(szDownloadURL_Android);
			if (length_2 >= 2048)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			ret = destBuf.writeCString(szDownloadURL_Android, length_2);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = destBuf.writeUInt8(0x0);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			int strLen_2 = destBuf.getUsedSize() - startPos_2;
			
			ret = destBuf.writeUInt32((uint)(strLen_2), pos_2);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}

		
			return ret;		
		}
		
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		
			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = stResultInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = stClientVersion_IOS.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			ret = stClientVersion_Android.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			// Here pos is the string's length prefix read from the stream, not a buffer offset.
			uint pos = 0;
			ret = srcBuf.readUInt32(ref pos);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			// Three checks run before reading: the bytes must be left in the stream, must fit the
			// 2048-byte array, and must number at least 1 for the terminator.
			if (pos > srcBuf.getLeftSize())
			{
				return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			}
			if (pos > szDownloadURL_IOS.GetLength(0))
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			if (1 > pos)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			}
			// Reads exactly pos bytes into the front of the array. Bytes after them keep their
			// earlier contents.
			ret = srcBuf.readCString(ref szDownloadURL_IOS, (int)pos);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			// The last byte read must be the terminator.
			if (0x0 != szDownloadURL_IOS[pos - 1])
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
			// Rejects a zero inside the string. Example: prefix 4 with bytes "ab",0,0 gives
			// cstrlen 2, so len is 3, which differs from 4.
			int len = TdrTypeUtil.cstrlen(szDownloadURL_IOS) + 1;
			if (pos != len)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
			// The Android string is read and checked the same way.
			uint pos_2 = 0;
			ret = srcBuf.readUInt32(ref pos_2);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			if (pos_2 > srcBuf.getLeftSize())
			{
				return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			}
			if (pos_2 > szDownloadURL_Android.GetLength(0))
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			if (1 > pos_2)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			}
			ret = srcBuf.readCString(ref szDownloadURL_Android, (int)pos_2);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			if (0x0 != szDownloadURL_Android[pos_2 - 1])
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
			int len_2 = TdrTypeUtil.cstrlen(szDownloadURL_Android) + 1;
			if (pos_2 != len_2)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
			
			return ret;		
		}
    }
    /// <summary>
    /// Data report: a 16-bit byte count followed by that many bytes, at most 2048.
    /// </summary>
    public class CSReqReportAntiDataPara
	{
		public ushort wDataSize;
		public byte[] szData;
		
		public CSReqReportAntiDataPara ()
		{
		        szData = new byte[2048];
    		}

    		/// <summary>
    		/// BASEVERSION and CURRVERSION are both 15, so 15 is the only version used. cutVer 0 or
    		/// anything above 15 becomes 15, and 1 to 14 fail with TDR_ERR_CUTVER_TOO_SMALL.
    		/// </summary>
    		public static readonly uint BASEVERSION = 15;
    		public static readonly uint CURRVERSION = 15;

		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			return ret;
		}
		
		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = destBuf.writeUInt16(wDataSize);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			// wDataSize can go up to 65535, but only 2048 bytes fit. The size field is already
			// written when this check fails.
			if ((uint)2048 < wDataSize)
			{
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i = 0; i < wDataSize; i++)
			{
				ret = destBuf.writeUInt8(szData[i]);
				if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				{
					return ret;
				}
			}

		
			return ret;		
		}
		
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		
			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = srcBuf.readUInt16(ref wDataSize);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			// Reading stops at the limit before the loop, so szData is never indexed past 2047.
			if ((uint)2048 < wDataSize)
			{
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i = 0; i < wDataSize; i++)
			{
				ret = srcBuf.readUInt8(ref szData[i]);
				if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				{
					return ret;
				}
			}
			
			return ret;		
		}
    }
    /// <summary>
    /// Response to the data report: a result prompt only. Like the request, it accepts only version
    /// 15.
    /// </summary>
    public class CSResReportAntiDataPara
	{
		public PromptInfo stResultInfo;
		
		public CSResReportAntiDataPara ()
		{
		        stResultInfo = new PromptInfo();
    		}

    		public static readonly uint BASEVERSION = 15;
    		public static readonly uint CURRVERSION = 15;

		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			return ret;
		}
		
		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = stResultInfo.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}

		
			return ret;		
		}
		
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		
			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = stResultInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			
			return ret;		
		}
    }
    /// <summary>
    /// Ads request carrying one unsigned 32-bit value, dwClientAdVersion, at version 1 only.
    /// </summary>
    public class CSReqGetAdsPara
	{
		public uint dwClientAdVersion;
		
		public CSReqGetAdsPara ()
		{
    		}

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

			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = destBuf.writeUInt32(dwClientAdVersion);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}

		
			return ret;		
		}
		
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		
			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			
			ret = srcBuf.readUInt32(ref dwClientAdVersion);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
			
			return ret;		
		}
    }
}
