/*
 * Holds one RacerParam record (an id, three fixed-size NUL-terminated byte strings, a 64-bit value
 * and a trophy count) and converts it to and from bytes with the tsf4g TDR buffer classes. pack
 * writes each string after a four-byte length field that is reserved first and filled in once the
 * string is written, and unpack reads those length fields and checks them against the array sizes
 * and the string's own terminator. load reads the strings at their full fixed widths with no
 * length fields, so it expects a different layout from the one pack writes. Every step returns the
 * first error code it meets.
 */
using tsf4g_tdr_csharp;
using SSRes;

namespace SSRes
{
    public class RacerParam: tsf4g_csharp_interface
    {
        /// <summary>
        /// With BASEVERSION and CURRVERSION both 1, a cutVer of 0 or anything above 1 is clamped to
        /// 1, so every call that gets past the clamp works as version 1.
        /// </summary>
        public static readonly uint BASEVERSION = 1;
        public static readonly uint CURRVERSION = 1;
        public int iRacerID;
        /// <summary>
        /// Fixed 16-byte array; pack accepts at most 15 text bytes so the terminator fits, and
        /// unpack accepts a length field of at most 16.
        /// </summary>
        public byte[] szName;
        public byte[] szResName;
        public byte[] szDesc;
        public ulong ullBufferBitArray;
        public int iTrophy;
        /// <summary>
        /// The array sizes 16, 32 and 256 are the same limits pack and unpack check and the widths
        /// load reads. They equal the STRING_LENGTH_MAX_*_RACER constants, but this class uses the
        /// literal numbers.
        /// </summary>
        public RacerParam()
        {
            szName = new byte[16];
            szResName = new byte[32];
            szDesc = new byte[256];
        }
        /// <summary>
        /// Does nothing and returns TDR_NO_ERROR, so the fields keep the values the constructor
        /// gave them.
        /// </summary>
        public TdrError.ErrorType construct()
        {
            TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

            return iRet;
        }

        /// <summary>
        /// Rejects a null or empty buffer, or a size larger than the array, and then packs into the
        /// first size bytes. buffer and usedSize are written only on success, so after a failure
        /// usedSize still holds the caller's value.
        /// </summary>
        public TdrError.ErrorType pack(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
        {
            if (null == buffer || 0 ==  buffer.GetLength(0) || size > buffer.GetLength(0))
            {
                return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }
            
            TdrWriteBuf hostWriteBuf = new TdrWriteBuf(ref buffer, size);
            TdrError.ErrorType ret = pack(ref hostWriteBuf,cutVer);
            if(TdrError.ErrorType.TDR_NO_ERROR == ret)
            {
                // Hands back whatever array the write buffer reports as its start, through the ref
                // parameter.
                buffer = hostWriteBuf.getBeginPtr();
                usedSize = hostWriteBuf.getUsedSize();
            }             
            return ret;
        }

        /// <summary>
        /// Layout written: int32 iRacerID; then for szName, szResName and szDesc a uint32 length
        /// (text plus terminator) followed by those bytes; then uint64 ullBufferBitArray and int32
        /// iTrophy.
        /// </summary>
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
        {
            TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
            int iNetOff = 0;
            int iSkipPos = 0;
            int iSkipSize = 0;
            

            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            iRet = destBuf.writeInt32(iRacerID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			 
			// Remember where the length field goes and reserve four bytes for it, because the
			// length is known only after the string has been written.
			iSkipPos = destBuf.getUsedSize();
			iRet = destBuf.reserve(sizeof(uint));
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			// iNetOff marks where the string bytes start, so the size written can be measured from
			// it afterwards.
			iNetOff = destBuf.getUsedSize();
			int szName_begin = TdrTypeUtil.cstrlen(szName);
			
			// A length of 16 or more would leave no room for the terminator inside the 16-byte
			// field.
			if (szName_begin >= 16)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			
			// Writes only the text bytes; the terminator is added by the next write.
			iRet = destBuf.writeCString(szName, szName_begin);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			iRet = destBuf.writeUInt8(0x0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			// Example: "Hello" writes 5 text bytes plus 1 terminator, so iSkipSize is 6.
			iSkipSize = destBuf.getUsedSize() - iNetOff;

			
			// Back-fill the reserved slot at iSkipPos with the measured size, without moving the
			// write position.
			iRet = destBuf.writeUInt32((uint)(iSkipSize), iSkipPos);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			 
			iSkipPos = destBuf.getUsedSize();
			iRet = destBuf.reserve(sizeof(uint));
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			iNetOff = destBuf.getUsedSize();
			int szResName_begin = TdrTypeUtil.cstrlen(szResName);
			
			// The same reserve, write and back-fill steps as szName, with a 32-byte limit.
			if (szResName_begin >= 32)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			
			iRet = destBuf.writeCString(szResName, szResName_begin);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			iRet = destBuf.writeUInt8(0x0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			iSkipSize = destBuf.getUsedSize() - iNetOff;

			
			iRet = destBuf.writeUInt32((uint)(iSkipSize), iSkipPos);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			 
			iSkipPos = destBuf.getUsedSize();
			iRet = destBuf.reserve(sizeof(uint));
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			iNetOff = destBuf.getUsedSize();
			int szDesc_begin = TdrTypeUtil.cstrlen(szDesc);
			
			// The same steps again with a 256-byte limit; at most 255 text bytes plus the
			// terminator.
			if (szDesc_begin >= 256)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			
			iRet = destBuf.writeCString(szDesc, szDesc_begin);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			iRet = destBuf.writeUInt8(0x0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			iSkipSize = destBuf.getUsedSize() - iNetOff;

			
			iRet = destBuf.writeUInt32((uint)(iSkipSize), iSkipPos);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			// The last two fields are fixed-width and have no length field.
			iRet = destBuf.writeUInt64(ullBufferBitArray);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			iRet = destBuf.writeInt32(iTrophy);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
            return iRet;
        }

        /// <summary>
        /// Same argument checks as pack, but usedSize is set even when unpacking fails, so it
        /// reports how far reading got.
        /// </summary>
        public TdrError.ErrorType unpack(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
        {
            if (null == buffer || 0 ==  buffer.GetLength(0) || size > buffer.GetLength(0))
            {
                return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }
            
            TdrReadBuf hostBuf = new TdrReadBuf(ref buffer, size);
            TdrError.ErrorType ret = unpack(ref hostBuf, cutVer);

            usedSize = hostBuf.getUsedSize();              
            return ret;
        }

        /// <summary>
        /// Fields are filled in order, so a failure part way leaves the fields read before it
        /// already overwritten.
        /// </summary>
        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
        {
            TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
            uint iSkipSize = 0;
            int iNetSize = 0;
            

            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            iRet = srcBuf.readInt32(ref iRacerID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			 
			// Reads the length field that pack back-filled for szName.
			iRet = srcBuf.readUInt32(ref iSkipSize);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			// The stated length must fit in the bytes left in the source buffer.
			if(iSkipSize > srcBuf.getLeftSize())
			{
				return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			}
			
			// The stated length may be at most the 16-byte array size.
			if (iSkipSize > szName.GetLength(0))
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			
			// A length of 0 is rejected because even an empty string carries its terminator.
			if (1 > iSkipSize)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			}
			
			iRet = srcBuf.readCString(ref szName, (int)iSkipSize);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			// The last byte read must be the terminator.
			if (szName[iSkipSize -1] != 0)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
			
			// The text length plus 1 must equal the length field, so an earlier NUL is rejected.
			// For example, a length of 6 with "Hello\0" passes, but "Hi\0lo\0" gives 2 + 1 = 3,
			// which is not 6.
			iNetSize = TdrTypeUtil.cstrlen(szName) + 1;
			if (iSkipSize != iNetSize)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
			
			iRet = srcBuf.readUInt32(ref iSkipSize);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			if(iSkipSize > srcBuf.getLeftSize())
			{
				return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			}
			
			// The same checks for szResName against its 32-byte array.
			if (iSkipSize > szResName.GetLength(0))
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			
			if (1 > iSkipSize)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			}
			
			iRet = srcBuf.readCString(ref szResName, (int)iSkipSize);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			if (szResName[iSkipSize -1] != 0)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
			
			iNetSize = TdrTypeUtil.cstrlen(szResName) + 1;
			if (iSkipSize != iNetSize)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
			
			iRet = srcBuf.readUInt32(ref iSkipSize);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			if(iSkipSize > srcBuf.getLeftSize())
			{
				return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
			}
			
			// The same checks for szDesc against its 256-byte array.
			if (iSkipSize > szDesc.GetLength(0))
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			
			if (1 > iSkipSize)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			}
			
			iRet = srcBuf.readCString(ref szDesc, (int)iSkipSize);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			if (szDesc[iSkipSize -1] != 0)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
			
			iNetSize = TdrTypeUtil.cstrlen(szDesc) + 1;
			if (iSkipSize != iNetSize)
			{
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}

			iRet = srcBuf.readUInt64(ref ullBufferBitArray);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			iRet = srcBuf.readInt32(ref iTrophy);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
            return iRet;
        }
        
        

        /// <summary>
        /// Same wrapper as unpack: it checks the arguments and sets usedSize whether or not load
        /// succeeds.
        /// </summary>
        public TdrError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
        {
            if (null == buffer || 0 ==  buffer.GetLength(0) || size > buffer.GetLength(0))
            {
                return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }
            
            TdrReadBuf hostBuf = new TdrReadBuf(ref buffer, size);
            TdrError.ErrorType ret = load(ref hostBuf, cutVer);

            usedSize = hostBuf.getUsedSize();              
            return ret;
        }

        /// <summary>
        /// Reads a fixed-width layout with no length fields and no terminator checks. It calls
        /// disableEndian on the caller's reader before reading anything.
        /// </summary>
        public TdrError.ErrorType load(ref TdrReadBuf srcBuf, uint cutVer)
        {
            srcBuf.disableEndian();
            TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
            int iNetSize = 0;
            

            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            iRet = srcBuf.readInt32(ref iRacerID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			
			// Each string takes its full field width. The whole record is 4 + 16 + 32 + 256 + 8 +
			// 4 = 320 bytes.
			iNetSize = 16;
			iRet = srcBuf.readCString(ref szName, (int)iNetSize);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			iNetSize = 32;
			iRet = srcBuf.readCString(ref szResName, (int)iNetSize);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
			iNetSize = 256;
			iRet = srcBuf.readCString(ref szDesc, (int)iNetSize);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}

			iRet = srcBuf.readUInt64(ref ullBufferBitArray);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			iRet = srcBuf.readInt32(ref iTrophy);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
            return iRet;
        }
        /*************************************************************************/
        /* visualize function                                                    */
        /*************************************************************************/
        public TdrError.ErrorType visualize(ref string buffer, int indent, char separator )
        {
            // Prints into a new visual buffer and returns its text through buffer, even when an
            // error stopped printing part way.
            TdrVisualBuf hostVisualBuf = new TdrVisualBuf();
            TdrError.ErrorType ret = visualize(ref hostVisualBuf, indent, separator);
            buffer = hostVisualBuf.getVisualBuf();
            return ret;
        }

        
        /// <summary>
        /// Prints one entry per field in declaration order, each with the same indent and
        /// separator, and stops at the first error.
        /// </summary>
        public TdrError.ErrorType visualize(ref TdrVisualBuf destBuf, int indent, char separator)
        {
            TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
            iRet = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[iRacerID]", "{0:d}", iRacerID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			iRet = TdrBufUtil.printString(ref destBuf, indent, separator, "[szName]", szName);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			iRet = TdrBufUtil.printString(ref destBuf, indent, separator, "[szResName]", szResName);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			iRet = TdrBufUtil.printString(ref destBuf, indent, separator, "[szDesc]", szDesc);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			// The 64-bit value is printed as one decimal number, not bit by bit.
			iRet = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[ullBufferBitArray]", "{0:d}", ullBufferBitArray);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			iRet = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[iTrophy]", "{0:d}", iTrophy);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			
            return iRet;
        }

        /// <summary>
        /// Checks for an empty buffer or a size larger than the array; unlike the other wrappers it
        /// has no null check.
        /// </summary>
        public TdrError.ErrorType getSizeInfo(byte[] buffer, int size, ref uint sizeInfo)
        {
            if (0 == buffer.GetLength(0) || size > buffer.GetLength(0))
            {
                return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }
            
            TdrReadBuf hostReadBuf = new TdrReadBuf(ref buffer, size);
            TdrError.ErrorType ret = getSizeInfo(hostReadBuf, ref sizeInfo);
            return ret;
        }

        /// <summary>
        /// Always returns TDR_ERR_HAVE_NOT_SET_SIZEINFO and leaves sizeInfo unchanged, so the
        /// byte[] overload does the same once its checks pass.
        /// </summary>
        public TdrError.ErrorType getSizeInfo(TdrReadBuf srcBuf, ref uint sizeInfo)
        {
            return TdrError.ErrorType.TDR_ERR_HAVE_NOT_SET_SIZEINFO;
        }
    }
};
