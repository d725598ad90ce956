/*
 * Converts a response body of a result record followed by a player identifier to and from the TDR
 * wire form, passing each part to its own pack or unpack with the same settled version. Neither
 * part carries a length prefix, so stPlayerID starts right where the bytes of stResultInfo end.
 */
using tsf4g_tdr_csharp;
namespace Protocol {
    public class CSResPlayerBindOpenIdPara {
        
        public PromptInfo stResultInfo;
        
        public PlayerID stPlayerID;
        
        /// <summary>
        /// Both parts exist from construction, and construct() leaves them as they are.
        /// </summary>
        public CSResPlayerBindOpenIdPara() {
            stResultInfo = new PromptInfo();
            stPlayerID = new PlayerID();
        }
        
        public static readonly uint BASEVERSION = 1;
        
        public static readonly uint CURRVERSION = 1;
        
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }
        
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            // A cutVer of 0 or above 1 becomes 1, and that one value is handed to both nested
            // calls.
            if ((0 == cutVer) 
                        || (CSResPlayerBindOpenIdPara.CURRVERSION < cutVer)) {
                cutVer = CSResPlayerBindOpenIdPara.CURRVERSION;
            }
            if ((CSResPlayerBindOpenIdPara.BASEVERSION > cutVer)) {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            ret = this.stResultInfo.pack(ref destBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = this.stPlayerID.pack(ref destBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            return ret;
        }
        
        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) 
                        || (CSResPlayerBindOpenIdPara.CURRVERSION < cutVer)) {
                cutVer = CSResPlayerBindOpenIdPara.CURRVERSION;
            }
            if ((CSResPlayerBindOpenIdPara.BASEVERSION > cutVer)) {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            ret = this.stResultInfo.unpack(ref srcBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            // This runs only after stResultInfo unpacked cleanly. A failure there returns before
            // stPlayerID is touched.
            ret = this.stPlayerID.unpack(ref srcBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            return ret;
        }
    }
}
