/*
 * Holds one record made of an integer ID, eight zero-terminated byte strings in fixed arrays and
 * four 16-bit values, and converts it to and from bytes with the tsf4g TDR buffer classes. pack
 * and unpack share a length-prefixed layout in which each string is a 4-byte byte count followed
 * by the text and its zero byte. load reads a fixed-width layout instead, where every string takes
 * its full array capacity and there are no prefixes. Each byte-array overload checks the array,
 * wraps it in a TdrWriteBuf or TdrReadBuf and delegates to the buffer overload. That overload
 * handles the fields in declaration order and returns the first non-success error code it meets.
 * visualize renders the fields as text, and getSizeInfo reports that no size information is set.
 */
using System;
using UnityEngine;
using tsf4g_tdr_csharp;

namespace SSRes
{
    /// <summary>
    /// Instances are mutable and decoding writes straight into the fields in order. A failed unpack
    /// or load can therefore leave the earlier fields holding new values and the later ones holding
    /// whatever they held before.
    /// </summary>
    public class ShareDataConfig : tsf4g_csharp_interface
    {
        /// <summary>
        /// Comes first in all three layouts as a 32-bit integer and is printed by visualize with
        /// the {0:d} format.
        /// </summary>
        public int iID;
        /// <summary>
        /// Holds at most 31 text bytes plus its zero terminator. pack rejects a measured length of
        /// 32 or more, and unpack accepts a prefix of up to the array length, 32, terminator
        /// included.
        /// </summary>
        public byte[] szTitle;
        /// <summary>
        /// Same scheme as szTitle but with a 128-byte capacity, so it holds up to 127 text bytes.
        /// </summary>
        public byte[] szContent;
        /// <summary>
        /// This and szFriendTypeFlag use the 32-byte capacity, like szTitle.
        /// </summary>
        public byte[] szZoneTypeFlag;
        public byte[] szFriendTypeFlag;
        /// <summary>
        /// These four fields all use the 128-byte capacity, like szContent.
        /// </summary>
        public byte[] szWXURL;
        public byte[] szQQURL;
        public byte[] szPictureName;
        public byte[] szPictureURL;
        /// <summary>
        /// Four 16-bit signed values that come after all the strings, in X, Y, W, H order, at 2
        /// bytes each with no prefix.
        /// </summary>
        public Int16 nScreenX;
        public Int16 nScreenY;
        public Int16 nScreenW;
        public Int16 nScreenH;

        /// <summary>
        /// Allocates each string array at its fixed capacity. unpack checks prefixes against
        /// GetLength(0), but pack and load use the literal numbers 32 and 128. Changing a size here
        /// therefore means changing the matching literals in both of those methods as well.
        /// </summary>
        public ShareDataConfig()
        {
            szTitle = new byte[32];
            szContent = new byte[128];
            szZoneTypeFlag = new byte[32];
            szFriendTypeFlag = new byte[32];
            szWXURL = new byte[128];
            szQQURL = new byte[128];
            szPictureName = new byte[128];
            szPictureURL = new byte[128];
        }
        /// <summary>
        /// Bounds for cutVer. With both set to 1 and no field depending on the version, cutVer
        /// never changes which fields are written or read.
        /// </summary>
        public static readonly uint BASEVERSION = 1;
        public static readonly uint CURRVERSION = 1;

        /// <summary>
        /// Does no initialisation and always returns TDR_NO_ERROR, so the field values stay as they
        /// are.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType construct()
        {
            tsf4g_tdr_csharp.TdrError.ErrorType error = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
            return error;
        }

        /// <summary>
        /// Serializes into the first size bytes of buffer. A null or empty array, or a size larger
        /// than the array, fails with TDR_ERR_INVALID_BUFFER_PARAMETER. buffer and usedSize are
        /// updated only on success; on failure usedSize keeps the caller's value.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
        {
            if (buffer == null || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            // The write buffer is limited to size bytes, so a record that needs more space fails
            // with whatever error the buffer returns.
            tsf4g_tdr_csharp.TdrWriteBuf destBufObj = new tsf4g_tdr_csharp.TdrWriteBuf(ref buffer, size);

            tsf4g_tdr_csharp.TdrError.ErrorType error = pack(ref destBufObj, cutVer);

            if (error == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {
                // buffer is reassigned from the write buffer's begin pointer, and usedSize becomes
                // the total written. That total is 4 for iID, plus 4 + text + 1 for each string,
                // plus 8 for the Int16 values.
                buffer = destBufObj.getBeginPtr();
                usedSize = destBufObj.getUsedSize();
            }

            return error;
        }

        /// <summary>
        /// Writes iID, then the eight strings as length-prefixed fields, then the four Int16
        /// values. It returns at the first error, and any bytes already written stay in destBuf.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType error = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            // A cutVer of 0 or anything above CURRVERSION becomes CURRVERSION. For example, both 0
            // and 5 become 1, after which the BASEVERSION test passes.
            if (cutVer == 0 || CURRVERSION < cutVer) {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            error = destBuf.writeInt32(iID );
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }


            {
                // Records where the 4-byte prefix will sit, then reserves it. This lets the text
                // be written first and its real byte count patched in afterwards.
                int cutOldSizePos = destBuf.getUsedSize();

                error = destBuf.reserve(4);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }

                { int cutOldUsedSize = destBuf.getUsedSize();
                    // Before any text is written, a measured length of 32 or more fails with
                    // TDR_ERR_STR_LEN_TOO_BIG. By that point the 4-byte reservation has already
                    // been made.
                    int Str_len = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szTitle);
                    if (Str_len >= 32)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }
                    // Writes exactly the Str_len measured text bytes of szTitle.
                    error = destBuf.writeCString(szTitle, Str_len);
                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }
                    // The terminator is written as an explicit zero byte instead of being copied
                    // from the array, and it is counted in the prefix.
                    error = destBuf.writeUInt8((byte)0);
                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }
                    { int cutCurrUsedSize = destBuf.getUsedSize() - cutOldUsedSize;
                        // Back-fills the reserved slot at cutOldSizePos with the byte count
                        // written since the reservation. For example, szTitle holding abc gives
                        // Str_len 3, so 3 text bytes plus 1 terminator make a prefix of 4 and the
                        // field takes 8 bytes in all.
                        error = destBuf.writeUInt32((UInt32)cutCurrUsedSize, cutOldSizePos);
                        if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                            return error;
                        }
                    }
                }
            }


            {
                int cutOldSizePos = destBuf.getUsedSize();

                error = destBuf.reserve(4);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }

                { int cutOldUsedSize = destBuf.getUsedSize();
                    // Same prefixed pattern for szContent, with its limit of 128, so up to 127
                    // text bytes are accepted.
                    int Str_len = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szContent);
                    if (Str_len >= 128)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }
                    error = destBuf.writeCString(szContent, Str_len);
                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }
                    error = destBuf.writeUInt8((byte)0);
                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }
                    { int cutCurrUsedSize = destBuf.getUsedSize() - cutOldUsedSize;
                        error = destBuf.writeUInt32((UInt32)cutCurrUsedSize, cutOldSizePos);
                        if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                            return error;
                        }
                    }
                }
            }


            {
                int cutOldSizePos = destBuf.getUsedSize();

                error = destBuf.reserve(4);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }

                { int cutOldUsedSize = destBuf.getUsedSize();
                    // Same pattern for szZoneTypeFlag with the 32-byte limit.
                    int Str_len = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szZoneTypeFlag);
                    if (Str_len >= 32)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }
                    error = destBuf.writeCString(szZoneTypeFlag, Str_len);
                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }
                    error = destBuf.writeUInt8((byte)0);
                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }
                    { int cutCurrUsedSize = destBuf.getUsedSize() - cutOldUsedSize;
                        error = destBuf.writeUInt32((UInt32)cutCurrUsedSize, cutOldSizePos);
                        if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                            return error;
                        }
                    }
                }
            }


            {
                int cutOldSizePos = destBuf.getUsedSize();

                error = destBuf.reserve(4);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }

                { int cutOldUsedSize = destBuf.getUsedSize();
                    // Same pattern for szFriendTypeFlag with the 32-byte limit.
                    int Str_len = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szFriendTypeFlag);
                    if (Str_len >= 32)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }
                    error = destBuf.writeCString(szFriendTypeFlag, Str_len);
                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }
                    error = destBuf.writeUInt8((byte)0);
                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }
                    { int cutCurrUsedSize = destBuf.getUsedSize() - cutOldUsedSize;
                        error = destBuf.writeUInt32((UInt32)cutCurrUsedSize, cutOldSizePos);
                        if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                            return error;
                        }
                    }
                }
            }


            {
                int cutOldSizePos = destBuf.getUsedSize();

                error = destBuf.reserve(4);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }

                { int cutOldUsedSize = destBuf.getUsedSize();
                    // Same pattern for szWXURL with the 128-byte limit.
                    int Str_len = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szWXURL);
                    if (Str_len >= 128)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }
                    error = destBuf.writeCString(szWXURL, Str_len);
                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }
                    error = destBuf.writeUInt8((byte)0);
                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }
                    { int cutCurrUsedSize = destBuf.getUsedSize() - cutOldUsedSize;
                        error = destBuf.writeUInt32((UInt32)cutCurrUsedSize, cutOldSizePos);
                        if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                            return error;
                        }
                    }
                }
            }


            {
                int cutOldSizePos = destBuf.getUsedSize();

                error = destBuf.reserve(4);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }

                { int cutOldUsedSize = destBuf.getUsedSize();
                    // Same pattern for szQQURL with the 128-byte limit.
                    int Str_len = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szQQURL);
                    if (Str_len >= 128)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }
                    error = destBuf.writeCString(szQQURL, Str_len);
                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }
                    error = destBuf.writeUInt8((byte)0);
                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }
                    { int cutCurrUsedSize = destBuf.getUsedSize() - cutOldUsedSize;
                        error = destBuf.writeUInt32((UInt32)cutCurrUsedSize, cutOldSizePos);
                        if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                            return error;
                        }
                    }
                }
            }


            {
                int cutOldSizePos = destBuf.getUsedSize();

                error = destBuf.reserve(4);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }

                { int cutOldUsedSize = destBuf.getUsedSize();
                    // Same pattern for szPictureName with the 128-byte limit.
                    int Str_len = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szPictureName);
                    if (Str_len >= 128)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }
                    error = destBuf.writeCString(szPictureName, Str_len);
                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }
                    error = destBuf.writeUInt8((byte)0);
                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }
                    { int cutCurrUsedSize = destBuf.getUsedSize() - cutOldUsedSize;
                        error = destBuf.writeUInt32((UInt32)cutCurrUsedSize, cutOldSizePos);
                        if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                            return error;
                        }
                    }
                }
            }


            {
                int cutOldSizePos = destBuf.getUsedSize();

                error = destBuf.reserve(4);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }

                { int cutOldUsedSize = destBuf.getUsedSize();
                    // Same pattern for szPictureURL, the last prefixed string, with the 128-byte
                    // limit.
                    int Str_len = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szPictureURL);
                    if (Str_len >= 128)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }
                    error = destBuf.writeCString(szPictureURL, Str_len);
                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }
                    error = destBuf.writeUInt8((byte)0);
                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }
                    { int cutCurrUsedSize = destBuf.getUsedSize() - cutOldUsedSize;
                        error = destBuf.writeUInt32((UInt32)cutCurrUsedSize, cutOldSizePos);
                        if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                            return error;
                        }
                    }
                }
            }

            // The Int16 values follow the last string directly, with no prefixes.
            error = destBuf.writeInt16(nScreenX );
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }
            error = destBuf.writeInt16(nScreenY );
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }
            error = destBuf.writeInt16(nScreenW );
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }
            error = destBuf.writeInt16(nScreenH );
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }

            return error;
        }


        /// <summary>
        /// Applies the same buffer checks as pack. usedSize is set from the read buffer whether or
        /// not decoding succeeded, so after a failure it shows how far reading got.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
        {
            if (buffer == null || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            tsf4g_tdr_csharp.TdrReadBuf srcBufObj = new tsf4g_tdr_csharp.TdrReadBuf(ref buffer, size);

            tsf4g_tdr_csharp.TdrError.ErrorType error = unpack(ref srcBufObj, cutVer);

            usedSize = srcBufObj.getUsedSize();

            return error;
        }

        /// <summary>
        /// Reads fields in exactly the order pack writes them. cutVer is clamped the same way but
        /// selects no fields.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType error = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if (cutVer == 0 || CURRVERSION < cutVer) {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            // iID is overwritten before any string is checked, so a later failure still leaves the
            // new ID in place.
            error = srcBuf.readInt32(ref iID );
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }

            {
                // Holds the prefix pack wrote, which counts the text bytes plus the terminator.
                UInt32 cutOldUsedSize = 0;

                error = srcBuf.readUInt32(ref cutOldUsedSize);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }

                // A prefix larger than the unread bytes fails with TDR_ERR_SHORT_BUF_FOR_READ
                // before anything is copied.
                if (cutOldUsedSize > srcBuf.getLeftSize()) {
                    return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
                }

                {
                    // This cast runs only after the unread-size check, so Str_len is bounded by
                    // the bytes left in the buffer.
                    int Str_len = (int)cutOldUsedSize;
                    // The prefix must fit the destination array, which is 32 here. It must also be
                    // at least 1, because a field from pack always holds at least its terminator;
                    // a prefix of 0 fails as too small.
                    if (Str_len > szTitle.GetLength(0))
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }
                    if (Str_len < 1)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
                    }
                    // Copies exactly Str_len bytes, terminator included, into szTitle. Bytes
                    // beyond Str_len are not touched by this method.
                    error = srcBuf.readCString(ref szTitle, Str_len);

                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }

                    // The last copied byte must be the zero terminator, or the call fails with
                    // TDR_ERR_STR_LEN_CONFLICT.
                    if (szTitle[Str_len - 1] != 0)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                    }

                    // The prefix must also equal cstrlen of the array plus one, the same measure
                    // pack used to write it. For example, a prefix of 4 requires cstrlen to report
                    // 3.
                    if (cutOldUsedSize != (UInt32)(tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szTitle) + 1))
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                    }
                }
            }

            {
                // Same checks for szContent, bounded by its 128-byte array.
                UInt32 cutOldUsedSize = 0;

                error = srcBuf.readUInt32(ref cutOldUsedSize);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }

                if (cutOldUsedSize > srcBuf.getLeftSize()) {
                    return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
                }

                {
                    int Str_len = (int)cutOldUsedSize;
                    if (Str_len > szContent.GetLength(0))
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }
                    if (Str_len < 1)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
                    }
                    error = srcBuf.readCString(ref szContent, Str_len);

                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }

                    if (szContent[Str_len - 1] != 0)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                    }

                    if (cutOldUsedSize != (UInt32)(tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szContent) + 1))
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                    }
                }
            }

            {
                // Same checks for szZoneTypeFlag, bounded by 32 bytes.
                UInt32 cutOldUsedSize = 0;

                error = srcBuf.readUInt32(ref cutOldUsedSize);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }

                if (cutOldUsedSize > srcBuf.getLeftSize()) {
                    return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
                }

                {
                    int Str_len = (int)cutOldUsedSize;
                    if (Str_len > szZoneTypeFlag.GetLength(0))
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }
                    if (Str_len < 1)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
                    }
                    error = srcBuf.readCString(ref szZoneTypeFlag, Str_len);

                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }

                    if (szZoneTypeFlag[Str_len - 1] != 0)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                    }

                    if (cutOldUsedSize != (UInt32)(tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szZoneTypeFlag) + 1))
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                    }
                }
            }

            {
                // Same checks for szFriendTypeFlag, bounded by 32 bytes.
                UInt32 cutOldUsedSize = 0;

                error = srcBuf.readUInt32(ref cutOldUsedSize);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }

                if (cutOldUsedSize > srcBuf.getLeftSize()) {
                    return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
                }

                {
                    int Str_len = (int)cutOldUsedSize;
                    if (Str_len > szFriendTypeFlag.GetLength(0))
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }
                    if (Str_len < 1)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
                    }
                    error = srcBuf.readCString(ref szFriendTypeFlag, Str_len);

                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }

                    if (szFriendTypeFlag[Str_len - 1] != 0)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                    }

                    if (cutOldUsedSize != (UInt32)(tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szFriendTypeFlag) + 1))
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                    }
                }
            }

            {
                // Same checks for szWXURL, bounded by 128 bytes.
                UInt32 cutOldUsedSize = 0;

                error = srcBuf.readUInt32(ref cutOldUsedSize);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }

                if (cutOldUsedSize > srcBuf.getLeftSize()) {
                    return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
                }

                {
                    int Str_len = (int)cutOldUsedSize;
                    if (Str_len > szWXURL.GetLength(0))
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }
                    if (Str_len < 1)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
                    }
                    error = srcBuf.readCString(ref szWXURL, Str_len);

                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }

                    if (szWXURL[Str_len - 1] != 0)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                    }

                    if (cutOldUsedSize != (UInt32)(tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szWXURL) + 1))
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                    }
                }
            }

            {
                // Same checks for szQQURL, bounded by 128 bytes.
                UInt32 cutOldUsedSize = 0;

                error = srcBuf.readUInt32(ref cutOldUsedSize);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }

                if (cutOldUsedSize > srcBuf.getLeftSize()) {
                    return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
                }

                {
                    int Str_len = (int)cutOldUsedSize;
                    if (Str_len > szQQURL.GetLength(0))
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }
                    if (Str_len < 1)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
                    }
                    error = srcBuf.readCString(ref szQQURL, Str_len);

                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }

                    if (szQQURL[Str_len - 1] != 0)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                    }

                    if (cutOldUsedSize != (UInt32)(tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szQQURL) + 1))
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                    }
                }
            }

            {
                // Same checks for szPictureName, bounded by 128 bytes.
                UInt32 cutOldUsedSize = 0;

                error = srcBuf.readUInt32(ref cutOldUsedSize);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }

                if (cutOldUsedSize > srcBuf.getLeftSize()) {
                    return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
                }

                {
                    int Str_len = (int)cutOldUsedSize;
                    if (Str_len > szPictureName.GetLength(0))
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }
                    if (Str_len < 1)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
                    }
                    error = srcBuf.readCString(ref szPictureName, Str_len);

                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }

                    if (szPictureName[Str_len - 1] != 0)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                    }

                    if (cutOldUsedSize != (UInt32)(tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szPictureName) + 1))
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                    }
                }
            }

            {
                // Same checks for szPictureURL, bounded by 128 bytes.
                UInt32 cutOldUsedSize = 0;

                error = srcBuf.readUInt32(ref cutOldUsedSize);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }

                if (cutOldUsedSize > srcBuf.getLeftSize()) {
                    return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
                }

                {
                    int Str_len = (int)cutOldUsedSize;
                    if (Str_len > szPictureURL.GetLength(0))
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }
                    if (Str_len < 1)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
                    }
                    error = srcBuf.readCString(ref szPictureURL, Str_len);

                    if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                        return error;
                    }

                    if (szPictureURL[Str_len - 1] != 0)
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                    }

                    if (cutOldUsedSize != (UInt32)(tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szPictureURL) + 1))
                    {
                        return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                    }
                }
            }

            // The Int16 values are read straight into the fields. A buffer that runs short here
            // leaves every string already decoded.
            error = srcBuf.readInt16(ref nScreenX );
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }
            error = srcBuf.readInt16(ref nScreenY );
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }
            error = srcBuf.readInt16(ref nScreenW );
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }
            error = srcBuf.readInt16(ref nScreenH );
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }
            // Success means every field was read. Bytes after nScreenH are not examined, and the
            // wrapper's usedSize reports where reading stopped.
            return error;
        }

        /// <summary>
        /// Uses the same checks and the same usedSize handling as the unpack wrapper, but decodes
        /// the fixed-width layout.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
        {
            if (buffer == null || buffer.GetLength(0) == 0 || size > buffer.GetLength(0)) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            tsf4g_tdr_csharp.TdrReadBuf srcBufObj = new tsf4g_tdr_csharp.TdrReadBuf(ref buffer, size);

            tsf4g_tdr_csharp.TdrError.ErrorType error = load(ref srcBufObj, cutVer);

            usedSize = srcBufObj.getUsedSize();

            return error;
        }

        /// <summary>
        /// Reads a layout with no length prefixes: iID, then each string as exactly its array
        /// capacity, then four Int16 values. That comes to 748 bytes in all: 4 + 736 + 8.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType load(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            // disableEndian is called on the caller's buffer object, passed by ref, before any
            // field is read. The setting stays on srcBuf after return, and unpack makes no such
            // call.
            srcBuf.disableEndian();
            tsf4g_tdr_csharp.TdrError.ErrorType error = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if (cutVer == 0 || CURRVERSION < cutVer) {
                cutVer = CURRVERSION;
            }
            if (BASEVERSION > cutVer) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            error = srcBuf.readInt32(ref iID );
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }
            {
                // Takes all 32 bytes into szTitle. Only readCString's result is checked; unlike
                // unpack, there is no test for a terminator or for how long the text is.
                int Str_len = 32;
                error = srcBuf.readCString(ref szTitle, Str_len);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }
            }

            {
                // szContent always consumes 128 bytes, whatever the length of its text.
                int Str_len = 128;
                error = srcBuf.readCString(ref szContent, Str_len);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }
            }

            {
                // szZoneTypeFlag and szFriendTypeFlag each consume 32 bytes.
                int Str_len = 32;
                error = srcBuf.readCString(ref szZoneTypeFlag, Str_len);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }
            }

            {
                int Str_len = 32;
                error = srcBuf.readCString(ref szFriendTypeFlag, Str_len);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }
            }

            {
                // The four URL and picture strings each consume 128 bytes, so their offsets are
                // fixed.
                int Str_len = 128;
                error = srcBuf.readCString(ref szWXURL, Str_len);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }
            }

            {
                int Str_len = 128;
                error = srcBuf.readCString(ref szQQURL, Str_len);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }
            }

            {
                int Str_len = 128;
                error = srcBuf.readCString(ref szPictureName, Str_len);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }
            }

            {
                int Str_len = 128;
                error = srcBuf.readCString(ref szPictureURL, Str_len);

                if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                    return error;
                }
            }

            // The Int16 values sit at fixed offsets at the end, starting at byte 740.
            error = srcBuf.readInt16(ref nScreenX );
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }
            error = srcBuf.readInt16(ref nScreenY );
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }
            error = srcBuf.readInt16(ref nScreenW );
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }
            error = srcBuf.readInt16(ref nScreenH );
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }

            return error;
        }


        /// <summary>
        /// Renders into a fresh TdrVisualBuf and hands back its text. buffer is assigned even when
        /// an error stops rendering partway, so it can hold only the fields printed before the
        /// failure.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType visualize(ref string buffer, int indent, char separator)
        {
            tsf4g_tdr_csharp.TdrVisualBuf destBufObj = new tsf4g_tdr_csharp.TdrVisualBuf();

            tsf4g_tdr_csharp.TdrError.ErrorType error = visualize(ref destBufObj, indent, separator);

            buffer = destBufObj.getVisualBuf();

            return error;
        }

        /// <summary>
        /// Prints every field in declaration order, labelled with its bracketed name and laid out
        /// with the given indent and separator. Integers go through printVariable with {0:d} and
        /// byte arrays through printString.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType visualize(ref tsf4g_tdr_csharp.TdrVisualBuf destBuf, int indent, char separator)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType error = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            error = tsf4g_tdr_csharp.TdrBufUtil.printVariable(ref destBuf, indent, separator, "[iID]", "{0:d}", iID);
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }
            error = tsf4g_tdr_csharp.TdrBufUtil.printString(ref destBuf, indent, separator, "[szTitle]", szTitle);

            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }

            error = tsf4g_tdr_csharp.TdrBufUtil.printString(ref destBuf, indent, separator, "[szContent]", szContent);

            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }

            error = tsf4g_tdr_csharp.TdrBufUtil.printString(ref destBuf, indent, separator, "[szZoneTypeFlag]", szZoneTypeFlag);

            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }

            error = tsf4g_tdr_csharp.TdrBufUtil.printString(ref destBuf, indent, separator, "[szFriendTypeFlag]", szFriendTypeFlag);

            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }

            error = tsf4g_tdr_csharp.TdrBufUtil.printString(ref destBuf, indent, separator, "[szWXURL]", szWXURL);

            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }

            error = tsf4g_tdr_csharp.TdrBufUtil.printString(ref destBuf, indent, separator, "[szQQURL]", szQQURL);

            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }

            error = tsf4g_tdr_csharp.TdrBufUtil.printString(ref destBuf, indent, separator, "[szPictureName]", szPictureName);

            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }

            error = tsf4g_tdr_csharp.TdrBufUtil.printString(ref destBuf, indent, separator, "[szPictureURL]", szPictureURL);

            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }
            error = tsf4g_tdr_csharp.TdrBufUtil.printVariable(ref destBuf, indent, separator, "[nScreenX]", "{0:d}", nScreenX);
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }
            error = tsf4g_tdr_csharp.TdrBufUtil.printVariable(ref destBuf, indent, separator, "[nScreenY]", "{0:d}", nScreenY);
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }
            error = tsf4g_tdr_csharp.TdrBufUtil.printVariable(ref destBuf, indent, separator, "[nScreenW]", "{0:d}", nScreenW);
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }
            error = tsf4g_tdr_csharp.TdrBufUtil.printVariable(ref destBuf, indent, separator, "[nScreenH]", "{0:d}", nScreenH);
            if (error != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
                return error;
            }

            // Reaching here means all thirteen fields were printed.
            return error;
        }


        /// <summary>
        /// buffer must be non-null, because GetLength is called on it without a null test. An empty
        /// array or a size beyond its length fails as an invalid parameter; otherwise the result
        /// comes from the overload below.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType getSizeInfo(byte[] buffer, int size, ref uint sizeInfo)
        {
            if (buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }
            tsf4g_tdr_csharp.TdrReadBuf srcBufObj = new tsf4g_tdr_csharp.TdrReadBuf(ref buffer, size);

            tsf4g_tdr_csharp.TdrError.ErrorType error = getSizeInfo(srcBufObj, ref sizeInfo);

            return error;
        }

        /// <summary>
        /// Returns TDR_ERR_HAVE_NOT_SET_SIZEINFO on every call without reading srcBuf. sizeInfo is
        /// never written, so callers keep whatever value they passed in.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType getSizeInfo(tsf4g_tdr_csharp.TdrReadBuf srcBuf, ref uint sizeInfo)
        {
            return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_HAVE_NOT_SET_SIZEINFO;

        }
    }
}
