/*
 * Holds a table of Commodity records, with iTotal as the count in use, and moves it to and from
 * TDR buffers. The constructor fills all 20000 slots up front, so the methods can index any slot
 * without a null check. pack, unpack and visualize handle only the first iTotal entries and refuse
 * a negative count or one above 20000. load reads the count and then all 20000 slots, whatever the
 * count says. Each entry does its own work through the matching Commodity method on the same
 * buffer.
 */
namespace SSRes {
using tsf4g_tdr_csharp;
public class CommodityTab : tsf4g_csharp_interface 
{
    public static readonly uint  BASEVERSION = 1;
    public static readonly uint  CURRVERSION = 1;
    public int iTotal;
    public Commodity[ ] astCommodity;
    public CommodityTab()  
    {
        // Every slot is created here, so unpack and load can write into existing objects instead
        // of allocating them.
        astCommodity = new Commodity[20000];
        for (int i = 0; i < 20000; i++) {
            astCommodity[i] = new Commodity();
        }
           
    }
    public TdrError.ErrorType construct()
    {
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
        return ret;
    }

    /// <summary>
    /// Rejects a null or empty array, or a size larger than the array. buffer and usedSize are
    /// updated only when packing succeeds.
    /// </summary>
    public TdrError.ErrorType pack(ref byte[] buffer, int size, ref int  usedSize,  uint  cutVer)
    {    
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR; 
        
        if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
            return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
           
        TdrWriteBuf tdr_hsb = new TdrWriteBuf(ref buffer, size);
        
        ret = this.pack(ref tdr_hsb, cutVer);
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

        // The cut-version rule matches the one in IapProductData: 0 or any value above CURRVERSION
        // becomes CURRVERSION.
        if (0 == cutVer || CommodityTab.CURRVERSION < cutVer)
            cutVer = CommodityTab.CURRVERSION;
       
        if (CommodityTab.BASEVERSION > cutVer)
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
       
       // The count is written before it is checked, so a failed range check leaves those 4 bytes
       // in destBuf.
       ret = destBuf.writeInt32(this.iTotal);
       if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }

       if (0 > this.iTotal)
        {
            return TdrError.ErrorType.TDR_ERR_MINUS_REFER_VALUE;
        }
       
       // 20000 is the capacity of astCommodity; a larger count would index past the array.
       if (20000 < this.iTotal)
        {
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

       // Only the first iTotal entries are written, each passed the same cutVer. For example,
       // iTotal 3 writes the count followed by records 0, 1 and 2.
       for (int i = 0; i < this.iTotal; i++) 
        {
             ret = this.astCommodity[i].pack(ref destBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
        }

        return ret;
    }
    /// <summary>
    /// usedSize is set even on failure, showing how far reading got.
    /// </summary>
    public TdrError.ErrorType unpack(ref byte[] buffer, int size, ref int  usedSize, uint cutVer)
    {	
        if (null == buffer || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
            return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;

        TdrReadBuf tdr_hsb = new TdrReadBuf(ref buffer,size);
        TdrError.ErrorType ret = this.unpack(ref tdr_hsb, cutVer);
        usedSize = tdr_hsb.getUsedSize();
        
        return ret;
    }
        
    public TdrError.ErrorType unpack(ref TdrReadBuf  srcBuf, uint  cutVer)
    {
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

        if (0 == cutVer || CommodityTab.CURRVERSION < cutVer)
            cutVer = CommodityTab.CURRVERSION;
       
        if (CommodityTab.BASEVERSION > cutVer)
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

        // On a range error, iTotal keeps the out-of-range value read from the buffer.
        ret = srcBuf.readInt32(ref this.iTotal);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }

       if (0 > this.iTotal)
        {
            return TdrError.ErrorType.TDR_ERR_MINUS_REFER_VALUE;
        }
       
       if (20000 < this.iTotal)
        {
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

       // Slots from iTotal upward are not touched and keep whatever they held before.
       for (int i = 0; i < this.iTotal; i++) 
        {
             ret = this.astCommodity[i].unpack(ref srcBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
                    }

        return ret;
    }

    /// <summary>
    /// The same argument checks as unpack apply; usedSize is always set.
    /// </summary>
    public TdrError.ErrorType load(ref byte[] buffer , int size, ref int  usedSize, uint cutVer)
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
        // Endian handling is turned off once on the shared buffer, before the count and every
        // record are read.
        srcBuf.disableEndian();    
             
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

        if (0 == cutVer || CommodityTab.CURRVERSION < cutVer)
            cutVer = CommodityTab.CURRVERSION;
       
        if (CommodityTab.BASEVERSION > cutVer)
            return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

        ret = srcBuf.readInt32(ref this.iTotal);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
       
       // All 20000 slots are read regardless of iTotal, and iTotal is not range-checked on this
       // path, so the source must hold a full table.
       for (int i = 0; i < 20000; i++) 
        {
             ret = this.astCommodity[i].load(ref srcBuf, cutVer);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
                    }

        return ret;
    }
    
    public TdrError.ErrorType visualize(ref string buffer, int indent, char separator)
    {
        TdrVisualBuf tdr_hsb = new TdrVisualBuf();
        TdrError.ErrorType ret = this.visualize(ref tdr_hsb, indent , separator);
        
        buffer = tdr_hsb.getVisualBuf();
        
        return ret;
    }
        
    public TdrError.ErrorType visualize(ref TdrVisualBuf destBuf, int indent, char separator)
    {
        TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
        
        // The count is printed before it is validated, so an invalid count still appears in the
        // output.
        ret = TdrBufUtil.printVariable(ref destBuf,indent,separator,"[iTotal]", "{0:d}", this.iTotal);
        if (TdrError.ErrorType.TDR_NO_ERROR != ret)
        {
            return ret;
        }
        
       if (0 > this.iTotal)
        {
            return TdrError.ErrorType.TDR_ERR_MINUS_REFER_VALUE;
        }
        
       if (20000 < this.iTotal)
        {
            return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
        }

       for (int i = 0; i < this.iTotal; i++) 
        {
            // Slots are filled by the constructor, so this check skips only entries that were
            // later replaced with null.
            if (this.astCommodity[i] == null)
                continue;
           
        ret = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[astCommodity]", i, true) ;
        
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // A negative indent is passed on unchanged, while a non-negative one nests each record
            // one level deeper.
            if (0 > indent) 
            {
                   ret = this.astCommodity[i].visualize(ref destBuf, indent, separator);	
            } 
            else 
            {
                   ret = this.astCommodity[i].visualize(ref destBuf, (indent + 1), separator);	
            }   
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
                    }

        return ret;
    }    
    
    public TdrError.ErrorType getSizeInfo (byte[] buffer, int size, ref uint sizeInfo)
    {
        // The caller must not pass null, because only an empty array or an oversized size is
        // checked here.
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
