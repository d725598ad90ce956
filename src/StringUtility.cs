/*
 * Converts between strings and the zero-terminated UTF-8 byte fields of the protocol: reading
 * stops at the first 0 byte, and writing clears the buffer and always leaves room for the
 * terminator.
 */
using System;
using System.Text;

/// <summary>
/// 协议里的字符串是以0结尾的UTF8字节数组
/// </summary>
public static class StringUtility
{
    public static string UTF8BytesToString(ref byte[] bytes)
    {
        if (bytes == null)
        {
            return string.Empty;
        }
        // When there is no 0 byte, the whole array is taken as text.
        int len = Array.IndexOf(bytes, (byte)0);
        if (len < 0)
        {
            len = bytes.Length;
        }
        return Encoding.UTF8.GetString(bytes, 0, len);
    }

    public static string UTF8BytesToString(ref sbyte[] bytes)
    {
        if (bytes == null)
        {
            return string.Empty;
        }
        // The sbyte values are copied bit for bit into a byte array.
        byte[] data = new byte[bytes.Length];
        Buffer.BlockCopy(bytes, 0, data, 0, bytes.Length);
        return UTF8BytesToString(ref data);
    }

    /// <summary>
    /// 写入 dest 并以0结尾; 放不下时截断在完整的字符处
    /// </summary>
    public static void StringToUTF8Bytes(string str, ref byte[] dest)
    {
        if (dest == null || dest.Length == 0)
        {
            return;
        }
        Array.Clear(dest, 0, dest.Length);
        if (string.IsNullOrEmpty(str))
        {
            return;
        }

        int count = 0;
        for (int i = 0; i < str.Length; i++)
        {
            int charLen = char.IsSurrogatePair(str, i) ? 2 : 1;
            int byteLen = Encoding.UTF8.GetByteCount(str.ToCharArray(i, charLen));
            // dest.Length - 1 keeps the last byte for the terminator. With a 4-byte dest and the
            // string "a中", 'a' takes 1 byte; '中' needs 3 more, and 4 > 3, so only "a" is written.
            if (count + byteLen > dest.Length - 1)
            {
                break;
            }
            count += Encoding.UTF8.GetBytes(str, i, charLen, dest, count);
            // This skips the low surrogate of a pair that has just been written.
            i += charLen - 1;
        }
    }
}
