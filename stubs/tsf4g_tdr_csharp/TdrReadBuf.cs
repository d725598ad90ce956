// Replacement of the TDR runtime (tsf4g_tdr_csharp): reads numbers and C strings from a byte array,
// in network byte order unless disableEndian() was called.
using System;

namespace tsf4g_tdr_csharp
{
    /// <summary>
    /// Reads fixed-size integers, floats and raw byte strings from a caller's byte array, most
    /// significant byte first until disableEndian() makes it least significant first; take moves
    /// the position only when readBytes succeeds, so a failed read leaves it unchanged, and bounds
    /// are checked against len, not the array's length.
    /// </summary>
    public class TdrReadBuf
    {
        private byte[] beginPtr;
        private int position;
        private int length;
        private bool isNetEndian = true;

        public TdrReadBuf(ref byte[] ptr, int len)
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

        private TdrError.ErrorType readBytes(ref ulong dest, int size, int pos)
        {
            if (pos < 0 || pos + size > length)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }
            ulong value = 0;
            for (int i = 0; i < size; i++)
            {
                int shift = isNetEndian ? (size - 1 - i) * 8 : i * 8;
                value |= (ulong)beginPtr[pos + i] << shift;
            }
            dest = value;
            return TdrError.ErrorType.TDR_NO_ERROR;
        }

        private TdrError.ErrorType take(ref ulong dest, int size)
        {
            TdrError.ErrorType ret = readBytes(ref dest, size, position);
            if (ret == TdrError.ErrorType.TDR_NO_ERROR)
            {
                position += size;
            }
            return ret;
        }

        public TdrError.ErrorType readInt8(ref sbyte dest) { ulong v = 0; TdrError.ErrorType ret = take(ref v, 1); dest = (sbyte)v; return ret; }
        public TdrError.ErrorType readUInt8(ref byte dest) { ulong v = 0; TdrError.ErrorType ret = take(ref v, 1); dest = (byte)v; return ret; }
        public TdrError.ErrorType readInt16(ref short dest) { ulong v = 0; TdrError.ErrorType ret = take(ref v, 2); dest = (short)v; return ret; }
        public TdrError.ErrorType readUInt16(ref ushort dest) { ulong v = 0; TdrError.ErrorType ret = take(ref v, 2); dest = (ushort)v; return ret; }
        public TdrError.ErrorType readInt32(ref int dest) { ulong v = 0; TdrError.ErrorType ret = take(ref v, 4); dest = (int)v; return ret; }
        public TdrError.ErrorType readUInt32(ref uint dest) { ulong v = 0; TdrError.ErrorType ret = take(ref v, 4); dest = (uint)v; return ret; }
        public TdrError.ErrorType readUInt64(ref ulong dest) { return take(ref dest, 8); }
        public TdrError.ErrorType readFloat(ref float dest) { ulong v = 0; TdrError.ErrorType ret = take(ref v, 4); dest = BitConverter.Int32BitsToSingle((int)v); return ret; }

        // reads at a given position without moving on
        public TdrError.ErrorType readUInt32(ref uint dest, int pos) { ulong v = 0; TdrError.ErrorType ret = readBytes(ref v, 4, pos); dest = (uint)v; return ret; }

        public TdrError.ErrorType readCString(ref byte[] dest, int count)
        {
            if (dest == null || count < 0)
            {
                return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
            }
            if (count > dest.Length)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            if (position + count > length)
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }
            Array.Copy(beginPtr, position, dest, 0, count);
            position += count;
            return TdrError.ErrorType.TDR_NO_ERROR;
        }
    }
}
