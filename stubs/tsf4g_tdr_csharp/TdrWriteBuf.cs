// Replacement of the TDR runtime (tsf4g_tdr_csharp): writes numbers and C strings into a byte array,
// in network byte order unless disableEndian() was called.
using System;

namespace tsf4g_tdr_csharp
{
    /// <summary>
    /// Writes integers, floats and raw byte strings into a caller's byte array, most significant
    /// byte first until disableEndian(); append and reserve move the position only on success, and
    /// writeUInt32 with a position overwrites earlier bytes, such as a reserved length field,
    /// without moving it.
    /// </summary>
    public class TdrWriteBuf
    {
        private byte[] beginPtr;
        private int position;
        private int length;
        private bool isNetEndian = true;

        public TdrWriteBuf(ref byte[] ptr, int len)
        {
            beginPtr = ptr;
            position = 0;
            length = len;
        }

        public void disableEndian()
        {
            isNetEndian = false;
        }

        public byte[] getBeginPtr()
        {
            return beginPtr;
        }

        public int getUsedSize()
        {
            return position;
        }

        public int getLeftSize()
        {
            return length - position;
        }

        // skips bytes that are written later, such as a length field
        public TdrError.ErrorType reserve(int gap)
        {
            if (gap < 0 || position + gap > length)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_WRITE;
            }
            position += gap;
            return TdrError.ErrorType.TDR_NO_ERROR;
        }

        private TdrError.ErrorType writeBytes(ulong value, int size, int pos)
        {
            if (pos < 0 || pos + size > length)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_WRITE;
            }
            for (int i = 0; i < size; i++)
            {
                int shift = isNetEndian ? (size - 1 - i) * 8 : i * 8;
                beginPtr[pos + i] = (byte)(value >> shift);
            }
            return TdrError.ErrorType.TDR_NO_ERROR;
        }

        private TdrError.ErrorType append(ulong value, int size)
        {
            TdrError.ErrorType ret = writeBytes(value, size, position);
            if (ret == TdrError.ErrorType.TDR_NO_ERROR)
            {
                position += size;
            }
            return ret;
        }

        public TdrError.ErrorType writeInt8(sbyte src) { return append((byte)src, 1); }
        public TdrError.ErrorType writeUInt8(byte src) { return append(src, 1); }
        public TdrError.ErrorType writeInt16(short src) { return append((ushort)src, 2); }
        public TdrError.ErrorType writeUInt16(ushort src) { return append(src, 2); }
        public TdrError.ErrorType writeInt32(int src) { return append((uint)src, 4); }
        public TdrError.ErrorType writeUInt32(uint src) { return append(src, 4); }
        public TdrError.ErrorType writeUInt64(ulong src) { return append(src, 8); }
        public TdrError.ErrorType writeFloat(float src) { return append((uint)BitConverter.SingleToInt32Bits(src), 4); }

        // writes at a position already passed, as the generated code does for its length fields
        public TdrError.ErrorType writeUInt32(uint src, int pos) { return writeBytes(src, 4, pos); }

        public TdrError.ErrorType writeCString(byte[] src, int count)
        {
            if (src == null || count < 0 || count > src.Length)
            {
                return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
            }
            if (position + count > length)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_WRITE;
            }
            Array.Copy(src, 0, beginPtr, position, count);
            position += count;
            return TdrError.ErrorType.TDR_NO_ERROR;
        }
    }
}
