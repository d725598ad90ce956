/*
 * Converts a response body holding a result record and a counted list of up to 16 activity entries
 * to and from the TDR wire form. Both methods check the version, handle stResultInfo through its
 * own methods, then the one-byte bActivityNum, then exactly that many entries from
 * astActivityInfo, each through its own pack or unpack. The count byte comes before the entries so
 * the reader knows how many follow.
 */
using tsf4g_tdr_csharp;
namespace Protocol {
    public class CSResGetVehicleActivityInfoPara {
        
        public PromptInfo stResultInfo;
        
        public byte bActivityNum;
        
        public VehicleSkillActivityInfo[] astActivityInfo;
        
        public CSResGetVehicleActivityInfoPara() {
            stResultInfo = new PromptInfo();
            // All 16 slots are filled with objects here, so pack and unpack can index any entry
            // below the count limit.
            this.astActivityInfo = new VehicleSkillActivityInfo[16];
            for (int i = 0; (i < 16); i++) {
                this.astActivityInfo[i] = new VehicleSkillActivityInfo();
            }
        }
        
        /// <summary>
        /// With both bounds at 7, a nonzero cutVer below 7, such as 5, is refused, while 0 or
        /// anything above 7 is treated as 7.
        /// </summary>
        public static readonly uint BASEVERSION = 7;
        
        public static readonly uint CURRVERSION = 7;
        
        public TdrError.ErrorType construct() {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }
        
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) 
                        || (CSResGetVehicleActivityInfoPara.CURRVERSION < cutVer)) {
                cutVer = CSResGetVehicleActivityInfoPara.CURRVERSION;
            }
            if ((CSResGetVehicleActivityInfoPara.BASEVERSION > cutVer)) {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            ret = this.stResultInfo.pack(ref destBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = destBuf.writeUInt8(this.bActivityNum);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            // The limit of 16 matches the array size. A count from 17 to 255 returns
            // TDR_ERR_REFER_SURPASS_COUNT instead of indexing past the array.
            if ((16 < this.bActivityNum)) {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            {
                int i = 0;
                for (; (i < this.bActivityNum); i++) {
                    // Each entry receives the same settled cutVer, and a failing entry stops the
                    // loop, so the entries after it are not written.
                    ret = this.astActivityInfo[i].pack(ref destBuf, cutVer);
                    if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                        return ret;
                    }
                }
            }
            return ret;
        }
        
        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) 
                        || (CSResGetVehicleActivityInfoPara.CURRVERSION < cutVer)) {
                cutVer = CSResGetVehicleActivityInfoPara.CURRVERSION;
            }
            if ((CSResGetVehicleActivityInfoPara.BASEVERSION > cutVer)) {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            ret = this.stResultInfo.unpack(ref srcBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = srcBuf.readUInt8(ref this.bActivityNum);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            if ((16 < this.bActivityNum)) {
                return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }
            {
                int i = 0;
                // Only the first bActivityNum slots are refilled. With a count of 3, slots 3
                // through 15 keep their earlier contents.
                for (; (i < this.bActivityNum); i++) {
                    ret = this.astActivityInfo[i].unpack(ref srcBuf, cutVer);
                    if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                        return ret;
                    }
                }
            }
            return ret;
        }
    }
}
