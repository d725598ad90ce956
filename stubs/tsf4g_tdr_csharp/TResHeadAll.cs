// Replacement of the TDR runtime (tsf4g_tdr_csharp): the head of a resource table file, which
// ResourceManager.GetTDRData reads before the records.
namespace tsf4g_tdr_csharp
{
    public class TResHead
    {
        public int iMagic;
        public int iVersion;
        public int iUnit;   // size of one record
        public int iCount;  // number of records that follow

        public TdrError.ErrorType load(ref TdrReadBuf srcBuf)
        {
            TdrError.ErrorType ret = srcBuf.readInt32(ref iMagic);
            if (ret == TdrError.ErrorType.TDR_NO_ERROR) ret = srcBuf.readInt32(ref iVersion);
            if (ret == TdrError.ErrorType.TDR_NO_ERROR) ret = srcBuf.readInt32(ref iUnit);
            if (ret == TdrError.ErrorType.TDR_NO_ERROR) ret = srcBuf.readInt32(ref iCount);
            return ret;
        }
    }

    public class TResHeadAll
    {
        public TResHead mHead = new TResHead();

        public TdrError.ErrorType load(ref TdrReadBuf srcBuf)
        {
            return mHead.load(ref srcBuf);
        }
    }
}
