/*
 * Carries a player identifier and an access token as a request body and converts them to and from
 * the TDR wire form. pack writes stPlayerID through its own pack, then writes the token as a
 * length-prefixed, zero-terminated string whose four-byte length is filled in after the bytes are
 * written. unpack reads the same order and checks that length against the remaining buffer, the
 * 512-byte array and the terminator position. Each step stops at the first error code and returns
 * it.
 */
using tsf4g_tdr_csharp;
namespace Protocol {
    public class CSReqPlayerBindOpenIdPara {
        
        public PlayerID stPlayerID;
        
        public byte[] szAccessToken;
        
        public CSReqPlayerBindOpenIdPara() {
            stPlayerID = new PlayerID();
            // Fixed 512-byte storage. pack accepts at most 511 text bytes plus the terminator, and
            // unpack rejects any length above the array size.
            szAccessToken = new byte[512];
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
                        || (CSReqPlayerBindOpenIdPara.CURRVERSION < cutVer)) {
                cutVer = CSReqPlayerBindOpenIdPara.CURRVERSION;
            }
            if ((CSReqPlayerBindOpenIdPara.BASEVERSION > cutVer)) {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            ret = this.stPlayerID.pack(ref destBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            // The size field's position is saved and four bytes are reserved, so the length can be
            // written there once the string's real size is known.
            int tdrSizeOff_szAccessToken = destBuf.getUsedSize();
            ret = destBuf.reserve(4);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            int tdrSizeCoutOff_szAccessToken = destBuf.getUsedSize();
            int tdrStrLen_szAccessToken = TdrTypeUtil.cstrlen(this.szAccessToken);
            // cstrlen counts the bytes before the first zero. A count of 512 leaves no room for
            // the terminator, so the string is refused.
            if ((tdrStrLen_szAccessToken >= 512)) {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            ret = destBuf.writeCString(this.szAccessToken, tdrStrLen_szAccessToken);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            ret = destBuf.writeUInt8(((byte)(0)));
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            // The length covers the text plus the terminator. A token "abc" gives 4, which is
            // written at the saved offset ahead of 'a', 'b', 'c', 0.
            uint tdrSizeInfo_szAccessToken = ((uint)((destBuf.getUsedSize() - tdrSizeCoutOff_szAccessToken)));
            ret = destBuf.writeUInt32(tdrSizeInfo_szAccessToken, tdrSizeOff_szAccessToken);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            return ret;
        }
        
        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer) {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            if ((0 == cutVer) 
                        || (CSReqPlayerBindOpenIdPara.CURRVERSION < cutVer)) {
                cutVer = CSReqPlayerBindOpenIdPara.CURRVERSION;
            }
            if ((CSReqPlayerBindOpenIdPara.BASEVERSION > cutVer)) {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            ret = this.stPlayerID.unpack(ref srcBuf, cutVer);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            uint cntInfo_szAccessToken = 0;
            ret = srcBuf.readUInt32(ref cntInfo_szAccessToken);
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            // The checks run against the buffer, then the array, then the lower bound, so a length
            // of 0 or of 513 is caught before any bytes are copied.
            if ((cntInfo_szAccessToken > srcBuf.getLeftSize())) {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }
            if ((cntInfo_szAccessToken > this.szAccessToken.GetLength(0))) {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            if ((1 > cntInfo_szAccessToken)) {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }
            ret = srcBuf.readCString(ref this.szAccessToken, ((int)(cntInfo_szAccessToken)));
            if ((ret != TdrError.ErrorType.TDR_NO_ERROR)) {
                return ret;
            }
            // The last byte read must be the terminator, and the first zero must sit there too.
            // Reading 4 bytes "ab",0,0 gives cstrlen 2, and since 3 is not 4 this is a conflict.
            if ((szAccessToken[(cntInfo_szAccessToken - 1)] != 0)) {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }
            int tdrStrLen_szAccessToken = (TdrTypeUtil.cstrlen(this.szAccessToken) + 1);
            if (((long)(cntInfo_szAccessToken) != tdrStrLen_szAccessToken)) {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }
            return ret;
        }
    }
}
