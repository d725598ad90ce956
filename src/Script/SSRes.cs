/*
 * Holds one purchasable product record and moves it between objects and TDR buffers in three
 * forms. pack and unpack use a wire form in which each string carries a 4-byte length prefix and
 * is checked on read. load reads a fixed layout with endian handling turned off and 128-byte
 * string fields. visualize prints the fields as text. Every path clamps the requested cut version
 * to CURRVERSION before any field is read or written, and stops at the first non-success code.
 */
namespace SSRes {
using tsf4g_tdr_csharp;

public class IapProductData: tsf4g_csharp_interface
{
    /// <summary>
    /// With both versions at 1, every cutVer becomes 1: a value of 0 and any value above 1 are
    /// clamped, so the too-small branch is not reached at these values.
    /// </summary>
    public static readonly uint BASEVERSION = 1;
    public static readonly uint CURRVERSION = 1;
    public int iId;
    /// <summary>
    /// Both strings are zero-terminated byte arrays of 128 bytes, so at most 127 characters plus
    /// the terminator.
    /// </summary>
    public byte[] szProductName;
    public byte[] szProductDescription;
    public int iMoney;
    public int iPrice;
    public int iSend;
    public IapProductData() 
    {
        szProductName = new byte[128];
        szProductDescription = new byte[128];
    }
    public TdrError.ErrorType construct()
    {
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
        return ret;
    }
    
    /// <summary>
    /// Rejects a null or empty array, or a size larger than the array. buffer and usedSize change
    /// only on success.
    /// </summary>
    public TdrError.ErrorType pack(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
    {
        if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
            return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;

        TdrWriteBuf tdr_hsb = new TdrWriteBuf(ref buffer, size);

        TdrError.ErrorType ret = this.pack(ref tdr_hsb, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR == ret)
        {
            buffer = tdr_hsb.getBeginPtr();
            usedSize = tdr_hsb.getUsedSize();
        }

        return ret;
    }

    public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
    {
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

        // A cutVer of 0 means "current".
        if (0 == cutVer || IapProductData.CURRVERSION < cutVer)
            cutVer = IapProductData.CURRVERSION;

        if (IapProductData.BASEVERSION > cutVer)
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

        ret = destBuf.writeInt32(this.iId);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }


        /*pack string szProductName begin*/
        // Declare and get the tail offset ptr;
        int tail_offset_166 = destBuf.getUsedSize();
      // must reserve size of var
        ret = destBuf.reserve(4);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;
        // Declare and get the begin ptr of var struct;
        int pre_off_166 = destBuf.getUsedSize();
    


        int str_len_166 = TdrTypeUtil.cstrlen(this.szProductName);
        // check var string length is bigger than the sting size limit
        if (str_len_166 >= 128)
        {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
        }


        ret = destBuf.writeCString(this.szProductName, str_len_166);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }


       
        // The terminator is written explicitly, so the prefix counts it. For example, "abc"
        // produces a prefix of 4, followed by a, b, c and 0.
        ret = destBuf.writeUInt8(0);

        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        // Declare and get the data length,data_len_166 = size of the pack var,
        int data_len_166 = destBuf.getUsedSize() - pre_off_166;

        // write data_len_166 to the tail offset ptr 
        ret = destBuf.writeUInt32((uint)data_len_166, tail_offset_166);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;    
        /*pack string szProductName end*/

        /*pack string szProductDescription begin*/
        // Declare and get the tail offset ptr;
        int tail_offset_172 = destBuf.getUsedSize();
      // must reserve size of var
        ret = destBuf.reserve(4);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;
        // Declare and get the begin ptr of var struct;
        int pre_off_172 = destBuf.getUsedSize();
    


        int str_len_172 = TdrTypeUtil.cstrlen(this.szProductDescription);
        // check var string length is bigger than the sting size limit
        if (str_len_172 >= 128)
        {
            return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
        }


        ret = destBuf.writeCString(this.szProductDescription, str_len_172);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }


       
        ret = destBuf.writeUInt8(0);

        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        // Declare and get the data length,data_len_172 = size of the pack var,
        int data_len_172 = destBuf.getUsedSize() - pre_off_172;

        // write data_len_172 to the tail offset ptr 
        ret = destBuf.writeUInt32((uint)data_len_172, tail_offset_172);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;    
        /*pack string szProductDescription end*/

        ret = destBuf.writeInt32(this.iMoney);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = destBuf.writeInt32(this.iPrice);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = destBuf.writeInt32(this.iSend);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        return ret;
    }
    /// <summary>
    /// Unlike pack, this sets usedSize even when unpacking fails, so the caller can see how far
    /// reading got.
    /// </summary>
    public TdrError.ErrorType unpack(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
    {
        if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
            return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;

        TdrReadBuf tdr_hsb = new TdrReadBuf(ref buffer, size);
        TdrError.ErrorType ret = this.unpack(ref tdr_hsb, cutVer);
        usedSize = tdr_hsb.getUsedSize();

        return ret;
    }
        
    public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
    {
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

        if (0 == cutVer || IapProductData.CURRVERSION < cutVer)
            cutVer = IapProductData.CURRVERSION;

        if (IapProductData.BASEVERSION > cutVer)
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

        ret = srcBuf.readInt32(ref this.iId);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }


        /*unpack string szProductName begin*/
        // check if left data is enough for read
        uint varValBuffLen_163 = 0;
        // The prefix must fit in the remaining buffer, must fit the 128-byte array, and must be at
        // least 1 so that there is room for the terminator.
        ret = srcBuf.readUInt32(ref  varValBuffLen_163);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;

        // check if left data is enough for read in buf have var len 
        if (varValBuffLen_163  > srcBuf.getLeftSize())
            return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;

        // check var size is bigger than currentsize;
        if (varValBuffLen_163 > this.szProductName.GetLength(0))
            return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;

        if (1 > varValBuffLen_163)
            return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;


        //read value from read buf 
        ret = srcBuf.readCString( ref this.szProductName, (int)(varValBuffLen_163));
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;

        // The last byte read must be the terminator.
        if (this.szProductName[varValBuffLen_163-1] != '\0')
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;

        // cstrlen + 1 must equal the prefix, so an earlier zero byte is refused. For example, a
        // prefix of 4 with "ab\0\0" gives 2 + 1 = 3, and the check returns a conflict.
        int str_len = TdrTypeUtil.cstrlen(this.szProductName) + 1;
        if (varValBuffLen_163 != str_len)
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;

        /*unpack string szProductName end*/


        /*unpack string szProductDescription begin*/
        // check if left data is enough for read
        uint varValBuffLen_169 = 0;
        // The description goes through the same checks as the product name.
        ret = srcBuf.readUInt32(ref  varValBuffLen_169);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;

        // check if left data is enough for read in buf have var len 
        if (varValBuffLen_169  > srcBuf.getLeftSize())
            return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;

        // check var size is bigger than currentsize;
        if (varValBuffLen_169 > this.szProductDescription.GetLength(0))
            return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;

        if (1 > varValBuffLen_169)
            return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;


        //read value from read buf 
        ret = srcBuf.readCString( ref this.szProductDescription, (int)(varValBuffLen_169));
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            return ret;

        if (this.szProductDescription[varValBuffLen_169-1] != '\0')
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;

        int str_len_169 = TdrTypeUtil.cstrlen(this.szProductDescription) + 1;
        if (varValBuffLen_169 != str_len_169)
            return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;

        /*unpack string szProductDescription end*/

        ret = srcBuf.readInt32(ref this.iMoney);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readInt32(ref this.iPrice);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readInt32(ref this.iSend);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        return ret;
    }

    /// <summary>
    /// The same argument checks as unpack apply; usedSize is set whether or not the load succeeds.
    /// </summary>
    public TdrError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
    {
        if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
            return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;

        TdrReadBuf tdr_hsb = new TdrReadBuf(ref buffer, size);
        TdrError.ErrorType ret = this.load(ref tdr_hsb, cutVer);

        usedSize = tdr_hsb.getUsedSize();
        return ret; 
    }
        
    public TdrError.ErrorType load(ref TdrReadBuf srcBuf, uint cutVer)
    {
        // Turns off endian handling on the shared buffer before any field is read, and the setting
        // applies to the rest of this load.
        srcBuf.disableEndian();    

        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

        if (0 == cutVer || IapProductData.CURRVERSION < cutVer)
            cutVer = IapProductData.CURRVERSION;

        if (IapProductData.BASEVERSION > cutVer)
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

        ret = srcBuf.readInt32(ref this.iId);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }

        // There is no length prefix here: each string is read as a 128-byte field, and none of the
        // unpack consistency checks apply.
        int varbuf_166 = 128;
        ret = srcBuf.readCString(ref this.szProductName , varbuf_166);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        int varbuf_169 = 128;
        ret = srcBuf.readCString(ref this.szProductDescription , varbuf_169);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readInt32(ref this.iMoney);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readInt32(ref this.iPrice);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = srcBuf.readInt32(ref this.iSend);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        return ret;
    }

    public TdrError.ErrorType visualize(ref string buffer, int indent, char separator)
    {
        TdrVisualBuf tdr_hsb = new TdrVisualBuf();
        TdrError.ErrorType ret = this.visualize(ref tdr_hsb, indent , separator);

        // The text built so far is returned even when a field fails to print.
        buffer = tdr_hsb.getVisualBuf();

        return ret;
    }

    public TdrError.ErrorType visualize(ref TdrVisualBuf destBuf, int indent, char separator)
    {
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

        // Fields are printed in declaration order, and integers use the "{0:d}" format.
        ret = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[iId]", "{0:d}", this.iId) ;

        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = TdrBufUtil.printString(ref destBuf, indent, separator, "[szProductName]", this.szProductName) ;
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = TdrBufUtil.printString(ref destBuf, indent, separator, "[szProductDescription]", this.szProductDescription) ;
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[iMoney]", "{0:d}", this.iMoney) ;

        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[iPrice]", "{0:d}", this.iPrice) ;

        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        ret = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[iSend]", "{0:d}", this.iSend) ;

        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        return ret;
    }

    /// <summary>
    /// The caller must not pass null, because only an empty array or an oversized size is checked
    /// here.
    /// </summary>
    public TdrError.ErrorType getSizeInfo (byte[] buffer, int size, ref uint sizeInfo)
    {
        if (buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
            return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;

        TdrReadBuf tdr_hsb = new TdrReadBuf(ref buffer, size);
        TdrError.ErrorType ret = this.getSizeInfo(tdr_hsb, ref sizeInfo);

        return ret;
    }

    public TdrError.ErrorType getSizeInfo (TdrReadBuf srcBuf, ref uint sizeInfo)
    {
        // Always returns "size info not set" and leaves sizeInfo unchanged.
        return TdrError.ErrorType.TDR_ERR_HAVE_NOT_SET_SIZEINFO;
    }
}   





}
