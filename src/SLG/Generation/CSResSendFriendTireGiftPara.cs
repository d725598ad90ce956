/*
 * Serializes the reply to a gift send: a nested result record, a 32-bit friend UID, a 16-bit
 * wTimeToNextGift and a one-byte flag. From version 2 on, a length-prefixed C string held in a
 * 64-byte array follows. Pack and unpack both settle cutVer to 1 or 2 and handle the fixed fields
 * in the same order. The string is included only when the settled version is at least
 * VERSION_szFriendOpenID, so at version 1 only the fixed fields move.
 */
namespace Protocol {
using System;
using tsf4g_tdr_csharp;

public class CSResSendFriendTireGiftPara
{
    public static readonly UInt32 BASEVERSION = 1;
    public static readonly UInt32 CURRVERSION = 2;
    /// <summary>
    /// The version from which szFriendOpenID is on the wire; both methods compare the settled
    /// cutVer against it.
    /// </summary>
    public static readonly UInt32 VERSION_szFriendOpenID=2;
    public PromptInfo stResultInfo;
    public UInt32 dwFriendUID;
    public UInt16 wTimeToNextGift;
    public byte bCanShareTips;
    public byte[] szFriendOpenID;

    public CSResSendFriendTireGiftPara()
    {
        stResultInfo = new PromptInfo();
        // 64 bytes hold at most 63 characters plus the terminating zero, which matches the limits
        // checked in pack and unpack.
        szFriendOpenID = new byte[64];
    }

    public TdrError.ErrorType construct()
    {
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
        return ret;
    }

    public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, UInt32 cutVer)
    {
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
        if (0 == cutVer || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }
        if (BASEVERSION > cutVer)
        {
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }
        ret = stResultInfo.pack(ref destBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = destBuf.writeUInt32(dwFriendUID);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = destBuf.writeUInt16(wTimeToNextGift);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = destBuf.writeUInt8(bCanShareTips);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }

        // With a cutVer of 1 the method ends after bCanShareTips; a cutVer of 0, or of 2 and
        // above, settles to 2 and includes the string.
        if (VERSION_szFriendOpenID <= cutVer) {
            {
                // Four bytes are reserved at this offset for the length, which is known only after
                // the string is written and is filled in below.
                int usedSize1 = destBuf.getUsedSize();
                ret = destBuf.reserve(4);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }

                {
                    int usedSize2 = destBuf.getUsedSize();
                    UInt32 szFriendOpenIDCount = (UInt32)(TdrTypeUtil.cstrlen(szFriendOpenID));
                    // A count of 64 or more leaves no room for the terminator in a 64-byte field,
                    // so it is rejected.
                    if (szFriendOpenIDCount >= 64) {
                        return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                    }

                    ret = destBuf.writeCString(szFriendOpenID, (Int32)szFriendOpenIDCount);
                    if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                    {
                        return ret;
                    }

                    // write terminator of cstrings
                    ret = destBuf.writeUInt8((byte)0);
                    if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                    {
                        return ret;
                    }

                    // The length counts the string bytes plus the terminator: "abc" gives 3 + 1 =
                    // 4, which is written over the reserved slot at usedSize1.
                    int tmp = destBuf.getUsedSize() - usedSize2;
                    ret = destBuf.writeUInt32((UInt32)tmp, (Int32)usedSize1);
                    if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                    {
                        return ret;
                    }
                } // end var scope
            } // end var scope
        }

        return ret;
    }

    public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, UInt32 cutVer)
    {
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
        if (0 == cutVer || CURRVERSION < cutVer)
        {
            cutVer = CURRVERSION;
        }
        if (BASEVERSION > cutVer)
        {
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
        }
        ret = stResultInfo.unpack(ref srcBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readUInt32(ref dwFriendUID);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readUInt16(ref wTimeToNextGift);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readUInt8(ref bCanShareTips);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        // When the settled version is 1, no length or string is read and szFriendOpenID keeps its
        // earlier contents.
        if (VERSION_szFriendOpenID <= cutVer) {

            {
                // The length prefix includes the terminator, so it must be 1 to 64 and no larger
                // than the bytes left in srcBuf.
                UInt32 tmpLength = 0;
                ret = srcBuf.readUInt32(ref tmpLength);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                if ((int)tmpLength > srcBuf.getLeftSize())
                {
                    return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
                }

                if ((int)tmpLength > szFriendOpenID.GetLength(0))
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                }
                if (1 > tmpLength)
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
                }

                ret = srcBuf.readCString(ref szFriendOpenID, (Int32)tmpLength);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }

                // check CString
                if (0 != szFriendOpenID[tmpLength - 1])
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                }

                // A zero earlier than the end also fails: prefix 4 with bytes "a\0b\0" gives a
                // cstrlen of 1, and 1 + 1 = 2 differs from 4.
                Int32 tmp1 = TdrTypeUtil.cstrlen(szFriendOpenID) + 1;
                if (tmpLength != tmp1)
                {
                    return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                }
            } // end scope
        } else  {
            }
            return ret;
        }
    }
}
