/*
 * Classes that write themselves field by field into a TdrWriteBuf and read back in the same order
 * from a TdrReadBuf, returning a TdrError code that stops at the first failing step. They nest:
 * IPListInfo holds WorldIPListInfo entries, which hold WorldIDTypeIPListInfo entries, which hold
 * IPAddrArray lists of IPAddrInfo, while WorldIDTypeDomainListInfo holds SvrDomainInfo entries and
 * LotteryInfo holds award and draw entries. Every pack and unpack first clamps the requested cut
 * version, then passes the clamped value down to each nested element. Variable-length parts follow
 * two shared rules: a one-byte count that limits how many preallocated array slots go on the wire,
 * and a strings-with-terminator form preceded by a four-byte length.
 */
using System;

namespace Protocol
{
	/// <summary>
	/// Wire layout: type byte, length-prefixed title, open flag, award count with that many awards,
	/// then draw count with that many draws.
	/// </summary>
	public class LotteryInfo
	{
		public byte	bType;		//类型
		public byte[]	szTitle;		//大标题
		public byte	bIsOpen;		//是否已开奖，0 - 未开，1 - 已开
		public byte	bDisplayAwardNum;		//当前显示的奖品数目，取值范围[0, 20]
		/// <summary>
		/// Only the first bDisplayAwardNum slots are packed or overwritten by unpack; later slots
		/// keep whatever they held.
		/// </summary>
		public AwardInfo[]	astDisplayAwardInfo;
		public byte	bDrawInfoNum;		//开奖信息数量，取值范围[0, 3]
		public LotteryDrawInfo[]	astDrawInfo;

		/// <summary>
		/// Preallocates every slot so unpack can fill elements in place; the arrays and their
		/// elements are never null after construction.
		/// </summary>
		public LotteryInfo()
		{
			szTitle = new byte[64];
			astDisplayAwardInfo = new AwardInfo[20];
			for (int i0 = 0; i0 < 20; i0++)
			{ 
						astDisplayAwardInfo[i0] = new AwardInfo();
			}
			astDrawInfo = new LotteryDrawInfo[3];
			for (int i0 = 0; i0 < 3; i0++)
			{ 
						astDrawInfo[i0] = new LotteryDrawInfo();
			}
		}

		/// <summary>
		/// Used only to clamp cutVer: 0 or anything above 16 becomes 16, and after that the value
		/// can never fall below 1.
		/// </summary>
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 16;

		/// <summary>
		/// Does no work and always reports TDR_NO_ERROR.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType construct()
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}

		/// <summary>
		/// Appends this object to destBuf. On any error it returns at once, so bytes already
		/// appended stay in the buffer and the caller should treat the whole buffer as unusable.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			// Example: cutVer 0 or 20 becomes 16, and cutVer 7 stays 7; the resulting value is
			// what nested award and draw entries receive.
			if (cutVer == 0 || CURRVERSION < cutVer) cutVer = CURRVERSION;
			if (BASEVERSION > cutVer) return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

			iRet = destBuf.writeUInt8(bType);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			int iCurUsedSize = 0;
			// The title's length is not known yet, so the position of a four-byte placeholder is
			// remembered here and filled in after the string is written.
			int iCurSizePos = 0;
			iCurSizePos = destBuf.getUsedSize();
			iRet = destBuf.reserve(sizeof(UInt32));
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;

			// Snapshot of the used size after the placeholder, so the later subtraction counts
			// only the string bytes.
			iCurUsedSize = destBuf.getUsedSize();
			int strLen = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szTitle);
			// Rejects 64 or more characters so that the characters plus the terminator fit the 64
			// bytes that unpack accepts.
			if (strLen >= 64)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			iRet = destBuf.writeCString(szTitle, strLen);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			// Explicit terminator; unpack requires the final byte of the string to be zero.
			iRet = destBuf.writeUInt8(0);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			// Example: title "abc" writes 3 bytes plus the terminator, so 4 is stored at the
			// remembered position; an empty title stores 1.
			iCurUsedSize = destBuf.getUsedSize() - iCurUsedSize;
			iRet = destBuf.writeUInt32((uint)iCurUsedSize, iCurSizePos);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = destBuf.writeUInt8(bIsOpen);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			// The count byte is written before it is range-checked, so a count above 20 leaves
			// that byte appended when the error returns.
			iRet = destBuf.writeUInt8(bDisplayAwardNum);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			if (20 < bDisplayAwardNum)
			{
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i0 = 0; i0 < bDisplayAwardNum; i0++) {
				iRet = astDisplayAwardInfo[i0].pack(ref destBuf, cutVer);
				if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
					return iRet;
			}
			iRet = destBuf.writeUInt8(bDrawInfoNum);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			if (3 < bDrawInfoNum)
			{
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i0 = 0; i0 < bDrawInfoNum; i0++) {
				iRet = astDrawInfo[i0].pack(ref destBuf, cutVer);
				if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
					return iRet;
			}
			return iRet;
		}

		/// <summary>
		/// Reads fields in exactly the order pack writes them, overwriting this object's fields;
		/// any mismatch in order between the two methods corrupts every later field.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if (cutVer == 0 || CURRVERSION < cutVer) cutVer = CURRVERSION;
			if (BASEVERSION > cutVer) return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

			iRet = srcBuf.readUInt8(ref bType);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			uint iCurUsedSize = 0;
			// Byte length of the title including its terminator, as written by pack.
			iRet = srcBuf.readUInt32(ref iCurUsedSize);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			// Rejects a length larger than the bytes still unread, before any string byte is
			// consumed.
			if ((int)iCurUsedSize > srcBuf.getLeftSize())
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			// The title buffer holds 64 bytes, so 64 is the largest length accepted here.
			if ((int)iCurUsedSize > (szTitle.GetLength(0)))
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			// A zero length cannot even hold the terminator.
			if (1U > iCurUsedSize)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			iRet = srcBuf.readCString(ref szTitle, (int)iCurUsedSize);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			// Example: length 3 with bytes 'H','i',0 passes; a final byte other than zero is
			// rejected.
			if (0 != szTitle[iCurUsedSize - 1])
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			// The first zero must be the last byte. Example: length 5 with "Hi" and three zeros
			// gives 2 + 1 = 3, which differs from 5, so it fails.
			int iCurStrLen = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szTitle) + 1;
			if (iCurUsedSize != (uint)iCurStrLen)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			iRet = srcBuf.readUInt8(ref bIsOpen);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = srcBuf.readUInt8(ref bDisplayAwardNum);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			// The count is checked before the loop so it never indexes past the 20 preallocated
			// slots.
			if (20 < bDisplayAwardNum)
			{
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i0 = 0; i0 < bDisplayAwardNum; i0++) {
				iRet = astDisplayAwardInfo[i0].unpack(ref srcBuf, cutVer);
				if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
					return iRet;
			}
			iRet = srcBuf.readUInt8(ref bDrawInfoNum);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			if (3 < bDrawInfoNum)
			{
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i0 = 0; i0 < bDrawInfoNum; i0++) {
				iRet = astDrawInfo[i0].unpack(ref srcBuf, cutVer);
				if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
					return iRet;
			}
			return iRet;
		}
	};

	/// <summary>
	/// Fixed six-byte record: a four-byte address followed by a two-byte port, with no count or
	/// length fields.
	/// </summary>
	public class IPAddrInfo
	{
		public UInt32	dwIP;		//IP地址
		public UInt16	wPort;		//端口号
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;

		public tsf4g_tdr_csharp.TdrError.ErrorType construct()
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}

		public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if (cutVer == 0 || CURRVERSION < cutVer) cutVer = CURRVERSION;
			if (BASEVERSION > cutVer) return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

			iRet = destBuf.writeUInt32(dwIP);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = destBuf.writeUInt16(wPort);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			return iRet;
		}

		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if (cutVer == 0 || CURRVERSION < cutVer) cutVer = CURRVERSION;
			if (BASEVERSION > cutVer) return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

			iRet = srcBuf.readUInt32(ref dwIP);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = srcBuf.readUInt16(ref wPort);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			return iRet;
		}
	};

	/// <summary>
	/// Up to 64 addresses preceded by a one-byte count; only the first bNum slots go on the wire.
	/// </summary>
	public class IPAddrArray
	{
		public byte	bNum;
		public IPAddrInfo[]	astAddrInfo;

		public IPAddrArray()
		{
			astAddrInfo = new IPAddrInfo[64];
			for (int i0 = 0; i0 < 64; i0++)
			{ 
						astAddrInfo[i0] = new IPAddrInfo();
			}
		}

		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;

		public tsf4g_tdr_csharp.TdrError.ErrorType construct()
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}

		public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if (cutVer == 0 || CURRVERSION < cutVer) cutVer = CURRVERSION;
			if (BASEVERSION > cutVer) return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

			iRet = destBuf.writeUInt8(bNum);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			// Counts 65 to 255 fit in the byte but exceed the array, so they are refused with
			// TDR_ERR_REFER_SURPASS_COUNT after the count byte has been written.
			if (64 < bNum)
			{
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i0 = 0; i0 < bNum; i0++) {
				iRet = astAddrInfo[i0].pack(ref destBuf, cutVer);
				if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
					return iRet;
			}
			return iRet;
		}

		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if (cutVer == 0 || CURRVERSION < cutVer) cutVer = CURRVERSION;
			if (BASEVERSION > cutVer) return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

			iRet = srcBuf.readUInt8(ref bNum);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			if (64 < bNum)
			{
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			// Elements are unpacked into existing objects, so the array must come from the
			// constructor and no slot may have been set to null.
			for (int i0 = 0; i0 < bNum; i0++) {
				iRet = astAddrInfo[i0].unpack(ref srcBuf, cutVer);
				if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
					return iRet;
			}
			return iRet;
		}
	};

	/// <summary>
	/// Two header bytes, then a count and up to three IPAddrArray lists, each of which has its own
	/// count.
	/// </summary>
	public class WorldIDTypeIPListInfo
	{
		public byte	bWorldID;		//ID取值是：0 - 9，跟SSPKG 里面的一样，方便用统一的宏定义，其中，9是测试区ID
		public byte	bIDType;		//实际ID的类型，0 - xy型, 1 - 分号型, 2 - 逗号型，3 - 加号型
		public byte	bNetworkTypeNum;		//网络类型数目，取值范围：[0, 3]
		public IPAddrArray[]	astNetworkIPArray;

		public WorldIDTypeIPListInfo()
		{
			// Each of the three slots preallocates 64 address records, so one instance creates 192
			// IPAddrInfo objects.
			astNetworkIPArray = new IPAddrArray[3];
			for (int i0 = 0; i0 < 3; i0++)
			{ 
						astNetworkIPArray[i0] = new IPAddrArray();
			}
		}

		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;

		public tsf4g_tdr_csharp.TdrError.ErrorType construct()
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}

		public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if (cutVer == 0 || CURRVERSION < cutVer) cutVer = CURRVERSION;
			if (BASEVERSION > cutVer) return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

			iRet = destBuf.writeUInt8(bWorldID);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = destBuf.writeUInt8(bIDType);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = destBuf.writeUInt8(bNetworkTypeNum);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			// The limit of 3 matches the array size set in the constructor; changing one requires
			// changing the other in both pack and unpack.
			if (3 < bNetworkTypeNum)
			{
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i0 = 0; i0 < bNetworkTypeNum; i0++) {
				iRet = astNetworkIPArray[i0].pack(ref destBuf, cutVer);
				if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
					return iRet;
			}
			return iRet;
		}

		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if (cutVer == 0 || CURRVERSION < cutVer) cutVer = CURRVERSION;
			if (BASEVERSION > cutVer) return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

			iRet = srcBuf.readUInt8(ref bWorldID);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = srcBuf.readUInt8(ref bIDType);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = srcBuf.readUInt8(ref bNetworkTypeNum);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			if (3 < bNetworkTypeNum)
			{
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i0 = 0; i0 < bNetworkTypeNum; i0++) {
				iRet = astNetworkIPArray[i0].unpack(ref srcBuf, cutVer);
				if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
					return iRet;
			}
			return iRet;
		}
	};

	/// <summary>
	/// A length-prefixed name followed by a count and up to nine ID-type entries.
	/// </summary>
	public class WorldIPListInfo
	{
		public byte[]	szName;		//大区名称
		public byte	bIDTypeNum;		//大区下面的ID类型数目，取值范围为[0, 9]
		public WorldIDTypeIPListInfo[]	astWorldIDTypeIPListInfo;

		public WorldIPListInfo()
		{
			// Holds 63 characters plus the terminator; pack and unpack both depend on this length
			// of 64.
			szName = new byte[64];
			astWorldIDTypeIPListInfo = new WorldIDTypeIPListInfo[9];
			for (int i0 = 0; i0 < 9; i0++)
			{ 
						astWorldIDTypeIPListInfo[i0] = new WorldIDTypeIPListInfo();
			}
		}

		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;

		public tsf4g_tdr_csharp.TdrError.ErrorType construct()
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}

		public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if (cutVer == 0 || CURRVERSION < cutVer) cutVer = CURRVERSION;
			if (BASEVERSION > cutVer) return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

			// Same placeholder-then-backfill length scheme as the lottery title: the four bytes
			// are reserved first and filled with the string size afterward.
			int iCurUsedSize = 0;
			int iCurSizePos = 0;
			iCurSizePos = destBuf.getUsedSize();
			iRet = destBuf.reserve(sizeof(UInt32));
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;

			iCurUsedSize = destBuf.getUsedSize();
			int strLen = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szName);
			if (strLen >= 64)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			iRet = destBuf.writeCString(szName, strLen);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = destBuf.writeUInt8(0);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iCurUsedSize = destBuf.getUsedSize() - iCurUsedSize;
			iRet = destBuf.writeUInt32((uint)iCurUsedSize, iCurSizePos);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = destBuf.writeUInt8(bIDTypeNum);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			if (9 < bIDTypeNum)
			{
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i0 = 0; i0 < bIDTypeNum; i0++) {
				iRet = astWorldIDTypeIPListInfo[i0].pack(ref destBuf, cutVer);
				if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
					return iRet;
			}
			return iRet;
		}

		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if (cutVer == 0 || CURRVERSION < cutVer) cutVer = CURRVERSION;
			if (BASEVERSION > cutVer) return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

			uint iCurUsedSize = 0;
			iRet = srcBuf.readUInt32(ref iCurUsedSize);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			if ((int)iCurUsedSize > srcBuf.getLeftSize())
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			// Measured against the actual buffer length, so enlarging szName in the constructor
			// also raises the accepted length here, but the limit of 64 in pack must be changed by
			// hand.
			if ((int)iCurUsedSize > (szName.GetLength(0)))
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			if (1U > iCurUsedSize)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			iRet = srcBuf.readCString(ref szName, (int)iCurUsedSize);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			if (0 != szName[iCurUsedSize - 1])
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			int iCurStrLen = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szName) + 1;
			if (iCurUsedSize != (uint)iCurStrLen)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			iRet = srcBuf.readUInt8(ref bIDTypeNum);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			// Caps the loop at the nine preallocated entries.
			if (9 < bIDTypeNum)
			{
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i0 = 0; i0 < bIDTypeNum; i0++) {
				iRet = astWorldIDTypeIPListInfo[i0].unpack(ref srcBuf, cutVer);
				if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
					return iRet;
			}
			return iRet;
		}
	};

	/// <summary>
	/// Root of the address tree: a four-byte version, a world count and up to 16 WorldIPListInfo
	/// entries.
	/// </summary>
	public class IPListInfo
	{
		public UInt32	dwVersion;		//IP服务器列表版本
		public byte	bWorldNum;		//大区的数目
		public WorldIPListInfo[]	astWorldIPListInfo;

		public IPListInfo()
		{
			// Building this object preallocates 16 × 9 × 3 × 64 = 27648 IPAddrInfo records,
			// whatever counts are later used.
			astWorldIPListInfo = new WorldIPListInfo[16];
			for (int i0 = 0; i0 < 16; i0++)
			{ 
						astWorldIPListInfo[i0] = new WorldIPListInfo();
			}
		}

		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;

		public tsf4g_tdr_csharp.TdrError.ErrorType construct()
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}

		public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			// With CURRVERSION and BASEVERSION both 1, every cutVer ends up as 1, and that value
			// is what every nested entry receives.
			if (cutVer == 0 || CURRVERSION < cutVer) cutVer = CURRVERSION;
			if (BASEVERSION > cutVer) return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

			iRet = destBuf.writeUInt32(dwVersion);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = destBuf.writeUInt8(bWorldNum);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			// The count is written before being checked, as in the other count fields.
			if (16 < bWorldNum)
			{
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i0 = 0; i0 < bWorldNum; i0++) {
				iRet = astWorldIPListInfo[i0].pack(ref destBuf, cutVer);
				if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
					return iRet;
			}
			return iRet;
		}

		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if (cutVer == 0 || CURRVERSION < cutVer) cutVer = CURRVERSION;
			if (BASEVERSION > cutVer) return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

			iRet = srcBuf.readUInt32(ref dwVersion);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = srcBuf.readUInt8(ref bWorldNum);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			if (16 < bWorldNum)
			{
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			// Only bWorldNum entries are refreshed; higher slots keep data from any earlier unpack
			// into this object.
			for (int i0 = 0; i0 < bWorldNum; i0++) {
				iRet = astWorldIPListInfo[i0].unpack(ref srcBuf, cutVer);
				if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
					return iRet;
			}
			return iRet;
		}
	};

	/// <summary>
	/// A length-prefixed URL of at most 1023 characters followed by a two-byte port.
	/// </summary>
	public class SvrDomainInfo
	{
		public byte[]	szURL;		//URL
		public UInt16	wPort;		//端口号
		public SvrDomainInfo()
		{
			// Each instance carries a 1024-byte buffer whatever the URL length, so the 16 slots of
			// WorldIDTypeDomainListInfo hold 16384 bytes.
			szURL = new byte[1024];
		}

		/// <summary>
		/// BASEVERSION 6: a nonzero cutVer from 1 to 5 is refused with TDR_ERR_CUTVER_TOO_SMALL,
		/// while 0 or anything above 6 becomes 6.
		/// </summary>
		public static readonly uint BASEVERSION = 6;
		public static readonly uint CURRVERSION = 6;

		public tsf4g_tdr_csharp.TdrError.ErrorType construct()
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}

		public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if (cutVer == 0 || CURRVERSION < cutVer) cutVer = CURRVERSION;
			if (BASEVERSION > cutVer) return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

			int iCurUsedSize = 0;
			int iCurSizePos = 0;
			iCurSizePos = destBuf.getUsedSize();
			iRet = destBuf.reserve(sizeof(UInt32));
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;

			iCurUsedSize = destBuf.getUsedSize();
			int strLen = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szURL);
			// 1024 or more characters would leave no room for the terminator within the 1024 bytes
			// that unpack accepts.
			if (strLen >= 1024)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			iRet = destBuf.writeCString(szURL, strLen);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = destBuf.writeUInt8(0);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iCurUsedSize = destBuf.getUsedSize() - iCurUsedSize;
			iRet = destBuf.writeUInt32((uint)iCurUsedSize, iCurSizePos);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = destBuf.writeUInt16(wPort);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			return iRet;
		}

		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if (cutVer == 0 || CURRVERSION < cutVer) cutVer = CURRVERSION;
			if (BASEVERSION > cutVer) return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

			uint iCurUsedSize = 0;
			iRet = srcBuf.readUInt32(ref iCurUsedSize);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			if ((int)iCurUsedSize > srcBuf.getLeftSize())
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			// Largest accepted wire length is 1024, which is the URL plus its terminator.
			if ((int)iCurUsedSize > (szURL.GetLength(0)))
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			if (1U > iCurUsedSize)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			iRet = srcBuf.readCString(ref szURL, (int)iCurUsedSize);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			if (0 != szURL[iCurUsedSize - 1])
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			int iCurStrLen = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szURL) + 1;
			if (iCurUsedSize != (uint)iCurStrLen)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			// The port follows the string, so it can be read only after the length prefix has been
			// consumed correctly.
			iRet = srcBuf.readUInt16(ref wPort);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			return iRet;
		}
	};

	/// <summary>
	/// Two header bytes, a count, then up to 16 SvrDomainInfo entries.
	/// </summary>
	public class WorldIDTypeDomainListInfo
	{
		public byte	bWorldID;		//ID取值是：0 - 9，跟SSPKG 里面的一样，方便用统一的宏定义，其中，9是测试区ID
		public byte	bIDType;		//实际ID的类型，0 - xy型, 1 - 分号型, 2 - 逗号型，3 - 加号型
		public byte	bDomainNum;		//下面DOMAIN的数目
		public SvrDomainInfo[]	astDomainInfo;

		public WorldIDTypeDomainListInfo()
		{
			astDomainInfo = new SvrDomainInfo[16];
			for (int i0 = 0; i0 < 16; i0++)
			{ 
						astDomainInfo[i0] = new SvrDomainInfo();
			}
		}

		/// <summary>
		/// Shares version bounds with SvrDomainInfo, so after clamping, the cutVer passed to each
		/// domain entry is always 6.
		/// </summary>
		public static readonly uint BASEVERSION = 6;
		public static readonly uint CURRVERSION = 6;

		public tsf4g_tdr_csharp.TdrError.ErrorType construct()
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}

		public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if (cutVer == 0 || CURRVERSION < cutVer) cutVer = CURRVERSION;
			if (BASEVERSION > cutVer) return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

			iRet = destBuf.writeUInt8(bWorldID);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = destBuf.writeUInt8(bIDType);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = destBuf.writeUInt8(bDomainNum);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			// Limit of 16 mirrors the constructor's array size.
			if (16 < bDomainNum)
			{
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i0 = 0; i0 < bDomainNum; i0++) {
				iRet = astDomainInfo[i0].pack(ref destBuf, cutVer);
				if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
					return iRet;
			}
			return iRet;
		}

		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
		{
			tsf4g_tdr_csharp.TdrError.ErrorType iRet = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if (cutVer == 0 || CURRVERSION < cutVer) cutVer = CURRVERSION;
			if (BASEVERSION > cutVer) return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

			iRet = srcBuf.readUInt8(ref bWorldID);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = srcBuf.readUInt8(ref bIDType);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			iRet = srcBuf.readUInt8(ref bDomainNum);
			if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
				return iRet;
			if (16 < bDomainNum)
			{
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			// Nested entries reuse the preallocated objects, and a failure part way leaves earlier
			// entries already overwritten.
			for (int i0 = 0; i0 < bDomainNum; i0++) {
				iRet = astDomainInfo[i0].unpack(ref srcBuf, cutVer);
				if(tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != iRet)
					return iRet;
			}
			return iRet;
		}
	};
}
