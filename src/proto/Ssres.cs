/*
 * Defines two records, a commodity and the item entries it holds. Each one copies itself to and
 * from byte buffers in two layouts and can render itself as text. pack writes a length-prefixed
 * form that unpack reads back: every string is preceded by a 4-byte length, and only the first
 * iItemCount items are present. load reads a fixed-width image in which every string fills its
 * whole array and all five item slots are present. Commodity hands each item slot to
 * CommodityPackedItemInfo's matching method on the same buffer object, so reading or writing
 * continues where the outer record stopped. Every step returns a TdrError code, and the first
 * failure ends the call.
 */
namespace SSRes {
    using System;
	using tsf4g_tdr_csharp;

/// <summary>
/// One item entry, made of two 32-bit integers. It takes 8 bytes in both the packed and the loaded
/// layout, with iItemID first.
/// </summary>
public class  CommodityPackedItemInfo : tsf4g_csharp_interface
{
	public Int32	iItemID;
	/// <summary>
	/// 物品数量
	/// </summary>
	public Int32	iItemValue;

	public CommodityPackedItemInfo()
	{
	}
	/// <summary>
	/// Both versions are 1, so any cutVer given to pack, unpack or load is normalized to 1; for
	/// example 0 or 7 both become 1.
	/// </summary>
	public static readonly UInt32 BASEVERSION = 1;
	public static readonly UInt32 CURRVERSION = 1;

	/// <summary>
	/// Does no initialization; the fields keep their current values, which are zero right after the
	/// constructor.
	/// </summary>
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		return iRet;
	}

	/// <summary>
	/// Wraps the array in a TdrWriteBuf limited to size bytes and writes the record from its start.
	/// The array must be non-empty and at least size long. buffer and usedSize are replaced only
	/// when the write succeeds; on any error they keep the caller's values.
	/// </summary>
	public TdrError.ErrorType pack(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
	{
		if (null == buffer || 0 == buffer.GetLength(0) || size > buffer.GetLength(0)) 
		{
			return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
		}
	
		TdrWriteBuf destBuf = new TdrWriteBuf(ref buffer, size);
		
		TdrError.ErrorType iRet = pack(ref destBuf , cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR == iRet)
		{
			buffer = destBuf.getBeginPtr();
			usedSize = destBuf.getUsedSize();
		}
		return iRet;
	}
	/// <summary>
	/// Writes iItemID and then iItemValue, 4 bytes each. unpack and load read them in this same
	/// order, so all three must change together.
	/// </summary>
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, UInt32 cutVer)
	{		
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0 means the current version, and a value above CURRVERSION is clamped down
		// to it.
		if (0 == cutVer || CommodityPackedItemInfo.CURRVERSION < cutVer)
		{
			cutVer = CommodityPackedItemInfo.CURRVERSION;
		}
		if (CommodityPackedItemInfo.BASEVERSION > cutVer)
		{
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}
		
		

		iRet = destBuf.writeInt32(this.iItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = destBuf.writeInt32(this.iItemValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;


        return iRet;
	}
	

	/// <summary>
	/// 默认为网络序列化，采用网络字节序
	/// </summary>
	public TdrError.ErrorType unpack(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
	{
		// Same buffer checks as pack. usedSize is taken from the read buffer whether or not the
		// read succeeded, so on failure it shows how far reading got.
		if (null == buffer || 0 == buffer.GetLength(0) || size > buffer.GetLength(0)) 
		{
			return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
		}
		
		TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);
		
		TdrError.ErrorType iRet = unpack(ref srcBuf,cutVer);
		
		usedSize = srcBuf.getUsedSize();

		return iRet;
	}
	/// <summary>
	/// Reads the two fields in pack's order. If the buffer runs short, the first failing read's
	/// error is returned, and any field not yet reached keeps its old value.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, UInt32 cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CommodityPackedItemInfo.CURRVERSION < cutVer)
		{
			cutVer = CommodityPackedItemInfo.CURRVERSION;
		}
		if (CommodityPackedItemInfo.BASEVERSION > cutVer)
		{
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}
	
		
		
		

		iRet = srcBuf.readInt32 (ref this.iItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = srcBuf.readInt32 (ref this.iItemValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;


		
		return iRet;
	}
	

	/// <summary>
	/// 默认为主机打包，采用主机字节序
	/// </summary>
	public TdrError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
	{
		if (null == buffer || 0 == buffer.GetLength(0) || size > buffer.GetLength(0)) 
		{
			return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
		}
		
		TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);
		
		TdrError.ErrorType iRet = load(ref srcBuf, cutVer);
		
		usedSize = srcBuf.getUsedSize();

		return iRet;
	}
	public TdrError.ErrorType load(ref TdrReadBuf srcBuf, UInt32 cutVer)
	{
		// Called on the caller's buffer before any read, so the integers are taken in host order.
		// Commodity.load passes its own buffer here, so the call repeats once for each item slot.
		srcBuf.disableEndian();
		
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CommodityPackedItemInfo.CURRVERSION < cutVer)
		{
			cutVer = CommodityPackedItemInfo.CURRVERSION;
		}
		if (CommodityPackedItemInfo.BASEVERSION > cutVer)
		{
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}
		
			
			
		

		iRet = srcBuf.readInt32 (ref this.iItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = srcBuf.readInt32 (ref this.iItemValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;


		
		return iRet;
	}
	

	/// <summary>
	/// 默认为主机可见字符打印，使用tab键缩进
	/// </summary>
	public TdrError.ErrorType visualize(ref string buffer, int indent, char separator)
	{
		TdrVisualBuf destBuf = new TdrVisualBuf();
		
		// The text is copied to buffer even when a field fails to print, so a partial rendering
		// can come back together with an error code.
		TdrError.ErrorType iRet = visualize(ref destBuf, indent, separator);
		buffer = destBuf.getVisualBuf();
		
		return iRet;
	}
	public TdrError.ErrorType visualize(ref TdrVisualBuf destBuf, int indent, char separator)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		

		iRet = TdrBufUtil.printVariable (ref destBuf,indent, separator, "[iItemID]", "{0:d}", iItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
	    }
		iRet = TdrBufUtil.printVariable (ref destBuf,indent, separator, "[iItemValue]", "{0:d}", iItemValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
	    }


		return iRet;
	}
	

	/// <summary>
	/// Only checks that the array is non-empty and at least size long, then defers to the overload
	/// below; sizeInfo is never written.
	/// </summary>
	public TdrError.ErrorType getSizeInfo(byte[] buffer, int size, ref UInt32 sizeInfo)
	{
		if (0 == buffer.GetLength(0) || size > buffer.GetLength(0)) 
		{
			return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
		}
		
		TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);
		
		TdrError.ErrorType iRet = getSizeInfo(srcBuf, ref sizeInfo);
		
		return iRet;
	}
	/// <summary>
	/// Always returns TDR_ERR_HAVE_NOT_SET_SIZEINFO, whatever the buffer holds.
	/// </summary>
	public TdrError.ErrorType getSizeInfo(TdrReadBuf srcBuf, ref UInt32 sizeInfo)
	{
		
		return TdrError.ErrorType.TDR_ERR_HAVE_NOT_SET_SIZEINFO;
	}
}

/// <summary>
/// A shop entry. Its four text fields are NUL-terminated byte strings held in fixed arrays,
/// followed by prices, a sale tag, up to five item entries and purchase limits.
/// </summary>
public class  Commodity : tsf4g_csharp_interface
{
	public Int32	iID;
	/// <summary>
	/// 道具名字
	/// </summary>
	public byte[]	szName;
	/// <summary>
	/// 道具描述
	/// </summary>
	public byte[]	szDesc;
	public byte[]	szName_EN;
	public byte[]	szDesc_EN;
	/// <summary>
	/// 战利品兑换价格
	/// </summary>
	public Int32	iTrophyPrice;
	/// <summary>
	/// 金币兑换价格
	/// </summary>
	public Int32	iGoldPrice;
	/// <summary>
	/// 促销标签
	/// </summary>
	public UInt32	dwSaleTag;
	/// <summary>
	/// 物品数
	/// </summary>
	public Int32	iItemCount;
	/// <summary>
	/// Capacity is fixed at 5. pack, unpack and visualize reject an iItemCount outside 0..5, and
	/// load always reads all 5 slots.
	/// </summary>
	public CommodityPackedItemInfo[]	astItems = new CommodityPackedItemInfo[5];
	/// <summary>
	/// 购买等级限制
	/// </summary>
	public Int32	iGoldLevelLimit;
	/// <summary>
	/// 购买成就限制：成就ID
	/// </summary>
	public Int32	iGoldAchievementID;
	/// <summary>
	/// 购买成就限制：成就等级
	/// </summary>
	public Int32	iGoldAchievementLevel;

	/// <summary>
	/// Allocates the string arrays at their field sizes of 16 and 255 bytes, and fills every item
	/// slot. unpack and load read into these arrays, so their lengths bound the string sizes that
	/// are accepted, and the item loops can index any slot below 5.
	/// </summary>
	public Commodity()
	{
		szName = new byte[16];
		szDesc = new byte[255];
		szName_EN = new byte[16];
		szDesc_EN = new byte[255];
		
		for (int i = 0; i != 5; ++i)
		{
			astItems[i] = new CommodityPackedItemInfo();
		}
	}
	/// <summary>
	/// As in the item class, cutVer is always normalized to 1.
	/// </summary>
	public static readonly UInt32 BASEVERSION = 1;
	public static readonly UInt32 CURRVERSION = 1;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		return iRet;
	}

	/// <summary>
	/// Same contract as the item's pack wrapper: on failure the caller's buffer and usedSize keep
	/// their values.
	/// </summary>
	public TdrError.ErrorType pack(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
	{
		if (null == buffer || 0 == buffer.GetLength(0) || size > buffer.GetLength(0)) 
		{
			return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
		}
	
		TdrWriteBuf destBuf = new TdrWriteBuf(ref buffer, size);
		
		TdrError.ErrorType iRet = pack(ref destBuf , cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR == iRet)
		{
			buffer = destBuf.getBeginPtr();
			usedSize = destBuf.getUsedSize();
		}
		return iRet;
	}
	/// <summary>
	/// Writes iID, then each string as a 4-byte length followed by its bytes and a zero, then the
	/// prices, sale tag and count, the first iItemCount items, and the three limit fields.
	/// </summary>
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, UInt32 cutVer)
	{		
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || Commodity.CURRVERSION < cutVer)
		{
			cutVer = Commodity.CURRVERSION;
		}
		if (Commodity.BASEVERSION > cutVer)
		{
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}
		
		

		iRet = destBuf.writeInt32(this.iID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;

		// Reserves 4 bytes for the length before the string's size is known. pos1 marks where that
		// length is filled in later, and pos2 marks where the string starts.
		int pos1 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		
		int pos2 = destBuf.getUsedSize();
		uint refVar1 = (uint)TdrTypeUtil.cstrlen(this.szName);
		// cstrlen counts the bytes before the first zero. A result of 16 or more leaves no room
		// for the terminator in a 16-byte field, so at most 15 characters are accepted.
		if (16 <= refVar1) 
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		} 
		iRet = destBuf.writeCString(this.szName, (int)refVar1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		// The zero is written separately because writeCString is given only refVar1 bytes, and
		// that count leaves out the terminator.
		iRet = destBuf.writeUInt8((byte)0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		
		// Example: szName holding "abc" gives refVar1 = 3, and four bytes are written (a, b, c,
		// 0). So 4 is stored at pos1; the length counts the terminator, which is what unpack
		// expects.
		int refVar1Len = destBuf.getUsedSize()-pos2;
		iRet = destBuf.writeUInt32((UInt32)refVar1Len, pos1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;


		int pos3 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		
		int pos4 = destBuf.getUsedSize();
		uint refVar2 = (uint)TdrTypeUtil.cstrlen(this.szDesc);
		// A 255-byte field takes up to 254 characters plus the zero.
		if (255 <= refVar2) 
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		} 
		iRet = destBuf.writeCString(this.szDesc, (int)refVar2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = destBuf.writeUInt8((byte)0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		
		int refVar2Len = destBuf.getUsedSize()-pos4;
		iRet = destBuf.writeUInt32((UInt32)refVar2Len, pos3);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;


		// Same reserve, write and fill-in sequence for szName_EN, with the same 15-character limit
		// as szName.
		int pos5 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		
		int pos6 = destBuf.getUsedSize();
		uint refVar3 = (uint)TdrTypeUtil.cstrlen(this.szName_EN);
		if (16 <= refVar3) 
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		} 
		iRet = destBuf.writeCString(this.szName_EN, (int)refVar3);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = destBuf.writeUInt8((byte)0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		
		int refVar3Len = destBuf.getUsedSize()-pos6;
		iRet = destBuf.writeUInt32((UInt32)refVar3Len, pos5);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;


		// Same sequence again for szDesc_EN, limited to 254 characters.
		int pos7 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		
		int pos8 = destBuf.getUsedSize();
		uint refVar4 = (uint)TdrTypeUtil.cstrlen(this.szDesc_EN);
		if (255 <= refVar4) 
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		} 
		iRet = destBuf.writeCString(this.szDesc_EN, (int)refVar4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = destBuf.writeUInt8((byte)0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		
		int refVar4Len = destBuf.getUsedSize()-pos8;
		iRet = destBuf.writeUInt32((UInt32)refVar4Len, pos7);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = destBuf.writeInt32(this.iTrophyPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = destBuf.writeInt32(this.iGoldPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = destBuf.writeUInt32(this.dwSaleTag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		// The count is written before it is checked. A negative or over-5 value therefore fails
		// after part of the record is already in the buffer.
		iRet = destBuf.writeInt32(this.iItemCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		
		if (0 > this.iItemCount) 
		{
			return TdrError.ErrorType.TDR_ERR_MINUS_REFER_VALUE;
		}
		if (5 < this.iItemCount) 
		{
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		// Only the first iItemCount slots are written. With iItemCount = 2, astItems[0] and
		// astItems[1] add 16 bytes, and slots 2 to 4 are skipped.
		for (int i = 0; i != this.iItemCount; ++i) 
		{
			// Each item gets the normalized cutVer and writes into the same buffer, continuing
			// right after the count.
			iRet = astItems[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
		    }
			
		}
		iRet = destBuf.writeInt32(this.iGoldLevelLimit);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = destBuf.writeInt32(this.iGoldAchievementID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = destBuf.writeInt32(this.iGoldAchievementLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;


        return iRet;
	}
	

	/// <summary>
	/// 默认为网络序列化，采用网络字节序
	/// </summary>
	public TdrError.ErrorType unpack(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
	{
		if (null == buffer || 0 == buffer.GetLength(0) || size > buffer.GetLength(0)) 
		{
			return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
		}
		
		TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);
		
		TdrError.ErrorType iRet = unpack(ref srcBuf,cutVer);
		
		usedSize = srcBuf.getUsedSize();

		return iRet;
	}
	/// <summary>
	/// Mirrors pack field for field. Each string is checked before its bytes are accepted. Only
	/// iItemCount items are read, so later slots keep their previous contents.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, UInt32 cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || Commodity.CURRVERSION < cutVer)
		{
			cutVer = Commodity.CURRVERSION;
		}
		if (Commodity.BASEVERSION > cutVer)
		{
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}
	
		
		
		

		iRet = srcBuf.readInt32 (ref this.iID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;

		uint szName_cstrlen = 0;
		// This prefix counts the string bytes plus the terminator.
		iRet = srcBuf.readUInt32 (ref szName_cstrlen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		// Rejects a prefix larger than the unread remainder before anything is copied.
		if ((int)szName_cstrlen > srcBuf.getLeftSize())
		{
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		// Rejects a prefix above the 16-byte capacity the constructor gave the array.
		if ((int)szName_cstrlen > szName.GetLength(0))
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		// A prefix of 0 cannot hold even the terminator.
		if (1 > szName_cstrlen)
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}
		iRet = srcBuf.readCString(ref this.szName, (int)szName_cstrlen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;

		// The last byte the prefix covers must be the zero that pack writes.
		if (0 != this.szName[szName_cstrlen - 1])
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		// cstrlen + 1 must equal the prefix, which rejects an embedded zero. For example, the
		// bytes a, 0, c, 0 with prefix 4 give cstrlen 1, so 2 != 4 and the read fails.
		int szNameStrLen = TdrTypeUtil.cstrlen(this.szName) +1;
		if (szName_cstrlen != szNameStrLen)
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}

		// Same checks for szDesc, against its 255-byte capacity.
		uint szDesc_cstrlen = 0;
		iRet = srcBuf.readUInt32 (ref szDesc_cstrlen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		if ((int)szDesc_cstrlen > srcBuf.getLeftSize())
		{
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if ((int)szDesc_cstrlen > szDesc.GetLength(0))
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > szDesc_cstrlen)
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}
		iRet = srcBuf.readCString(ref this.szDesc, (int)szDesc_cstrlen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;

		if (0 != this.szDesc[szDesc_cstrlen - 1])
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		int szDescStrLen = TdrTypeUtil.cstrlen(this.szDesc) +1;
		if (szDesc_cstrlen != szDescStrLen)
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}

		// Same checks for szName_EN, with a capacity of 16.
		uint szName_EN_cstrlen = 0;
		iRet = srcBuf.readUInt32 (ref szName_EN_cstrlen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		if ((int)szName_EN_cstrlen > srcBuf.getLeftSize())
		{
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if ((int)szName_EN_cstrlen > szName_EN.GetLength(0))
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > szName_EN_cstrlen)
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}
		iRet = srcBuf.readCString(ref this.szName_EN, (int)szName_EN_cstrlen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;

		if (0 != this.szName_EN[szName_EN_cstrlen - 1])
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		int szName_ENStrLen = TdrTypeUtil.cstrlen(this.szName_EN) +1;
		if (szName_EN_cstrlen != szName_ENStrLen)
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}

		// Same checks for szDesc_EN, with a capacity of 255.
		uint szDesc_EN_cstrlen = 0;
		iRet = srcBuf.readUInt32 (ref szDesc_EN_cstrlen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		if ((int)szDesc_EN_cstrlen > srcBuf.getLeftSize())
		{
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if ((int)szDesc_EN_cstrlen > szDesc_EN.GetLength(0))
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > szDesc_EN_cstrlen)
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}
		iRet = srcBuf.readCString(ref this.szDesc_EN, (int)szDesc_EN_cstrlen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;

		if (0 != this.szDesc_EN[szDesc_EN_cstrlen - 1])
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		int szDesc_ENStrLen = TdrTypeUtil.cstrlen(this.szDesc_EN) +1;
		if (szDesc_EN_cstrlen != szDesc_ENStrLen)
		{
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		iRet = srcBuf.readInt32 (ref this.iTrophyPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = srcBuf.readInt32 (ref this.iGoldPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = srcBuf.readUInt32 (ref this.dwSaleTag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = srcBuf.readInt32 (ref this.iItemCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;

		// The count is checked after it is read and before any item. A count below 0 or above 5
		// fails here instead of indexing past the five slots.
		if (0 > this.iItemCount)
		{
			return TdrError.ErrorType.TDR_ERR_MINUS_REFER_VALUE;
		}
		if (5 < this.iItemCount)
		{
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for (int i = 0; i != this.iItemCount; ++i)
		{
			// Items are read from the same buffer in slot order, with the normalized cutVer.
			iRet = astItems[i].unpack(ref srcBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
		    }
			
		}
		iRet = srcBuf.readInt32 (ref this.iGoldLevelLimit);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = srcBuf.readInt32 (ref this.iGoldAchievementID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = srcBuf.readInt32 (ref this.iGoldAchievementLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;


		
		return iRet;
	}
	

	/// <summary>
	/// 默认为主机打包，采用主机字节序
	/// </summary>
	public TdrError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, UInt32 cutVer)
	{
		if (null == buffer || 0 == buffer.GetLength(0) || size > buffer.GetLength(0)) 
		{
			return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
		}
		
		TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);
		
		TdrError.ErrorType iRet = load(ref srcBuf, cutVer);
		
		usedSize = srcBuf.getUsedSize();

		return iRet;
	}
	/// <summary>
	/// Reads the fixed-width image. Each string takes its full array length whatever its content,
	/// all five item slots are read whatever iItemCount says, and the count is not range-checked.
	/// </summary>
	public TdrError.ErrorType load(ref TdrReadBuf srcBuf, UInt32 cutVer)
	{
		// Puts the buffer into host order before the first read. Each item's load makes the same
		// call on the same buffer.
		srcBuf.disableEndian();
		
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || Commodity.CURRVERSION < cutVer)
		{
			cutVer = Commodity.CURRVERSION;
		}
		if (Commodity.BASEVERSION > cutVer)
		{
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}
		
			
			
		

		iRet = srcBuf.readInt32 (ref this.iID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		

		// 16 is the full szName size, so the read covers the terminator and any bytes after it.
		// The four sizes 16, 255, 16 and 255 add up to 542 bytes of text.
		int refVar1 = 16;
		iRet = srcBuf.readCString(ref this.szName, refVar1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		
		int refVar2 = 255;
		iRet = srcBuf.readCString(ref this.szDesc, refVar2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		
		int refVar3 = 16;
		iRet = srcBuf.readCString(ref this.szName_EN, refVar3);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		
		int refVar4 = 255;
		iRet = srcBuf.readCString(ref this.szDesc_EN, refVar4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		

		iRet = srcBuf.readInt32 (ref this.iTrophyPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = srcBuf.readInt32 (ref this.iGoldPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;

		iRet = srcBuf.readUInt32 (ref this.dwSaleTag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		
		iRet = srcBuf.readInt32 (ref this.iItemCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		
		// Always reads 5 slots, matching the array. With the sizes requested here, the record
		// spans 4 + 542 + 16 + 40 + 12 = 614 bytes.
		for (int i = 0; i != 5; ++i)
		{
			iRet = astItems[i].load(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
		    }
			
		}

		iRet = srcBuf.readInt32 (ref this.iGoldLevelLimit);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = srcBuf.readInt32 (ref this.iGoldAchievementID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;
		iRet = srcBuf.readInt32 (ref this.iGoldAchievementLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			return iRet;


		
		return iRet;
	}
	

	/// <summary>
	/// 默认为主机可见字符打印，使用tab键缩进
	/// </summary>
	public TdrError.ErrorType visualize(ref string buffer, int indent, char separator)
	{
		TdrVisualBuf destBuf = new TdrVisualBuf();
		
		TdrError.ErrorType iRet = visualize(ref destBuf, indent, separator);
		buffer = destBuf.getVisualBuf();
		
		return iRet;
	}
	/// <summary>
	/// Prints the fields through TdrBufUtil in declaration order, with the items nested between
	/// iItemCount and the limit fields.
	/// </summary>
	public TdrError.ErrorType visualize(ref TdrVisualBuf destBuf, int indent, char separator)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		iRet = TdrBufUtil.printVariable (ref destBuf,indent, separator, "[iID]", "{0:d}", iID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
	    }
		iRet = TdrBufUtil.printString (ref destBuf,indent, separator, "[szName]", this.szName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
	    }
		iRet = TdrBufUtil.printString (ref destBuf,indent, separator, "[szDesc]", this.szDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
	    }
		iRet = TdrBufUtil.printString (ref destBuf,indent, separator, "[szName_EN]", this.szName_EN);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
	    }
		iRet = TdrBufUtil.printString (ref destBuf,indent, separator, "[szDesc_EN]", this.szDesc_EN);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
	    }
		iRet = TdrBufUtil.printVariable (ref destBuf,indent, separator, "[iTrophyPrice]", "{0:d}", iTrophyPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
	    }
		iRet = TdrBufUtil.printVariable (ref destBuf,indent, separator, "[iGoldPrice]", "{0:d}", iGoldPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
	    }
		iRet = TdrBufUtil.printVariable (ref destBuf,indent, separator, "[dwSaleTag]", "{0:d}", dwSaleTag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
	    }
		iRet = TdrBufUtil.printVariable (ref destBuf,indent, separator, "[iItemCount]", "{0:d}", iItemCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
	    }

		// The count is checked only after it has been printed. An out-of-range value still shows
		// in the output before the error ends the rendering, and the limit fields are then not
		// printed.
		if (0 > iItemCount)
		{
			return TdrError.ErrorType.TDR_ERR_MINUS_REFER_VALUE;
		}
		if (5 < iItemCount)
		{
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for (int i = 0; i != iItemCount; ++i)
		{
			// A null slot is skipped instead of being dereferenced.
			if (null == astItems[i])
			{
				continue;
			}
			// Prints the [astItems] label with index i ahead of that item's own fields.
			iRet = TdrBufUtil.printVariable (ref destBuf,indent, separator, "[astItems]", i, true);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			// A negative indent is passed down unchanged. Otherwise the item is printed one level
			// deeper, so indent 0 puts the items at 1.
			if (0 > indent)
			{
				iRet = astItems[i].visualize(ref destBuf, indent, separator);
			}
			else
			{
				iRet = astItems[i].visualize(ref destBuf, indent+1, separator);
			}
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
		}

		iRet = TdrBufUtil.printVariable (ref destBuf,indent, separator, "[iGoldLevelLimit]", "{0:d}", iGoldLevelLimit);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
	    }
		iRet = TdrBufUtil.printVariable (ref destBuf,indent, separator, "[iGoldAchievementID]", "{0:d}", iGoldAchievementID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
	    }
		iRet = TdrBufUtil.printVariable (ref destBuf,indent, separator, "[iGoldAchievementLevel]", "{0:d}", iGoldAchievementLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
		{
			return iRet;
	    }


		return iRet;
	}
	

	/// <summary>
	/// Only checks the array length against size, then defers to the overload below; sizeInfo is
	/// left as passed.
	/// </summary>
	public TdrError.ErrorType getSizeInfo(byte[] buffer, int size, ref UInt32 sizeInfo)
	{
		if (0 == buffer.GetLength(0) || size > buffer.GetLength(0)) 
		{
			return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
		}
		
		TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);
		
		TdrError.ErrorType iRet = getSizeInfo(srcBuf, ref sizeInfo);
		
		return iRet;
	}
	/// <summary>
	/// Always returns TDR_ERR_HAVE_NOT_SET_SIZEINFO, like the item class.
	/// </summary>
	public TdrError.ErrorType getSizeInfo(TdrReadBuf srcBuf, ref UInt32 sizeInfo)
	{
		
		return TdrError.ErrorType.TDR_ERR_HAVE_NOT_SET_SIZEINFO;
	}
}
}
