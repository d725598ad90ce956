/*
 * Converts a response body for a vehicle upgrade to and from the TDR wire form: a result record,
 * the vehicle identifier before and after, and four unsigned 32-bit totals for gold and trophies.
 * pack and unpack walk the fields in one fixed order, passing the three nested records to their
 * own methods and handling the totals directly. Both methods settle the version first and return
 * the first error code any step produces, skipping everything after it.
 */
using tsf4g_tdr_csharp;
namespace Protocol {
    public class CSResUpgradeVehiclePara {
        
        public PromptInfo stResultInfo;
        
        public VehicleIDInfo stOldVehicleID;
        
        public VehicleIDInfo stNewVehicleID;
        
        public uint dwConsumedGold;
        
        public uint dwCurGold;
        
        public uint dwConsumedTrophy;
        
        public uint dwCurTrophy;
        
        /// <summary>
        /// stOldVehicleID and stNewVehicleID are separate objects of the same type, so unpacking
        /// one never changes the other.
        /// </summary>
        public CSResUpgradeVehiclePara() {
            stResultInfo = new PromptInfo();
            stOldVehicleID = new VehicleIDInfo();
            stNewVehicleID = new VehicleIDInfo();
        }
        
        public static readonly uint BASEVERSION = 1;
        
        public static readonly uint CURRVERSION = 1;
        
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }
        
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            // With BASEVERSION and CURRVERSION both 1, a cutVer of 0, 1 or 5 becomes 1, and that
            // is the value the nested records receive.
            if ((0 == cutVer) 
                        || (CSResUpgradeVehiclePara.CURRVERSION < cutVer)) {
                cutVer = CSResUpgradeVehiclePara.CURRVERSION;
            }
            if ((CSResUpgradeVehiclePara.BASEVERSION > cutVer)) {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            ret = this.stResultInfo.pack(ref destBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            // The old identifier is written before the new one. The reader tells them apart only
            // by position, so swapping these two calls on one side would swap the vehicles on the
            // other.
            ret = this.stOldVehicleID.pack(ref destBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = this.stNewVehicleID.pack(ref destBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            // The four totals take 16 bytes after the nested records, in this order: consumed
            // gold, current gold, consumed trophies, current trophies.
            ret = destBuf.writeUInt32(this.dwConsumedGold);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = destBuf.writeUInt32(this.dwCurGold);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = destBuf.writeUInt32(this.dwConsumedTrophy);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = destBuf.writeUInt32(this.dwCurTrophy);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            return ret;
        }
        
        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) 
                        || (CSResUpgradeVehiclePara.CURRVERSION < cutVer)) {
                cutVer = CSResUpgradeVehiclePara.CURRVERSION;
            }
            if ((CSResUpgradeVehiclePara.BASEVERSION > cutVer)) {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            // The reads must mirror pack exactly. Each nested unpack is given the settled cutVer,
            // the same value pack gave its counterpart.
            ret = this.stResultInfo.unpack(ref srcBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = this.stOldVehicleID.unpack(ref srcBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = this.stNewVehicleID.unpack(ref srcBuf, cutVer);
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
            ret = srcBuf.readUInt32(ref this.dwConsumedTrophy);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = srcBuf.readUInt32(ref this.dwCurTrophy);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            return ret;
        }
    }
}
