/*
 * Serializes a login response: a result prompt, a player id, session and count numbers, two token
 * strings, version and time fields, and several optional parts guarded by flag bytes or by the
 * layout version. pack writes the fields in a fixed order and unpack reads them in that same
 * order, each stopping at the first failing call. Both sides must use the same cutVer and see the
 * same flag values, because a part left out on one side shifts every later field on the other.
 * Nested structures receive the clamped cutVer, and each string is a 4-byte size prefix followed
 * by the bytes and a zero.
 */
using System;
using tsf4g_tdr_csharp;
namespace Protocol
{
public class CSResLoginPara 
{
    public PromptInfo stResultInfo = new PromptInfo();
    public PlayerID stPlayerID = new PlayerID();
    public UInt32 dwSessionID;
    public UInt32 dwLoginCount;
    /// <summary>
    /// Fixed 512 bytes, like szAccessToken; pack accepts at most 511 non-zero bytes so the
    /// terminator fits, and unpack rejects a larger record.
    /// </summary>
    public Byte[] szRefreshToken = new Byte[512];
    public UInt64 ullRefreshTokenExpireTime;
    public Byte[] szAccessToken = new Byte[512];
    public UInt32 dwLatestVersionMajor;
    public UInt32 dwLatestVersionMinor;
    public UInt32 dwFlag;
    public UInt64 ullServerTime;
    /// <summary>
    /// Only the value 1 causes stIPListInfo to be packed or unpacked and, from layout 6 on,
    /// stDomainListInfo as well; 0 and every other value skip both.
    /// </summary>
    public Byte bNeedUpdateIPList;
    public IPListInfo stIPListInfo = new IPListInfo();
    public UInt32 dwClientCloseTag;
    /// <summary>
    /// Number of astCDNFileInfo entries on the wire, from 0 to 5.
    /// </summary>
    public Byte bNeedUpdateCDNFileNum;
    /// <summary>
    /// All five slots are created in the constructor; entries past the count are neither written by
    /// pack nor overwritten by unpack.
    /// </summary>
    public CDNFileInfo[] astCDNFileInfo = new CDNFileInfo[5];         /*[0,5]*/
    /// <summary>
    /// Like bNeedUpdateIPList, only the value 1 brings stLoginSpecifiedWorldInfo onto the wire.
    /// </summary>
    public Byte bHasLoginSpecifiedWorldInfo;
    public IPListInfo stLoginSpecifiedWorldInfo = new IPListInfo();
    public Byte[] szSvrInfo = new Byte[1024];
    public DomainListInfo stDomainListInfo = new DomainListInfo();
    public static readonly UInt32 BASEVERSION = 1;
    /// <summary>
    /// Newest layout; a cutVer of 0 or above 6 is clamped to 6 by both pack and unpack.
    /// </summary>
    public static readonly UInt32 CURRVERSION = 6;
    /// <summary>
    /// Fields are present only when cutVer is at least their VERSION_ value: cutVer 1 or 2 carries
    /// neither szSvrInfo nor stDomainListInfo, 3 to 5 carries szSvrInfo only, and 6 can carry both.
    /// </summary>
    public static readonly UInt32 VERSION_szSvrInfo = 3;
    public static readonly UInt32 VERSION_stDomainListInfo = 6;

    public CSResLoginPara()
    {
        // Fills every slot so the loops in pack and unpack can index any entry below 5 without a
        // null check.
        for (int i = 0; i < 5; i++)
        {
            astCDNFileInfo[i] = new CDNFileInfo();
        }
    }

    /// <summary>
    /// Returns success without resetting any field.
    /// </summary>
    public TdrError.ErrorType construct()
    {
        TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
        
        return iRet;
    }
    

    public TdrError.ErrorType pack( ref TdrWriteBuf destBuf,UInt32 cutVer)
    {
        TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
        
        // Example: cutVer 0 or 9 becomes 6, while cutVer 4 stays 4 and selects the layout that has
        // szSvrInfo but no domain list.
        if (0 == cutVer || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }
        
        if (BASEVERSION > cutVer)
        {
            //error process;
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }
        
        // Nested structures are packed with the clamped cutVer so they follow the same layout
        // version as this one.
        iRet = stResultInfo.pack(ref destBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        iRet = stPlayerID.pack(ref destBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        iRet = destBuf.writeUInt32(dwSessionID);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        iRet = destBuf.writeUInt32(dwLoginCount);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        #region szRefreshToken
        {
            // The 4-byte size prefix is reserved here and patched later at iBeginPackSize with the
            // count of bytes written after it, string plus terminator.
            int iBeginPackSize = destBuf.getUsedSize();
            iRet = destBuf.reserve((int)(4));                               //reserve for record size
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }

            int iPackSize = destBuf.getUsedSize();

            int writeLen1 = TdrTypeUtil.cstrlen(szRefreshToken);
            if (512 <= writeLen1)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            iRet = destBuf.writeCString(szRefreshToken, writeLen1);
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }
            iRet = destBuf.writeUInt8((byte)(0));
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }

            // Example: a 20-byte token yields iRecordSize 21, since iPackSize was taken after the
            // reserve and the terminator adds one.
            int iRecordSize = destBuf.getUsedSize() - iPackSize;
            UInt32 writeRecordLen = (UInt32)(iRecordSize);
            iRet = destBuf.writeUInt32(writeRecordLen, (int)(iBeginPackSize));
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }
        }
        #endregion szRefreshToken
        

        // The expiry sits between the two strings, so its offset in the buffer depends on the
        // refresh token's length.
        iRet = destBuf.writeUInt64(ullRefreshTokenExpireTime);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        #region szAccessToken
        {
            int iBeginPackSize = destBuf.getUsedSize();
            iRet = destBuf.reserve((int)(4));                               //reserve for record size
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }

            int iPackSize = destBuf.getUsedSize();

            int writeLen1 = TdrTypeUtil.cstrlen(szAccessToken);
            if (512 <= writeLen1)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            iRet = destBuf.writeCString(szAccessToken, writeLen1);
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }
            iRet = destBuf.writeUInt8((byte)(0));
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }

            int iRecordSize = destBuf.getUsedSize() - iPackSize;
            UInt32 writeRecordLen = (UInt32)(iRecordSize);
            iRet = destBuf.writeUInt32(writeRecordLen, (int)(iBeginPackSize));
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }
        }
        #endregion szAccessToken
        

        // The next four fixed-width fields come in this order; unpack reads them in exactly the
        // same sequence.
        iRet = destBuf.writeUInt32(dwLatestVersionMajor);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        iRet = destBuf.writeUInt32(dwLatestVersionMinor);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        iRet = destBuf.writeUInt32(dwFlag);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        iRet = destBuf.writeUInt64(ullServerTime);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        iRet = destBuf.writeUInt8(bNeedUpdateIPList);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
            
        // Compared with exactly 1; the flag byte itself is always written first, so unpack can
        // read it before deciding whether the nested list follows.
        if ((int)(bNeedUpdateIPList) == (int)(1))
        {
                    
            iRet = stIPListInfo.pack(ref destBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }
        }
            
        // Written whether or not the IP list was, so its offset moves by the size of that list.
        iRet = destBuf.writeUInt32(dwClientCloseTag);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        iRet = destBuf.writeUInt8(bNeedUpdateCDNFileNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        // More than 5 returns TDR_ERR_REFER_SURPASS_COUNT before the loop could reach past the
        // five-slot array; 0 packs no entries.
        if ((int)(bNeedUpdateCDNFileNum) > (int)(5))
        {
            //error process;
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }
            
        for (int i = 0; i < bNeedUpdateCDNFileNum; i++)
        {
            iRet = astCDNFileInfo[i].pack(ref destBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }
        }
            
        iRet = destBuf.writeUInt8(bHasLoginSpecifiedWorldInfo);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
            
        if ((int)(bHasLoginSpecifiedWorldInfo) == (int)(1))
        {
                    
            iRet = stLoginSpecifiedWorldInfo.pack(ref destBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }
        }
                                  
        // szSvrInfo exists on the wire from layout 3; for cutVer 1 or 2 it is skipped entirely,
        // prefix included.
        if ((int)(CSResLoginPara.VERSION_szSvrInfo) <= (int)(cutVer))
        {
            #region szSvrInfo
            {
                int iBeginPackSize = destBuf.getUsedSize();
                iRet = destBuf.reserve((int)(4));                               //reserve for record size
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
                {
                    //error process;
                    return iRet;
                }

                int iPackSize = destBuf.getUsedSize();

                int writeLen1 = TdrTypeUtil.cstrlen(szSvrInfo);
                if (1024 <= writeLen1)
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                }
                iRet = destBuf.writeCString(szSvrInfo, writeLen1);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
                {
                    //error process;
                    return iRet;
                }
                iRet = destBuf.writeUInt8((byte)(0));
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
                {
                    //error process;
                    return iRet;
                }

                int iRecordSize = destBuf.getUsedSize() - iPackSize;
                UInt32 writeRecordLen = (UInt32)(iRecordSize);
                iRet = destBuf.writeUInt32(writeRecordLen, (int)(iBeginPackSize));
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
                {
                    //error process;
                    return iRet;
                }
            }
            #endregion szSvrInfo
            
        }
        // stDomainListInfo needs both layout 6 and bNeedUpdateIPList equal to 1; with cutVer 5 it
        // is left out even when the IP list is sent.
        if ((int)(CSResLoginPara.VERSION_stDomainListInfo) <= (int)(cutVer))
        {
            if ((int)(bNeedUpdateIPList) == (int)(1))
            {
                        
                iRet = stDomainListInfo.pack(ref destBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
                {
                    //error process;
                    return iRet;
                }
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
        
        // Fields are updated as they are read, so an error partway through leaves a mix of new and
        // earlier values.
        iRet = stResultInfo.unpack(ref srcBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
        
        iRet = stPlayerID.unpack(ref srcBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
        
        iRet = srcBuf.readUInt32(ref dwSessionID);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
        
        iRet = srcBuf.readUInt32(ref dwLoginCount);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        #region szRefreshToken
        {
            UInt32 iRecordSize = 0;
            iRet = srcBuf.readUInt32(ref iRecordSize);
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }

            // The size from the wire is checked against the bytes left, the 512-byte array and a
            // minimum of 1, in that order, before any string data is read.
            if ((int)(iRecordSize) > srcBuf.getLeftSize())
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }

            int iReadNum1 = szRefreshToken.GetLength(0);
            if ((int)(iRecordSize) > iReadNum1)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }

            if ((int)(1) > (int)(iRecordSize))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }
        
            iRet = srcBuf.readCString(ref szRefreshToken, (int)(iRecordSize));
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }

            // The final byte must be zero and must be the first zero: for a record of 21 bytes,
            // cstrlen must return 20.
            if ((0 != (int)(szRefreshToken[iRecordSize - 1])))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }

            int iCurrentStrlen1 = TdrTypeUtil.cstrlen(szRefreshToken) + 1;
            if ((int)(iRecordSize) != (int)(iCurrentStrlen1))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }
        }
        #endregion szRefreshToken
                              

        // Read before the access token, matching the position pack gave it.
        iRet = srcBuf.readUInt64(ref ullRefreshTokenExpireTime);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }

        #region szAccessToken
        {
            UInt32 iRecordSize = 0;
            iRet = srcBuf.readUInt32(ref iRecordSize);
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }

            if ((int)(iRecordSize) > srcBuf.getLeftSize())
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }

            int iReadNum1 = szAccessToken.GetLength(0);
            if ((int)(iRecordSize) > iReadNum1)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }

            if ((int)(1) > (int)(iRecordSize))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }
        
            // Same framing as the refresh token: the size prefix has already been read and
            // checked, and exactly that many bytes are copied into szAccessToken.
            iRet = srcBuf.readCString(ref szAccessToken, (int)(iRecordSize));
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }

            if ((0 != (int)(szAccessToken[iRecordSize - 1])))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }

            int iCurrentStrlen1 = TdrTypeUtil.cstrlen(szAccessToken) + 1;
            if ((int)(iRecordSize) != (int)(iCurrentStrlen1))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }
        }
        #endregion szAccessToken
                              

        iRet = srcBuf.readUInt32(ref dwLatestVersionMajor);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
        
        iRet = srcBuf.readUInt32(ref dwLatestVersionMinor);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
        
        iRet = srcBuf.readUInt32(ref dwFlag);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
        
        iRet = srcBuf.readUInt64(ref ullServerTime);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
        
        iRet = srcBuf.readUInt8(ref bNeedUpdateIPList);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
        
        // The flag just read decides whether the IP list follows; a value other than 1 means the
        // next bytes are dwClientCloseTag.
        if ((int)(bNeedUpdateIPList) == (int)(1))
        {
            iRet = stIPListInfo.unpack(ref srcBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }
        }
        
        iRet = srcBuf.readUInt32(ref dwClientCloseTag);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
        
        iRet = srcBuf.readUInt8(ref bNeedUpdateCDNFileNum);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
        // The count comes from the wire, so anything above 5 stops here; slots at or past the
        // count keep their previous contents.
        if ((int)(bNeedUpdateCDNFileNum) > (int)(5))
        {
            //error process;
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

        for (int i = 0; i < bNeedUpdateCDNFileNum; i++)
        {
            iRet = astCDNFileInfo[i].unpack(ref srcBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }
        }
        
        // Read whatever the CDN count was, so its position depends on how many entries came before
        // it.
        iRet = srcBuf.readUInt8(ref bHasLoginSpecifiedWorldInfo);
        if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
        {
            //error process;
            return iRet;
        }
        
        if ((int)(bHasLoginSpecifiedWorldInfo) == (int)(1))
        {
            iRet = stLoginSpecifiedWorldInfo.unpack(ref srcBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
            {
                //error process;
                return iRet;
            }
        }
        // Only layouts 3 and later carry szSvrInfo; for older ones no bytes are read and the array
        // keeps its previous contents.
        if ((int)(CSResLoginPara.VERSION_szSvrInfo) <= (int)(cutVer))
        {
            #region szSvrInfo
            {
                UInt32 iRecordSize = 0;
                iRet = srcBuf.readUInt32(ref iRecordSize);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
                {
                    //error process;
                    return iRet;
                }

                if ((int)(iRecordSize) > srcBuf.getLeftSize())
                {
                    return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
                }

                int iReadNum1 = szSvrInfo.GetLength(0);
                if ((int)(iRecordSize) > iReadNum1)
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                }

                if ((int)(1) > (int)(iRecordSize))
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
                }
            
                iRet = srcBuf.readCString(ref szSvrInfo, (int)(iRecordSize));
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
                {
                    //error process;
                    return iRet;
                }

                if ((0 != (int)(szSvrInfo[iRecordSize - 1])))
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                }

                int iCurrentStrlen1 = TdrTypeUtil.cstrlen(szSvrInfo) + 1;
                if ((int)(iRecordSize) != (int)(iCurrentStrlen1))
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                }
            }
            #endregion szSvrInfo
                                  
        }
        // Mirrors pack's condition, so for cutVer 6 the domain list is read exactly when the IP
        // list flag is 1.
        if ((int)(CSResLoginPara.VERSION_stDomainListInfo) <= (int)(cutVer))
        {
            if ((int)(bNeedUpdateIPList) == (int)(1))
            {
                iRet = stDomainListInfo.unpack(ref srcBuf, cutVer);
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
                {
                    //error process;
                    return iRet;
                }
            }
        }
        else
        {
            // For layouts before 6 the domain list is never on the wire; if the IP list flag is 1,
            // construct is called in its place without reading any bytes, and its result is
            // returned like a read error.
            if ((int)(bNeedUpdateIPList) == (int)(1))
            {
                iRet = stDomainListInfo.construct();
                if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
                {
                    //error process;
                    return iRet;

                }
            }        
        }
        return iRet;
    }
}
}
