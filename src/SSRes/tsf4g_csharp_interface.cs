using tsf4g_tdr_csharp;

namespace SSRes
{
    // a record of a resource table: ResourceManager.GetTDRData loads one after another from a buffer
    public interface tsf4g_csharp_interface
    {
        TdrError.ErrorType load(ref TdrReadBuf srcBuf, uint cutVer = 0);
    }
}
