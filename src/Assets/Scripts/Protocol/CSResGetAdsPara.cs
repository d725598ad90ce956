/*
 * Converts a response body made of a result record, an update flag and an ad package to and from
 * the TDR wire form. pack and unpack handle stResultInfo through its own methods, then the
 * one-byte bIsUpdated. They include stAdPkg only when that flag is 1, so the flag decides the
 * message length and both sides must read it the same way.
 */
using tsf4g_tdr_csharp;
namespace Protocol {
    public class CSResGetAdsPara {
        
        public PromptInfo stResultInfo;
        
        public byte bIsUpdated;
        
        public AdPkg stAdPkg;
        
        /// <summary>
        /// The nested records are created up front so pack and unpack always have objects to call
        /// into.
        /// </summary>
        public CSResGetAdsPara() {
            stResultInfo = new PromptInfo();
            stAdPkg = new AdPkg();
        }
        
        public static readonly uint BASEVERSION = 1;
        
        public static readonly uint CURRVERSION = 1;
        
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }
        
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) 
                        || (CSResGetAdsPara.CURRVERSION < cutVer)) {
                cutVer = CSResGetAdsPara.CURRVERSION;
            }
            if ((CSResGetAdsPara.BASEVERSION > cutVer)) {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            ret = this.stResultInfo.pack(ref destBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = destBuf.writeUInt8(this.bIsUpdated);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            // Only the value 1 brings the ad package along. A flag of 0, 2 or any other value
            // sends the flag byte alone.
            if ((this.bIsUpdated == 1)) {
                ret = this.stAdPkg.pack(ref destBuf, cutVer);
                if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                    return ret;
                }
            }
            return ret;
        }
        
        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) 
                        || (CSResGetAdsPara.CURRVERSION < cutVer)) {
                cutVer = CSResGetAdsPara.CURRVERSION;
            }
            if ((CSResGetAdsPara.BASEVERSION > cutVer)) {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            ret = this.stResultInfo.unpack(ref srcBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = srcBuf.readUInt8(ref this.bIsUpdated);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            // When the flag is not 1, no ad bytes are read and stAdPkg keeps whatever it held
            // before this call.
            if ((this.bIsUpdated == 1)) {
                ret = this.stAdPkg.unpack(ref srcBuf, cutVer);
                if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                    return ret;
                }
            }
            return ret;
        }
    }
}
