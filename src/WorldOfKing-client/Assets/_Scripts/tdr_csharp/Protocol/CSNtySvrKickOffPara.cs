/*
 * Wraps a single PromptInfo field and delegates packing and unpacking to it, passing on the cutVer
 * after clamping it to the range this type supports. Nothing is written before or after the nested
 * structure, so this type's wire form is exactly PromptInfo's.
 */
using System;
using tsf4g_tdr_csharp;
namespace Protocol
{
public class CSNtySvrKickOffPara 
{
    /// <summary>
    /// Created with the object, so pack and unpack can call into it without a null check.
    /// </summary>
    public PromptInfo stReasonInfo = new PromptInfo();
    public static readonly UInt32 BASEVERSION = 1;
    public static readonly UInt32 CURRVERSION = 1;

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
        
        // The clamped cutVer, not the caller's, is passed on, so a 0 from the caller arrives at
        // PromptInfo as 1.
        iRet = stReasonInfo.pack(ref destBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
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
        
        iRet = stReasonInfo.unpack(ref srcBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
                           

        return iRet;
    }
}
}
