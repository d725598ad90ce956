/*
 * Packs and unpacks a list of up to 32 ad records framed by dwVersion and a count. pack writes
 * dwVersion, then wAdNum, then calls AdInfo.pack on the first wAdNum entries; unpack reads in the
 * same order and refills the same entries through AdInfo.unpack. The cutVer passed to each entry
 * is the value after this type's own clamp.
 */
using System;
using tsf4g_tdr_csharp;
namespace Protocol
{
public class AdPkg 
{
    public UInt32 dwVersion;
    public UInt16 wAdNum;
    /// <summary>
    /// Always 32 slots, created by the constructor; only the first wAdNum are serialized, and
    /// unpack leaves slots at or past wAdNum holding whatever they held before.
    /// </summary>
    public AdInfo[] astAdInfo = new AdInfo[32];         /*[0,32]*/
    public static readonly UInt32 BASEVERSION = 1;
    public static readonly UInt32 CURRVERSION = 1;

    public AdPkg()
    {
        // Every slot is filled here so pack and unpack can call into any index below 32 without a
        // null check.
        for (int i = 0; i < 32; i++)
        {
            astAdInfo[i] = new AdInfo();
        }
    }

    public TdrError.ErrorType construct()
    {
        TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
        
        return iRet;
    }
    

    public TdrError.ErrorType pack( ref TdrWriteBuf destBuf,UInt32 cutVer)
    {
        TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
        
        if (0 == cutVer || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }
        
        if (BASEVERSION > cutVer)
        {
            //error process;
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }
        
        iRet = destBuf.writeUInt32(dwVersion);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        iRet = destBuf.writeUInt16(wAdNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        // A count above the array size returns TDR_ERR_REFER_SURPASS_COUNT before the loop could
        // index past astAdInfo; a count of 0 packs no entries.
        if ((int)(wAdNum) > (int)(32))
        {
            //error process;
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }
            
        for (int i = 0; i < wAdNum; i++)
        {
            iRet = astAdInfo[i].pack(ref destBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }
        }
                  

        return iRet;

    }

    public TdrError.ErrorType unpack( ref TdrReadBuf srcBuf, UInt32 cutVer)
    {
        TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
           
        if ((0 == cutVer) || (CURRVERSION < cutVer))
        {
            cutVer = CURRVERSION;
        }
        
        if (BASEVERSION > cutVer)
        {
            //error process;
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }
        
        iRet = srcBuf.readUInt32(ref dwVersion);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
        
        iRet = srcBuf.readUInt16(ref wAdNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
        // The same bound guards reading: wAdNum comes from the wire, so any value above 32 stops
        // here before the loop touches the array.
        if ((int)(wAdNum) > (int)(32))
        {
            //error process;
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

        for (int i = 0; i < wAdNum; i++)
        {
            iRet = astAdInfo[i].unpack(ref srcBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }
        }
                  

        return iRet;
    }
}
}
