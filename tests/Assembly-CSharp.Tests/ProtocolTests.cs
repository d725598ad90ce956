using Protocol;
using tsf4g_tdr_csharp;
using Xunit;

public class ProtocolTests
{
    [Fact]
    public void HelloParaRoundTripsInNetworkOrder()
    {
        CSReqHelloPara req = new CSReqHelloPara();
        req.dwClientTime = 0x01020304;
        req.dwLastRTT = 77;
        byte[] data = new byte[64];
        TdrWriteBuf writeBuf = new TdrWriteBuf(ref data, data.Length);
        Assert.Equal(TdrError.ErrorType.TDR_NO_ERROR, req.pack(ref writeBuf, 0));
        Assert.Equal(8, writeBuf.getUsedSize());
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, new[] { data[0], data[1], data[2], data[3] });

        CSReqHelloPara back = new CSReqHelloPara();
        TdrReadBuf readBuf = new TdrReadBuf(ref data, writeBuf.getUsedSize());
        Assert.Equal(TdrError.ErrorType.TDR_NO_ERROR, back.unpack(ref readBuf, 0));
        Assert.Equal(req.dwClientTime, back.dwClientTime);
        Assert.Equal(req.dwLastRTT, back.dwLastRTT);

        TdrReadBuf cut = new TdrReadBuf(ref data, 6);
        Assert.Equal(TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ, back.unpack(ref cut, 0));
    }

    [Fact]
    public void IntCryptoKeepsItsValueThroughAChange()
    {
        IntCrypto gold = new IntCrypto(120);
        Assert.Equal(120, gold.Value);
        gold.Value = gold.Value - 500;
        Assert.Equal(-380, gold.Value);
    }
}
