// Replacement of the TDR runtime (tsf4g_tdr_csharp): C string helpers of the generated code.
namespace tsf4g_tdr_csharp
{
    public class TdrTypeUtil
    {
        // length of the C string held in a byte array: the bytes before the first 0
        public static int cstrlen(byte[] str)
        {
            if (str == null)
            {
                return 0;
            }
            int len = 0;
            while (len < str.Length && str[len] != 0)
            {
                len++;
            }
            return len;
        }
    }
}
