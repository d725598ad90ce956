/*
 * Converts a response body for a refit result to and from the TDR wire form. pack writes
 * stResultInfo and stVehicleID through their own pack methods, then bRefitType and bLevel as one
 * byte each and dwConsumedGold and dwCurGold as four bytes each. unpack reads the same sequence
 * back into the same fields. Both settle the version first and return the first error code any
 * step yields.
 */
using tsf4g_tdr_csharp;
namespace Protocol {
    public class CSResRefitVehiclePara {
        
        public PromptInfo stResultInfo;
        
        public VehicleIDInfo stVehicleID;
        
        public byte bRefitType;
        
        public byte bLevel;
        
        public uint dwConsumedGold;
        
        public uint dwCurGold;
        
        /// <summary>
        /// Only the two nested records need objects. The four numeric fields start at zero.
        /// </summary>
        public CSResRefitVehiclePara() {
            stResultInfo = new PromptInfo();
            stVehicleID = new VehicleIDInfo();
        }
        
        public static readonly uint BASEVERSION = 1;
        
        public static readonly uint CURRVERSION = 1;
        
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }
        
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            // A cutVer of 0 asks for the newest version. With both bounds at 1, every input ends
            // up as 1 and is passed down to the nested records.
            if ((0 == cutVer) 
                        || (CSResRefitVehiclePara.CURRVERSION < cutVer)) {
                cutVer = CSResRefitVehiclePara.CURRVERSION;
            }
            if ((CSResRefitVehiclePara.BASEVERSION > cutVer)) {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            ret = this.stResultInfo.pack(ref destBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = this.stVehicleID.pack(ref destBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            // The scalar fields follow the nested records with no tag or length, so their offset
            // depends on how much the two records wrote. After the records come 1 + 1 + 4 + 4 = 10
            // bytes.
            ret = destBuf.writeUInt8(this.bRefitType);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = destBuf.writeUInt8(this.bLevel);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = destBuf.writeUInt32(this.dwConsumedGold);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = destBuf.writeUInt32(this.dwCurGold);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            return ret;
        }
        
        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) 
                        || (CSResRefitVehiclePara.CURRVERSION < cutVer)) {
                cutVer = CSResRefitVehiclePara.CURRVERSION;
            }
            if ((CSResRefitVehiclePara.BASEVERSION > cutVer)) {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            // Fields are filled one by one. If a later read fails, the earlier fields already hold
            // the new values while the rest keep their old ones.
            ret = this.stResultInfo.unpack(ref srcBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = this.stVehicleID.unpack(ref srcBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = srcBuf.readUInt8(ref this.bRefitType);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = srcBuf.readUInt8(ref this.bLevel);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = srcBuf.readUInt32(ref this.dwConsumedGold);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = srcBuf.readUInt32(ref this.dwCurGold);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            return ret;
        }
    }
}
