/*
 * Each class here writes its public fields in a fixed order to a TdrWriteBuf with pack, and reads
 * them back in the same order from a TdrReadBuf with unpack. CSMsg is the outer envelope: it
 * handles its head first, then uses the head's wMsgID to pick which body CSMsgPara packs or
 * unpacks. Each pack and unpack normalizes the cut version, so a zero or too-large value means the
 * class's current version. Fields added in later versions, such as bVipLevel, are written or read
 * only when the cut version reaches them. Every step returns the first non-success error code at
 * once, leaving the buffer partly written or the object partly filled.
 */
using System;
using tsf4g_tdr_csharp;
namespace Protocol
{
    /// <summary>
    /// Envelope that pairs a head with a body whose layout depends on the head's message ID.
    /// </summary>
    public class CSMsg
    {
        /// <summary>
        /// stHead and stMsgPara are allocated once here and reused by every later pack and unpack
        /// call on this object.
        /// </summary>
        public CSMsgHead stHead; public CSMsgPara stMsgPara; public CSMsg(){stHead=new CSMsgHead();stMsgPara=new CSMsgPara();} 
        public static readonly uint BASEVERSION = 1;
        /// <summary>
        /// A cut version of 0 or above 16 is clamped to 16 by pack and unpack, and the clamped
        /// value is passed on to the head and body as their own cut version.
        /// </summary>
        public static readonly uint CURRVERSION = 16;
        /// <summary>
        /// construct changes no field and only reports success; allocation happens in the
        /// constructor instead.
        /// </summary>
        public TdrError.ErrorType construct (){ TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR; return tdr_ret;}

        /// <summary>
        /// Writes the head, then the body, then stores the byte count of both as a UInt32 at the
        /// offset where the head began. For example, if the buffer held 10 bytes before the call
        /// and head plus body take 40, the value 40 is written at offset 10.
        /// </summary>
        public TdrError.ErrorType pack (ref TdrWriteBuf destBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            // Both positions are the used size before anything is written, and the length write at
            // the end targets this offset.
            Int32 tdruCpackLenPos = destBuf.getUsedSize();
            Int32 tdruCpackBeginPos = destBuf.getUsedSize();
            // A head failure returns before the body or the length value is written.
            tdr_ret = stHead.pack (ref destBuf,cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            // The head's message ID selects the body layout, so the head must be handled before
            // the body to set this selector.
            Int64 tdru_cunionsel = ( long )stHead.wMsgID;
            tdr_ret = stMsgPara.pack (tdru_cunionsel, ref destBuf,cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            // The length spans head and body together, from the start offset to the current end of
            // the buffer.
            Int32 nTdrPackLen = destBuf.getUsedSize() - tdruCpackBeginPos;
            // Writes at an explicit offset rather than appending, so the used size is measured
            // before this call.
            tdr_ret = destBuf.writeUInt32((UInt32)nTdrPackLen,tdruCpackLenPos);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            return tdr_ret;
        }

        /// <summary>
        /// Reads a UInt32 length at the buffer's current used position and rejects the message if
        /// fewer bytes remain than that length. It then reads head and body with the same selector
        /// rule as pack. The length serves only that bounds check; parsing does not compare the
        /// bytes consumed against it.
        /// </summary>
        public TdrError.ErrorType unpack (ref TdrReadBuf srcBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            UInt32 tdruCpackLen = 0;
            // The offset argument is the current position, so this reads the length value stored
            // at the start of the message.
            tdr_ret = srcBuf.readUInt32(ref tdruCpackLen, srcBuf.getUsedSize());
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            // Example: a length of 40 with only 30 bytes left returns TDR_ERR_SHORT_BUF_FOR_READ
            // before any field is touched.
            if (srcBuf.getLeftSize() < tdruCpackLen)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }
            // Unlike pack, version normalization here happens after the length check.
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            tdr_ret = stHead.unpack (ref srcBuf,cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            // wMsgID comes from the head just unpacked; if the head read fails, the method returns
            // above and no body is decoded.
            Int64 tdru_cunionsel = ( long )stHead.wMsgID;
            tdr_ret = stMsgPara.unpack (tdru_cunionsel, ref srcBuf,cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            return tdr_ret;
        }
    }

    /// <summary>
    /// Purchase request body made of four UInt32 values and two bytes in a fixed order; bVipLevel
    /// is present on the wire only from version 12.
    /// </summary>
    public class CSReqBuyCommodityPara
    {
        /// <summary>
        /// Wire order is dwClientTime, dwReqBuySeq, dwCommodityID, bPayType,
        /// dwCommodityListVersion, then bVipLevel. That is 18 bytes at version 12 and 17 bytes
        /// below it.
        /// </summary>
        public UInt32 dwClientTime; public UInt32 dwReqBuySeq; public UInt32 dwCommodityID; public byte bPayType; public UInt32 dwCommodityListVersion; public byte bVipLevel; 
        /* MEMO: 协议起始版本号 */
        public static readonly uint BASEVERSION = 1;
        /* MEMO: 协议当前版本号 */
        public static readonly uint CURRVERSION = 12;
        /* MEMO: 新增VIP等级 */
        public static readonly uint VERSION_bVipLevel = 12;
        public TdrError.ErrorType construct (){ TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR; return tdr_ret;}

        /// <summary>
        /// Writes the fields in declaration order; the cut version decides only whether the
        /// trailing bVipLevel byte is written.
        /// </summary>
        public TdrError.ErrorType pack (ref TdrWriteBuf destBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            // Example: a cutVer of 0 or 20 becomes 12, so bVipLevel is written; a cutVer of 11
            // stays 11, and the packed body ends after dwCommodityListVersion.
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            tdr_ret = destBuf.writeUInt32(dwClientTime);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = destBuf.writeUInt32(dwReqBuySeq);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = destBuf.writeUInt32(dwCommodityID);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = destBuf.writeUInt8(bPayType);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = destBuf.writeUInt32(dwCommodityListVersion);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            // This field is version-gated, so both sides must use the same cut version, or the
            // reader will consume one byte more or less than was written.
            if (VERSION_bVipLevel <= cutVer)
            {
                tdr_ret = destBuf.writeUInt8(bVipLevel);
                if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
                {
                    return tdr_ret;
                }
            }
            return tdr_ret;
        }

        /// <summary>
        /// Reads the same sequence as pack and assigns each field as it is read, so a failure
        /// midway leaves earlier fields updated and later ones unchanged.
        /// </summary>
        public TdrError.ErrorType unpack (ref TdrReadBuf srcBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            tdr_ret = srcBuf.readUInt32(ref dwClientTime);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = srcBuf.readUInt32(ref dwReqBuySeq);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = srcBuf.readUInt32(ref dwCommodityID);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = srcBuf.readUInt8(ref bPayType);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = srcBuf.readUInt32(ref dwCommodityListVersion);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            if (VERSION_bVipLevel <= cutVer)
            {
                tdr_ret = srcBuf.readUInt8(ref bVipLevel);
                if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
                {
                    return tdr_ret;
                }
            }
            else
            {
                // When the cut version predates the field, bVipLevel is reset to 0 so a reused
                // object does not keep a value from an earlier message.
                bVipLevel = 0;
            }
            return tdr_ret;
        }
    }

    /// <summary>
    /// Purchase result body: a PromptInfo result, seven UInt32 counters, and a count byte followed
    /// by that many ItemDBInfo records, at most 5.
    /// </summary>
    public class CSResBuyCommodityPara
    {
        /// <summary>
        /// The constructor fills all 5 array slots so unpack can decode into existing objects; only
        /// the first bUpdateItemNum entries are carried on the wire.
        /// </summary>
        public PromptInfo stResultInfo; public UInt32 dwReqBuySeq; public UInt32 dwCommodityID; public UInt32 dwConsumedGold; public UInt32 dwRemainGold; public UInt32 dwConsumedTrophy; public UInt32 dwRemainTrophy; public UInt32 dwCurTire; public byte bUpdateItemNum; public ItemDBInfo[] astItemDBInfo; public CSResBuyCommodityPara(){stResultInfo=new PromptInfo();astItemDBInfo=new ItemDBInfo[5];for(int i_astItemDBInfo=0;i_astItemDBInfo<5;++i_astItemDBInfo){astItemDBInfo[i_astItemDBInfo]=new ItemDBInfo();}} 
        /* MEMO: 协议起始版本号 */
        public static readonly uint BASEVERSION = 1;
        /* MEMO: 协议当前版本号 */
        public static readonly uint CURRVERSION = 1;
        public TdrError.ErrorType construct (){ TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR; return tdr_ret;}

        /// <summary>
        /// Writes the result info, the seven counters, the item count, and then the first
        /// bUpdateItemNum items, in that order.
        /// </summary>
        public TdrError.ErrorType pack (ref TdrWriteBuf destBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            // stResultInfo comes first and is packed with the same cut version, so its layout also
            // depends on that value.
            tdr_ret = stResultInfo.pack(ref destBuf,cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = destBuf.writeUInt32(dwReqBuySeq);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = destBuf.writeUInt32(dwCommodityID);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = destBuf.writeUInt32(dwConsumedGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = destBuf.writeUInt32(dwRemainGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = destBuf.writeUInt32(dwConsumedTrophy);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = destBuf.writeUInt32(dwRemainTrophy);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = destBuf.writeUInt32(dwCurTire);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = destBuf.writeUInt8(bUpdateItemNum);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            // The limit matches the 5 slots allocated in the constructor, so a count of 6 returns
            // TDR_ERR_REFER_SURPASS_COUNT instead of indexing past the array.
            if (5 < bUpdateItemNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            // Items are packed in array order from index 0; with a count of 0, nothing follows the
            // count byte.
            for (int i_astItemDBInfo=0; i_astItemDBInfo < bUpdateItemNum; ++i_astItemDBInfo)
            {
                tdr_ret = astItemDBInfo[i_astItemDBInfo].pack(ref destBuf,cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
                {
                    return tdr_ret;
                }
            }
            return tdr_ret;
        }

        /// <summary>
        /// Mirrors pack field for field, and checks the count read from the wire against 5 before
        /// any item is decoded.
        /// </summary>
        public TdrError.ErrorType unpack (ref TdrReadBuf srcBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            tdr_ret = stResultInfo.unpack(ref srcBuf,cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = srcBuf.readUInt32(ref dwReqBuySeq);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = srcBuf.readUInt32(ref dwCommodityID);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = srcBuf.readUInt32(ref dwConsumedGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = srcBuf.readUInt32(ref dwRemainGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = srcBuf.readUInt32(ref dwConsumedTrophy);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = srcBuf.readUInt32(ref dwRemainTrophy);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = srcBuf.readUInt32(ref dwCurTire);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = srcBuf.readUInt8(ref bUpdateItemNum);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            // This guards the fixed array: a wire count of 9, for example, fails here rather than
            // reading into slots that do not exist.
            if (5 < bUpdateItemNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            // Slots at index bUpdateItemNum and above keep whatever they held before, since only
            // the first bUpdateItemNum entries are overwritten.
            for (int i_astItemDBInfo=0; i_astItemDBInfo < bUpdateItemNum; ++i_astItemDBInfo)
            {
                tdr_ret = astItemDBInfo[i_astItemDBInfo].unpack(ref srcBuf,cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
                {
                    return tdr_ret;
                }
            }
            return tdr_ret;
        }
    }

    /// <summary>
    /// Pairs an item ID with a rate, packed as a UInt32 followed by one byte, so each entry takes 5
    /// bytes.
    /// </summary>
    public class ItemCutoffInfo
    {
        public UInt32 dwItemID; public byte bCutoffRate; 
        /* MEMO: 协议起始版本号 */
        public static readonly uint BASEVERSION = 1;
        /* MEMO: 协议当前版本号 */
        public static readonly uint CURRVERSION = 1;
        public TdrError.ErrorType construct (){ TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR; return tdr_ret;}

        /// <summary>
        /// Writes dwItemID and then bCutoffRate; neither field depends on the cut version.
        /// </summary>
        public TdrError.ErrorType pack (ref TdrWriteBuf destBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            tdr_ret = destBuf.writeUInt32(dwItemID);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = destBuf.writeUInt8(bCutoffRate);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            return tdr_ret;
        }

        /// <summary>
        /// Reads the two fields back in the order pack wrote them.
        /// </summary>
        public TdrError.ErrorType unpack (ref TdrReadBuf srcBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            tdr_ret = srcBuf.readUInt32(ref dwItemID);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = srcBuf.readUInt8(ref bCutoffRate);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            return tdr_ret;
        }
    }

    /// <summary>
    /// Request body carrying a single UInt32 client time, 4 bytes on the wire.
    /// </summary>
    public class CSReqGetCutoffInfoPara
    {
        public UInt32 dwClientTime; 
        /* MEMO: 协议起始版本号 */
        public static readonly uint BASEVERSION = 1;
        /* MEMO: 协议当前版本号 */
        public static readonly uint CURRVERSION = 1;
        public TdrError.ErrorType construct (){ TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR; return tdr_ret;}

        public TdrError.ErrorType pack (ref TdrWriteBuf destBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            tdr_ret = destBuf.writeUInt32(dwClientTime);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            return tdr_ret;
        }

        public TdrError.ErrorType unpack (ref TdrReadBuf srcBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            tdr_ret = srcBuf.readUInt32(ref dwClientTime);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            return tdr_ret;
        }
    }

    /// <summary>
    /// Response body with a result PromptInfo, a count byte, and up to 64 ItemCutoffInfo entries
    /// preallocated by the constructor.
    /// </summary>
    public class CSResGetCutoffInfoPara
    {
        public PromptInfo stResultInfo; public byte bNum; public ItemCutoffInfo[] astItemCutoffInfo; public CSResGetCutoffInfoPara(){stResultInfo=new PromptInfo();astItemCutoffInfo=new ItemCutoffInfo[64];for(int i_astItemCutoffInfo=0;i_astItemCutoffInfo<64;++i_astItemCutoffInfo){astItemCutoffInfo[i_astItemCutoffInfo]=new ItemCutoffInfo();}} 
        /* MEMO: 协议起始版本号 */
        public static readonly uint BASEVERSION = 1;
        /* MEMO: 协议当前版本号 */
        public static readonly uint CURRVERSION = 1;
        public TdrError.ErrorType construct (){ TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR; return tdr_ret;}

        public TdrError.ErrorType pack (ref TdrWriteBuf destBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            tdr_ret = stResultInfo.pack(ref destBuf,cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = destBuf.writeUInt8(bNum);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            // The limit of 64 equals the allocated array length; at 5 bytes per entry, the list
            // adds at most 320 bytes after the count byte.
            if (64 < bNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            // Example: a bNum of 3 writes entries 0, 1 and 2, which is 15 bytes in total.
            for (int i_astItemCutoffInfo=0; i_astItemCutoffInfo < bNum; ++i_astItemCutoffInfo)
            {
                tdr_ret = astItemCutoffInfo[i_astItemCutoffInfo].pack(ref destBuf,cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
                {
                    return tdr_ret;
                }
            }
            return tdr_ret;
        }

        public TdrError.ErrorType unpack (ref TdrReadBuf srcBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            tdr_ret = stResultInfo.unpack(ref srcBuf,cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = srcBuf.readUInt8(ref bNum);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            // A count byte can hold values up to 255, so this check is what keeps the loop inside
            // the 64-entry array.
            if (64 < bNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            // Entries at index bNum and above keep their earlier contents.
            for (int i_astItemCutoffInfo=0; i_astItemCutoffInfo < bNum; ++i_astItemCutoffInfo)
            {
                tdr_ret = astItemCutoffInfo[i_astItemCutoffInfo].unpack(ref srcBuf,cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
                {
                    return tdr_ret;
                }
            }
            return tdr_ret;
        }
    }

    /// <summary>
    /// Balance request body holding only the client time, with the same layout as
    /// CSReqGetCutoffInfoPara.
    /// </summary>
    public class CSReqGetBalancePara
    {
        public UInt32 dwClientTime; 
        /* MEMO: 协议起始版本号 */
        public static readonly uint BASEVERSION = 1;
        /* MEMO: 协议当前版本号 */
        public static readonly uint CURRVERSION = 1;
        public TdrError.ErrorType construct (){ TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR; return tdr_ret;}

        public TdrError.ErrorType pack (ref TdrWriteBuf destBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            tdr_ret = destBuf.writeUInt32(dwClientTime);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            return tdr_ret;
        }

        public TdrError.ErrorType unpack (ref TdrReadBuf srcBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            tdr_ret = srcBuf.readUInt32(ref dwClientTime);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            return tdr_ret;
        }
    }

    /// <summary>
    /// Balance response: the result info followed by iBalance, which is written and read as a
    /// signed Int32, so negative values are carried as such.
    /// </summary>
    public class CSResGetBalancePara
    {
        public PromptInfo stResultInfo; public Int32 iBalance; 
        /* MEMO: 协议起始版本号 */
        public static readonly uint BASEVERSION = 1;
        /* MEMO: 协议当前版本号 */
        public static readonly uint CURRVERSION = 1;
        /// <summary>
        /// Only stResultInfo needs allocating, because iBalance is a value type.
        /// </summary>
        public CSResGetBalancePara(){stResultInfo=new PromptInfo();} 
        public TdrError.ErrorType construct (){ TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR; return tdr_ret;}

        public TdrError.ErrorType pack (ref TdrWriteBuf destBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            tdr_ret = stResultInfo.pack(ref destBuf,cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = destBuf.writeInt32(iBalance);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            return tdr_ret;
        }

        public TdrError.ErrorType unpack (ref TdrReadBuf srcBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            tdr_ret = stResultInfo.unpack(ref srcBuf,cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = srcBuf.readInt32(ref iBalance);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            return tdr_ret;
        }
    }

    /// <summary>
    /// Recharge request body carrying two zero-terminated byte strings, each preceded by a UInt32
    /// length that counts the terminator. The constructor sizes their buffers at 64 and 4096 bytes.
    /// </summary>
    public class CSReqIapRechargePara
    {
        public byte[] szTransaction; public byte[] szReceipt; public CSReqIapRechargePara(){szTransaction=new byte[64];szReceipt=new byte[4096];} 
        /* MEMO: 协议起始版本号 */
        public static readonly uint BASEVERSION = 1;
        /* MEMO: 协议当前版本号 */
        public static readonly uint CURRVERSION = 1;
        public TdrError.ErrorType construct (){ TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR; return tdr_ret;}

        /// <summary>
        /// For each string, it reserves 4 bytes, writes the text and a zero byte, then fills the
        /// reserved slot with the number of bytes written. Example: szTransaction holding abc
        /// followed by zeros gives cstrlen 3, so it writes 3 bytes plus a 0 and stores 4 as the
        /// length.
        /// </summary>
        public TdrError.ErrorType pack (ref TdrWriteBuf destBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            // The length slot's offset is taken before reserving and the string's start after, so
            // their later difference counts only the text plus its terminator.
            Int32 tdruCpackLenPos = destBuf.getUsedSize();
            tdr_ret = destBuf.reserve(4);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            Int32 tdruCpackBeginPos = destBuf.getUsedSize();
            int itdruStrLen = TdrTypeUtil.cstrlen (szTransaction);
            // The text must leave room for the terminator within the 64-byte field: 63 characters
            // pass, and a length of 64 or more fails.
            if (itdruStrLen >= 64)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            tdr_ret = destBuf.writeCString(szTransaction,itdruStrLen);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            // The terminator is written separately, since writeCString is given only the text
            // length.
            tdr_ret = destBuf.writeUInt8(0);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            Int32 nTdrPackLen = destBuf.getUsedSize() - tdruCpackBeginPos;
            tdr_ret = destBuf.writeUInt32((UInt32)nTdrPackLen,tdruCpackLenPos);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            // The receipt uses the same reserve, write and fill sequence, limited to 4095
            // characters plus the terminator.
            tdruCpackLenPos = destBuf.getUsedSize();
            tdr_ret = destBuf.reserve(4);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdruCpackBeginPos = destBuf.getUsedSize();
            itdruStrLen = TdrTypeUtil.cstrlen (szReceipt);
            if (itdruStrLen >= 4096)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            tdr_ret = destBuf.writeCString(szReceipt,itdruStrLen);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            tdr_ret = destBuf.writeUInt8(0);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            nTdrPackLen = destBuf.getUsedSize() - tdruCpackBeginPos;
            tdr_ret = destBuf.writeUInt32((UInt32)nTdrPackLen,tdruCpackLenPos);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            return tdr_ret;
        }

        /// <summary>
        /// For each string, it reads the length, checks it against the remaining bytes and the
        /// destination array, and reads that many bytes. It then requires the last byte to be zero,
        /// with no earlier zero.
        /// </summary>
        public TdrError.ErrorType unpack (ref TdrReadBuf srcBuf,uint cutVer)
        {
            TdrError.ErrorType tdr_ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer)||(CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            UInt32 tdruCpackLen = 0;
            // Unlike CSMsg.unpack, this read has no offset argument and takes the value at the
            // current read position.
            tdr_ret = srcBuf.readUInt32(ref tdruCpackLen);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            // The length is checked before copying, so a length larger than the remaining data
            // cannot make the copy read past the buffer.
            if (tdruCpackLen > srcBuf.getLeftSize())
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }
            int itdruStrLen ;
            // A length of 65 or more would not fit szTransaction's 64 bytes, and 0 is rejected
            // next because even an empty string carries its terminator.
            if (tdruCpackLen > szTransaction.GetLength (0))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            if (1 > tdruCpackLen)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }
            // readCString receives the array by ref, together with the byte count taken from the
            // wire.
            tdr_ret = srcBuf.readCString(ref szTransaction, (int)tdruCpackLen);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            // The byte at position length minus 1 must be the terminator the packer wrote.
            if (szTransaction[tdruCpackLen - 1] != 0)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }
            // Embedded zeros fail here: bytes a, 0, c, 0 with length 4 give a cstrlen of 1, so 2
            // does not equal 4.
            itdruStrLen = TdrTypeUtil.cstrlen(szTransaction) + 1;
            if (tdruCpackLen != itdruStrLen)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }
            // The length variable is cleared and reused for the receipt string.
            tdruCpackLen = 0;
            tdr_ret = srcBuf.readUInt32(ref tdruCpackLen);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            if (tdruCpackLen > srcBuf.getLeftSize())
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }
            // Receipt lengths from 1 to 4096 are accepted, matching the array size set in the
            // constructor.
            if (tdruCpackLen > szReceipt.GetLength (0))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            if (1 > tdruCpackLen)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }
            tdr_ret = srcBuf.readCString(ref szReceipt, (int)tdruCpackLen);
            if (TdrError.ErrorType.TDR_NO_ERROR != tdr_ret)
            {
                return tdr_ret;
            }
            if (szReceipt[tdruCpackLen - 1] != 0)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }
            // The same terminator and embedded-zero checks apply to the receipt as to the
            // transaction string.
            itdruStrLen = TdrTypeUtil.cstrlen(szReceipt) + 1;
            if (tdruCpackLen != itdruStrLen)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }
            return tdr_ret;
        }
    }
}
