/*
 * Holds a one-byte request body and converts it to and from the TDR wire form. pack writes
 * bDummyData as a single unsigned byte and unpack reads it back, each after settling which version
 * to use.
 */
using tsf4g_tdr_csharp;
namespace Protocol {
    public class CSReqGetVehicleActivityInfoPara {
        
        public byte bDummyData;
        
        public static readonly uint BASEVERSION = 7;
        
        public static readonly uint CURRVERSION = 7;
        
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }
        
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            // A cutVer of 0 or above CURRVERSION is replaced by CURRVERSION. With both bounds at
            // 7, a caller passing 3 gets TDR_ERR_CUTVER_TOO_SMALL, while 0 or 9 both pack as
            // version 7.
            if ((0 == cutVer) 
                        || (CSReqGetVehicleActivityInfoPara.CURRVERSION < cutVer)) {
                cutVer = CSReqGetVehicleActivityInfoPara.CURRVERSION;
            }
            if ((CSReqGetVehicleActivityInfoPara.BASEVERSION > cutVer)) {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            ret = destBuf.writeUInt8(this.bDummyData);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            return ret;
        }
        
        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) 
                        || (CSReqGetVehicleActivityInfoPara.CURRVERSION < cutVer)) {
                cutVer = CSReqGetVehicleActivityInfoPara.CURRVERSION;
            }
            if ((CSReqGetVehicleActivityInfoPara.BASEVERSION > cutVer)) {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            // The read's error code is returned unchanged, and success leaves ret at TDR_NO_ERROR.
            ret = srcBuf.readUInt8(ref this.bDummyData);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            return ret;
        }
    }
}
