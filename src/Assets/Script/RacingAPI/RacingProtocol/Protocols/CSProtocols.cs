/*
 * Each class here is one message payload with public fields plus pack and unpack methods. pack
 * writes the fields into a TdrWriteBuf in declaration order, and unpack reads them back from a
 * TdrReadBuf in that same order, so the two methods must stay in step. Nested records such as
 * AwardInfo, PromptInfo, RacerInfo and LotteryInfo are handled by calling their own pack or unpack
 * with the same cutVer. Every step stops at the first non-success result, leaving the buffer
 * partly written or partly read. cutVer picks the layout: 0 or anything above CURRVERSION means
 * the newest, and only CSResGetLotteryInfoPara has a field that depends on it. The classes share
 * no state beyond their static version constants.
 */
using System;
using tsf4g_tdr_csharp;

namespace Protocol
{
    /// <summary>
    /// Level-up payload. On the wire it is a 16-bit level, a 64-bit experience value, a count byte,
    /// and then that many AwardInfo records written back to back.
    /// </summary>
    public class CSNtyLevelUpPara 
    {
        /// <summary>
        /// BASEVERSION is the oldest cut version this record accepts and CURRVERSION the newest.
        /// With both at 1, every accepted cutVer ends up as 1.
        /// </summary>
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public ushort wCurLevel;
        /// <summary>
        /// Written as a full eight bytes even when the value is small, so the award count always
        /// starts at offset 10 of this record.
        /// </summary>
        public ulong ullCurExp;
        public byte bLevelUpAwardNum;
        /// <summary>
        /// Fixed capacity of five. Only the first bLevelUpAwardNum entries are packed or unpacked.
        /// </summary>
        public AwardInfo[] astLevelUpAward;
        public CSNtyLevelUpPara()
        {
            // Entries are created up front because unpack fills the existing elements in place and
            // never allocates them. Elements past the received count keep whatever values they
            // held before.
            this.astLevelUpAward = new AwardInfo[5];
            for (int i = 0; i < 5; ++i) {
                this.astLevelUpAward[i] = new AwardInfo();
            }
        }
        /// <summary>
        /// Does no work and always reports success, so it neither clears fields nor resets the
        /// award array.
        /// </summary>
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }

        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            // A cutVer of 0, or one above CURRVERSION, is treated as CURRVERSION. For this record
            // both 0 and 7 become 1.
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            // Rejects versions older than the first layout. Nested records receive the same
            // clamped cutVer.
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // Each write ends the method at the first failing result, and bytes already written
            // stay in destBuf.
            ret = destBuf.writeUInt16(this.wCurLevel);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = destBuf.writeUInt64(this.ullCurExp);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = destBuf.writeUInt8(this.bLevelUpAwardNum);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            // This check runs after the count byte is already in the buffer. It keeps the loop
            // inside the five-slot array, so a count of 6 returns TDR_ERR_REFER_SURPASS_COUNT
            // instead of indexing past the end.
            if (5< this.bLevelUpAwardNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }

            // No per-entry length is written, so a reader can only find the next entry by decoding
            // AwardInfo's full layout.
            for (int i = 0; i <this.bLevelUpAwardNum; ++i )
            {
                ret = this.astLevelUpAward[i].pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            
            return ret;
        }

        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // Reads in exactly the order pack writes. Reordering either side shifts every later
            // field.
            ret = srcBuf.readUInt16(ref this.wCurLevel);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = srcBuf.readUInt64(ref this.ullCurExp);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = srcBuf.readUInt8(ref this.bLevelUpAwardNum);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            // Checked before the loop so a corrupt count cannot index past slot 4.
            // bLevelUpAwardNum still holds the out-of-range value when the error is returned.
            if (5< this.bLevelUpAwardNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }

            for (int i=0; i <this.bLevelUpAwardNum; ++i )
            {
                // Unpacks into the preallocated element, overwriting its fields rather than
                // replacing the object.
                ret = this.astLevelUpAward[i].unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            
            return ret;
        }
    }
    /// <summary>
    /// Carries a single byte, so the encoded payload is exactly one byte for every accepted
    /// version.
    /// </summary>
    public class CSNtyTaskUpdatedPara 
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public byte bDummyData;
        public CSNtyTaskUpdatedPara()
        {
        }
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }

        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // The byte is copied as is, with no check on its value.
            ret = destBuf.writeUInt8(this.bDummyData);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }

        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = srcBuf.readUInt8(ref this.bDummyData);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }
    }
    /// <summary>
    /// Request record mixing fixed-width integers with a length-prefixed, zero-terminated name. The
    /// wire order is: wID, dwFriendUID, a 32-bit byte count, the name bytes with terminator, then
    /// bFriendLanguage, bIsBroadcast and dwCarID.
    /// </summary>
    public class CSReqSendOpenPlatTipsPara 
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public ushort wID;
        public UInt32 dwFriendUID;
        /// <summary>
        /// Fixed 128-byte buffer holding a zero-terminated string. Pack accepts at most 127 bytes
        /// before the terminator.
        /// </summary>
        public byte[] szFriendName;
        public byte bFriendLanguage;
        public byte bIsBroadcast;
        public UInt32 dwCarID;
        public CSReqSendOpenPlatTipsPara()
        {
            // Allocated at full capacity because unpack checks incoming sizes against this array's
            // length and reads into it in place.
            this.szFriendName = new byte[128];
        }
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }

        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // The two leading fields are fixed width, so the length prefix always starts six bytes
            // into the record.
            ret = destBuf.writeUInt16(this.wID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = destBuf.writeUInt32(this.dwFriendUID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            //预留存储4字节的szFriendName使用的内存大小的空间
            int szFriendNameUsedMemSizePos = destBuf.getUsedSize();
            // The size is not known until the string is written, so its four-byte slot is reserved
            // here and filled later at the saved position.
            ret = destBuf.reserve(sizeof(UInt32));
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            // Marks where the string body starts. The used size after the terminator, minus this
            // mark, is the value stored in the reserved slot.
            int szFriendNameUsedMemSizeBegin = destBuf.getUsedSize();
            //变长数组占用内存计数: szFriendName
            int iszFriendName = TdrTypeUtil.cstrlen(szFriendName);
            // The limit is 127 rather than 128 because the terminator written below needs the last
            // byte. A 127-byte name passes; a 128-byte one is rejected.
            if (iszFriendName >= 128)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            // Passes the counted length, so only the name's bytes are written, not the whole
            // 128-byte array.
            ret = destBuf.writeCString(this.szFriendName,iszFriendName);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            // Appends the terminator explicitly. unpack requires the last counted byte to be zero
            // and the count to equal the string length plus one.
            ret = destBuf.writeUInt8((byte)(0));
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            //计算szFriendName使用内存的大小
            int szFriendNameUsedMemSize = destBuf.getUsedSize() - szFriendNameUsedMemSizeBegin;
            // Fills the reserved slot at its saved offset with the body size. For a 3-byte name,
            // the body is 3 name bytes plus the terminator, so 4 is stored.
            ret = destBuf.writeUInt32((UInt32)(szFriendNameUsedMemSize), szFriendNameUsedMemSizePos);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // These three fixed-width fields come after the variable-length name, so their offsets
            // depend on its length.
            ret = destBuf.writeUInt8(this.bFriendLanguage);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = destBuf.writeUInt8(this.bIsBroadcast);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = destBuf.writeUInt32(this.dwCarID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }

        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // Reads the same two fixed-width fields first, matching pack's order.
            ret = srcBuf.readUInt16(ref this.wID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = srcBuf.readUInt32(ref this.dwFriendUID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            // Length prefix written by pack. It counts the terminator, so an empty name arrives as
            // 1.
            UInt32 z_szFriendName = 0;
            ret = srcBuf.readUInt32(ref z_szFriendName);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // Rejects a prefix larger than what is left unread, before anything is copied into the
            // array.
            if ((int)z_szFriendName > srcBuf.getLeftSize())
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }

            // The array length is 128, so a prefix of 129 is refused even when the buffer holds
            // that many bytes.
            if ((int)z_szFriendName > this.szFriendName.GetLength(0))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }

            // A zero prefix leaves no room for the terminator, and the unsigned index
            // z_szFriendName-1 below would wrap.
            if (1 > z_szFriendName)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }

            // Copies exactly the prefixed number of bytes into the 128-byte array in place.
            ret = srcBuf.readCString(ref this.szFriendName,(int)z_szFriendName);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            // The last counted byte must be the terminator that pack writes.
            if (0 != this.szFriendName[z_szFriendName-1])
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }

            // Also rejects embedded zeros. With prefix 4 and bytes B,o,0,0, cstrlen gives 2, so
            // len is 3 and the record fails. B,o,b,0 gives len 4 and passes.
            int len = TdrTypeUtil.cstrlen(szFriendName) + 1;
            if (z_szFriendName != len)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }
            
            // Fields after the string start right after the counted bytes, so a wrong prefix would
            // misalign them; the checks above refuse such prefixes.
            ret = srcBuf.readUInt8(ref this.bFriendLanguage);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = srcBuf.readUInt8(ref this.bIsBroadcast);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = srcBuf.readUInt32(ref this.dwCarID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }
    }
    /// <summary>
    /// Response record: a nested PromptInfo followed by the 32-bit friend id. PromptInfo's own pack
    /// and unpack decide how many bytes it takes.
    /// </summary>
    public class CSResSendOpenPlatTipsPara 
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        /// <summary>
        /// Created in the constructor so pack and unpack can call it without a null check.
        /// </summary>
        public PromptInfo stResultInfo;
        public UInt32 dwFriendUID;
        public CSResSendOpenPlatTipsPara()
        {
            this.stResultInfo = new PromptInfo();
        }
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }

        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // The nested record gets the already clamped cutVer, so its layout follows the
            // caller's version choice.
            ret = this.stResultInfo.pack(ref destBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = destBuf.writeUInt32(this.dwFriendUID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }

        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // The friend id is read only after PromptInfo has consumed its bytes, whatever their
            // count.
            ret = this.stResultInfo.unpack(ref srcBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = srcBuf.readUInt32(ref this.dwFriendUID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }
    }
    /// <summary>
    /// One-byte payload carrying bMailType. The value is copied without any range check.
    /// </summary>
    public class CSNtyMailUpdatedPara 
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public byte bMailType;
        public CSNtyMailUpdatedPara()
        {
        }
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }

        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = destBuf.writeUInt8(this.bMailType);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }

        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = srcBuf.readUInt8(ref this.bMailType);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }
    }
    /// <summary>
    /// A single placeholder byte is sent so the request still has a body. Its value is not
    /// interpreted here.
    /// </summary>
    public class CSReqGetRookieAwardPara 
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public byte bDummy;
        public CSReqGetRookieAwardPara()
        {
        }
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }

        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = destBuf.writeUInt8(this.bDummy);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }

        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = srcBuf.readUInt8(ref this.bDummy);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }
    }
    /// <summary>
    /// PromptInfo followed by a 32-bit gold amount, in that order.
    /// </summary>
    public class CSResGetRookieAwardPara 
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public PromptInfo stResultInfo;
        public UInt32 dwGold;
        public CSResGetRookieAwardPara()
        {
            this.stResultInfo = new PromptInfo();
        }
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }

        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // The gold value's offset depends on PromptInfo's encoded size, so the two must be
            // unpacked in this same sequence.
            ret = this.stResultInfo.pack(ref destBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = destBuf.writeUInt32(this.dwGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }

        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = this.stResultInfo.unpack(ref srcBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = srcBuf.readUInt32(ref this.dwGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }
    }
    /// <summary>
    /// The payload is only the 32-bit racer id, four bytes on the wire.
    /// </summary>
    public class CSReqUpgradeRacerSkillPara 
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public UInt32 dwRacerID;
        public CSReqUpgradeRacerSkillPara()
        {
        }
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }

        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = destBuf.writeUInt32(this.dwRacerID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }

        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = srcBuf.readUInt32(ref this.dwRacerID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }
    }
    /// <summary>
    /// Response whose RacerInfo block is optional. A flag byte after PromptInfo decides whether the
    /// block is present, and two 32-bit gold values close the record.
    /// </summary>
    public class CSResUpgradeRacerSkillPara 
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public PromptInfo stResultInfo;
        /// <summary>
        /// Only the value 1 means the racer block is present. A 0, a 2 or any other value omits it
        /// on both sides.
        /// </summary>
        public byte bHasInfo;
        public RacerInfo stRacerInfo;
        public UInt32 dwConsumedGold;
        public UInt32 dwCurGold;
        public CSResUpgradeRacerSkillPara()
        {
            this.stResultInfo = new PromptInfo();
            // Created even when bHasInfo is not 1, so the field is never null. unpack leaves it
            // untouched in that case, so it may hold data from an earlier message.
            this.stRacerInfo = new RacerInfo();
        }
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }

        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = this.stResultInfo.pack(ref destBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = destBuf.writeUInt8(this.bHasInfo);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            // pack and unpack test the same value. If they disagreed, the gold fields would be
            // read from inside the racer block.
            if(1 == this.bHasInfo)
            {
                ret = this.stRacerInfo.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            
            // Written whether or not the racer block was, so the two gold fields always end the
            // record.
            ret = destBuf.writeUInt32(this.dwConsumedGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = destBuf.writeUInt32(this.dwCurGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }

        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = this.stResultInfo.unpack(ref srcBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = srcBuf.readUInt8(ref this.bHasInfo);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            // When the block is skipped, the reader moves straight on to dwConsumedGold.
            if(1 == this.bHasInfo)
            {
                ret = this.stRacerInfo.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            
            ret = srcBuf.readUInt32(ref this.dwConsumedGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = srcBuf.readUInt32(ref this.dwCurGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }
    }
    /// <summary>
    /// Request carrying the caller's dwVersion as four bytes. This data field plays no part in
    /// choosing the encoding, which cutVer alone controls.
    /// </summary>
    public class CSReqGetLotteryInfoPara 
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 1;
        public UInt32 dwVersion;
        public CSReqGetLotteryInfoPara()
        {
        }
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }

        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = destBuf.writeUInt32(this.dwVersion);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }

        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = srcBuf.readUInt32(ref this.dwVersion);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            return ret;
        }
    }
    /// <summary>
    /// The one record here whose layout varies with cutVer. bIsVipDisCount is appended only from
    /// version 9 on, while CURRVERSION is 16.
    /// </summary>
    public class CSResGetLotteryInfoPara 
    {
        public static readonly UInt32 BASEVERSION = 1;
        public static readonly UInt32 CURRVERSION = 16;
        /// <summary>
        /// First cut version that includes bIsVipDisCount. Both pack and unpack compare the clamped
        /// cutVer with it.
        /// </summary>
        public static readonly UInt32 VERSION_bIsVipDisCount = 9;
        public PromptInfo stResultInfo;
        public UInt32 dwCurVersion;
        public byte bIsOpen;
        public byte bNeedUpdate;
        public byte bLotteryInfoNum;
        public LotteryInfo[] astLotteryInfo;
        public byte bIsVipDisCount;
        public CSResGetLotteryInfoPara()
        {
            this.stResultInfo = new PromptInfo();
            // Three preallocated slots, filled in place by unpack.
            this.astLotteryInfo = new LotteryInfo[3];
            for (int i = 0; i < 3; ++i) {
                this.astLotteryInfo[i] = new LotteryInfo();
            }
        }
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }

        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            // With CURRVERSION at 16, a cutVer of 0 or 20 becomes 16, and 5 stays 5. The lower
            // bound of 1 is checked next.
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = this.stResultInfo.pack(ref destBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            // Four bytes follow PromptInfo here, and then three single-byte flags and counts.
            ret = destBuf.writeUInt32(this.dwCurVersion);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = destBuf.writeUInt8(this.bIsOpen);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = destBuf.writeUInt8(this.bNeedUpdate);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = destBuf.writeUInt8(this.bLotteryInfoNum);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            // Bounds the count to the three-slot array. A count of 4 fails after the count byte is
            // already in the buffer.
            if (3< this.bLotteryInfoNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }

            for (int i = 0; i <this.bLotteryInfoNum; ++i )
            {
                // Entries receive the same cutVer, so any versioned fields inside LotteryInfo
                // follow the same choice.
                ret = this.astLotteryInfo[i].pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }

            // With cutVer 8 the byte is omitted and the record ends after the lottery entries.
            // With cutVer 9, or the default 0 clamped to 16, it is appended.
            if (VERSION_bIsVipDisCount <= cutVer)
            {
                ret = destBuf.writeUInt8(this.bIsVipDisCount);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            
            return ret;
        }

        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, UInt32 cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            ret = this.stResultInfo.unpack(ref srcBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = srcBuf.readUInt32(ref this.dwCurVersion);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = srcBuf.readUInt8(ref this.bIsOpen);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret = srcBuf.readUInt8(ref this.bNeedUpdate);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            // The count is validated against the three slots before any entry is read.
            ret = srcBuf.readUInt8(ref this.bLotteryInfoNum);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            if (3< this.bLotteryInfoNum)
            {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }

            for (int i=0; i <this.bLotteryInfoNum; ++i )
            {
                ret = this.astLotteryInfo[i].unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }

            // Reader and writer must use the same cutVer. If the writer used 8 and the reader 16,
            // the reader takes the next byte after the entries as bIsVipDisCount.
            if (VERSION_bIsVipDisCount <= cutVer)
            {
                ret = srcBuf.readUInt8(ref this.bIsVipDisCount);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            else
            {
                // Older layouts have no such byte, so the field is reset to 0 rather than keeping
                // a value from an earlier unpack.
                this.bIsVipDisCount = 0;
            }
            
            return ret;
        }
    }
}
