/*
 * Holds a request body of three fixed-size fields and converts it to and from the TDR wire form.
 * pack writes dwVehicleID as four bytes, bRefitType as one and dwVehicleParamVersion as four, nine
 * bytes in all, and unpack reads them back in that same order. Both methods settle the version
 * first and stop at the first call that fails.
 */
using tsf4g_tdr_csharp;
namespace Protocol {
    public class CSReqRefitVehiclePara {
        
        public uint dwVehicleID;
        
        public byte bRefitType;
        
        public uint dwVehicleParamVersion;
        
        public static readonly uint BASEVERSION = 1;
        
        public static readonly uint CURRVERSION = 1;
        
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }
        
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            // With BASEVERSION and CURRVERSION both 1, every cutVer ends up as 1, including 0 and
            // anything above 1, so the base-version check below passes for any input.
            if ((0 == cutVer) 
                        || (CSReqRefitVehiclePara.CURRVERSION < cutVer)) {
                cutVer = CSReqRefitVehiclePara.CURRVERSION;
            }
            if ((CSReqRefitVehiclePara.BASEVERSION > cutVer)) {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            // A failed write returns at once, so the fields after it are not written in this call.
            ret = destBuf.writeUInt32(this.dwVehicleID);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = destBuf.writeUInt8(this.bRefitType);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = destBuf.writeUInt32(this.dwVehicleParamVersion);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            return ret;
        }
        
        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) 
                        || (CSReqRefitVehiclePara.CURRVERSION < cutVer)) {
                cutVer = CSReqRefitVehiclePara.CURRVERSION;
            }
            if ((CSReqRefitVehiclePara.BASEVERSION > cutVer)) {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            // The reads must follow the packing order exactly. Swapping two of them would place
            // every later byte into the wrong field.
            ret = srcBuf.readUInt32(ref this.dwVehicleID);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = srcBuf.readUInt8(ref this.bRefitType);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = srcBuf.readUInt32(ref this.dwVehicleParamVersion);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            return ret;
        }
    }
}
