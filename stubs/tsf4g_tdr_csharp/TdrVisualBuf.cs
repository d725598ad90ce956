// Replacement of the TDR runtime (tsf4g_tdr_csharp): the text that the generated visualize methods write.
using System.Text;

namespace tsf4g_tdr_csharp
{
    public class TdrVisualBuf
    {
        private StringBuilder visualBuf = new StringBuilder();

        public TdrError.ErrorType sprintf(string format, params object[] args)
        {
            visualBuf.AppendFormat(format, args);
            return TdrError.ErrorType.TDR_NO_ERROR;
        }

        public string getVisualBuf()
        {
            return visualBuf.ToString();
        }
    }

    public class TdrBufUtil
    {
        private static TdrError.ErrorType printIndent(ref TdrVisualBuf buf, int indent, string variable)
        {
            return buf.sprintf("{0}{1}: ", new string(' ', indent < 0 ? 0 : indent), variable);
        }

        public static TdrError.ErrorType printVariable(ref TdrVisualBuf buf, int indent, char sep, string variable, string format, params object[] args)
        {
            printIndent(ref buf, indent, variable);
            buf.sprintf(format, args);
            return buf.sprintf("{0}", sep);
        }

        // the head of one element of an array of structs, [name][i]
        public static TdrError.ErrorType printVariable(ref TdrVisualBuf buf, int indent, char sep, string variable, int arrIdx, bool withSep)
        {
            printIndent(ref buf, indent, string.Format("{0}[{1}]", variable, arrIdx));
            return withSep ? buf.sprintf("{0}", sep) : TdrError.ErrorType.TDR_NO_ERROR;
        }

        // the head of a struct member, followed by its own fields
        public static TdrError.ErrorType printVariable(ref TdrVisualBuf buf, int indent, char sep, string variable, bool withSep)
        {
            printIndent(ref buf, indent, variable);
            return withSep ? buf.sprintf("{0}", sep) : TdrError.ErrorType.TDR_NO_ERROR;
        }

        // the head of an array of numbers; the values follow through sprintf
        public static TdrError.ErrorType printArray(ref TdrVisualBuf buf, int indent, char sep, string variable, long count)
        {
            return buf.sprintf("{0}{1}[{2}]: ", new string(' ', indent < 0 ? 0 : indent), variable, count);
        }

        public static TdrError.ErrorType printString(ref TdrVisualBuf buf, int indent, char sep, string variable, byte[] str)
        {
            printIndent(ref buf, indent, variable);
            buf.sprintf("{0}", Encoding.UTF8.GetString(str, 0, TdrTypeUtil.cstrlen(str)));
            return buf.sprintf("{0}", sep);
        }
    }
}
