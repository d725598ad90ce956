/*
 * Message payload classes that are written to and read from TDR byte buffers, each made of public
 * fields, a constructor that allocates nested objects and fixed-size byte arrays, and matching
 * pack and unpack methods. pack writes the fields in declaration order and unpack reads them back
 * in the same order, so both methods must change together. Both first normalise cutVer: 0 or
 * anything above CURRVERSION becomes CURRVERSION, and anything below BASEVERSION is rejected.
 * Strings go out as a 32-bit byte count, then the characters, then a zero byte, with the count
 * filled in after the text is written. Each step stops at the first error it gets back and returns
 * it, so a failed call can leave the buffer half written or the object half filled.
 */
using tsf4g_tdr_csharp;
using ErrorType = tsf4g_tdr_csharp.TdrError.ErrorType;

namespace Protocol
{
    //切换语言回应
    public  class CSResSwitchLanguagePara
    {
        //结果
        public  PromptInfo stResultInfo;
        //当前设置的语言(1:简体中文,2:英文)
        public   byte bCurLanguage;
        //是否需要更新配置(0:不需要,1:需要)
        public   byte bNeedUpdateCfg;
        //CdN文件信息
        public   CDNFileInfo stCDNFileInfo;

        /// <summary>
        /// Both nested structures are created here because pack and unpack call straight into them;
        /// if either were null, those calls would throw.
        /// </summary>
        public CSResSwitchLanguagePara()
	    {
	
		      stResultInfo = new PromptInfo();
      		stCDNFileInfo = new CDNFileInfo();
      				
	    }
        	    
	    /// <summary>
	    /// The VERSION_ constants give the protocol version at which each optional field first
	    /// appears. For example, with cutVer 3 both bNeedUpdateCfg and stCDNFileInfo are left off
	    /// the wire, and with cutVer 4 they are included.
	    /// </summary>
	    static public readonly uint BASEVERSION = 1;
        static public readonly uint CURRVERSION= 4;
        static public readonly uint VERSION_bNeedUpdateCfg = 4;
        static public readonly uint VERSION_stCDNFileInfo = 4;
        /// <summary>
        /// Leaves every field as it is and only reports success.
        /// </summary>
        public ErrorType construct()
        {
            ErrorType iRet = ErrorType.TDR_NO_ERROR;

            return iRet;
       }
        
        /// <summary>
        /// Writes stResultInfo, then bCurLanguage, then the fields gated by version. unpack reads
        /// in this exact order, so any reordering here has to be made there too.
        /// </summary>
        public ErrorType pack(ref TdrWriteBuf destBuf, uint    cutVer)
        {
       
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
           
           // Example: a cutVer of 0 or 9 becomes 4, while a cutVer of 2 stays 2 and drops the
           // version-4 fields.
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            // Returns before a single byte is written when the version is below the base.
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
         	// The nested result structure receives the same cutVer, so any version gates inside it
         	// follow the same choice.
         	iRet = stResultInfo.pack(ref destBuf, cutVer);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
         	iRet = destBuf.writeUInt8( bCurLanguage);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
      						
			// Only peers at version 4 or later expect the update flag byte.
			if( CSResSwitchLanguagePara.VERSION_bNeedUpdateCfg <= cutVer )
			{
			
         		iRet = destBuf.writeUInt8( bNeedUpdateCfg);
      			if (iRet   != ErrorType.TDR_NO_ERROR )
      					return iRet ;
 			}
 			
 			
 			
 			 // The CDN block is written only when the flag is exactly 1. Any other value, such as
 			 // 2, writes no block, and unpack makes the same test, so the two sides agree on
 			 // whether the block is there.
 			 if( CSResSwitchLanguagePara.VERSION_stCDNFileInfo <= cutVer && bNeedUpdateCfg ==1  )
			{
         		iRet = stCDNFileInfo.pack(ref destBuf, cutVer);
      			if (iRet   != ErrorType.TDR_NO_ERROR )
      					return iRet ;
			}
 			
 			return iRet;
      			
		}

        /// <summary>
        /// Reads the fields back in the order pack wrote them and applies the same version gates,
        /// so it consumes exactly the bytes pack produced for that cutVer.
        /// </summary>
        public ErrorType unpack(ref TdrReadBuf srcBuf, uint   cutVer)
        {
            
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
       
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
         	iRet = stResultInfo.unpack(ref srcBuf, cutVer);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
         	iRet = srcBuf.readUInt8(ref  bCurLanguage);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
      						
			if( CSResSwitchLanguagePara.VERSION_bNeedUpdateCfg <= cutVer )
		    {
			
         		iRet = srcBuf.readUInt8(ref  bNeedUpdateCfg);
      			if (iRet   != ErrorType.TDR_NO_ERROR )
      					return iRet ;
      		}
      		else
      		{ 
      		        // An older peer never sends the flag, so it is cleared here. Without this, a
      		        // reused object would keep an old value that the CDN check below would then
      		        // act on.
      		        bNeedUpdateCfg = 0;
			}
			
 			
 			
 			 // From version 4 onward the CDN block is present only when the flag read above is 1.
 			 if( CSResSwitchLanguagePara.VERSION_stCDNFileInfo <= cutVer )
			{
         		// Only the value 1 triggers the read. With any other value stCDNFileInfo is not
         		// touched and keeps whatever it held before.
         		if (bNeedUpdateCfg  ==1 )
         		{
         		   iRet = stCDNFileInfo.unpack(ref srcBuf, cutVer);
      			   if (iRet   != ErrorType.TDR_NO_ERROR )
      					return iRet ;
      			}
			}else 
 			{
 			      if (bNeedUpdateCfg ==1)
 			      {
 			           iRet = stCDNFileInfo.construct();
      			   if (iRet   != ErrorType.TDR_NO_ERROR )
      					return iRet ;
 			      }
 			      
 			}
 			
 			return iRet;
      			
		}
	}
        
    //悬浮窗信息请求
    public  class CSReqGetFloatingLayerADPara
    {
        //配合没什么啥用的伪列使用的，否则无法生成相应的类
        public   byte bDummy;

           
        public CSReqGetFloatingLayerADPara()
	    {
	
	    }
        	    
	    /// <summary>
	    /// Both bounds are 1, so every accepted cutVer becomes 1 after normalisation.
	    /// </summary>
	    static public readonly uint BASEVERSION = 1;
        static public readonly uint CURRVERSION= 1;
        public ErrorType construct()
        {
            ErrorType iRet = ErrorType.TDR_NO_ERROR;

            return iRet;
       }
        
        /// <summary>
        /// The body on the wire is exactly one byte, the placeholder bDummy.
        /// </summary>
        public ErrorType pack(ref TdrWriteBuf destBuf, uint    cutVer)
        {
       
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
           
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
         	iRet = destBuf.writeUInt8( bDummy);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
      			return iRet;
		}

        /// <summary>
        /// Reads the single placeholder byte. If the read fails, it returns whatever error
        /// readUInt8 reports.
        /// </summary>
        public ErrorType unpack(ref TdrReadBuf srcBuf, uint   cutVer)
        {
            
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
       
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
         	iRet = srcBuf.readUInt8(ref  bDummy);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
 			
 			return iRet;
      			
		}
	}
		
    //url地址结构  		
    public  class STURL
    {
        //url地址
        public  byte[] szStrURL;

           
        /// <summary>
        /// The 2048-byte array holds a zero-terminated string. Its length also caps the byte count
        /// that unpack will accept.
        /// </summary>
        public STURL()
	    {
		    szStrURL = new byte[2048];
	    
		
	    }
        	    
	    static public readonly uint BASEVERSION = 1;
        static public readonly uint CURRVERSION= 1;
        public ErrorType construct()
        {
            ErrorType iRet = ErrorType.TDR_NO_ERROR;

            return iRet;
       }
        
        /// <summary>
        /// Writes a 4-byte length prefix and then the string with its terminator. The prefix is
        /// written last, into a slot reserved at the start.
        /// </summary>
        public ErrorType pack(ref TdrWriteBuf destBuf, uint    cutVer)
        {
       
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
           
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
            
            // iCatchBegPos marks where the 4-byte count will later be written.
            int iCatchBegPos; 
			int iSizeInfoWritePos;
        	iCatchBegPos = destBuf.getUsedSize();
        	iRet = destBuf.reserve(sizeof(uint));
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
 			// Counting starts after the reserved slot, so the count covers only the string bytes
 			// and not the prefix itself.
 			iSizeInfoWritePos = destBuf.getUsedSize();
 			
                 // cstrlen counts the bytes before the first zero. A result of 2048 means the
                 // array has no zero byte at all, so the longest string accepted is 2047
                 // characters, which leaves room for the terminator.
                 int  length1 = TdrTypeUtil.cstrlen( szStrURL);
                 if(length1 >= 2048)
                 {
                     return ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                 }
                 
      			// Only the characters are copied here. The terminator is added explicitly on the
      			// next write, whatever follows in the array.
      			iRet = destBuf.writeCString(szStrURL, length1);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      			iRet = destBuf.writeUInt8( 0);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      	        int iByteNum;
     			// Example: for "abc", 3 characters plus 1 terminator give 4, and that 4 overwrites
     			// the reserved slot at iCatchBegPos.
     			iByteNum = destBuf.getUsedSize() - iSizeInfoWritePos;
     				
         	    iRet = destBuf.writeUInt32((uint)iByteNum,iCatchBegPos);
      	    if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      			return iRet;
		}

        /// <summary>
        /// Reads the count, checks it against both the remaining input and the array size, then
        /// copies the bytes and checks that they form exactly one terminated string.
        /// </summary>
        public ErrorType unpack(ref TdrReadBuf srcBuf, uint   cutVer)
        {
            
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
       
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
            
            uint iByteNum = 0;
  			iRet = srcBuf.readUInt32(ref iByteNum);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
       		        // Checks the count against the bytes that are actually left before any copy,
       		        // so a count larger than the input fails here instead of partway through
       		        // reading.
       		        if ((int)iByteNum > srcBuf.getLeftSize() )
         {
             return ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
         }
 	
         {
              
    
                // The count includes the terminator, so it may be at most 2048, the array length.
                if ((int)iByteNum > szStrURL.GetLength(0))
                {
                
                    return ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                
                }
                
                // A count of zero is rejected because even an empty string needs its terminator
                // byte.
                if (iByteNum < 1)
                {
                
                    return ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
                
                }
                
                iRet = srcBuf.readCString(ref szStrURL,(int)  iByteNum);
      		    if (iRet   != ErrorType.TDR_NO_ERROR )
      		    		return iRet ;
      		    		
    
                // The last byte covered by the count must be the terminator.
                if (szStrURL[iByteNum-1] != 0)
                {
                
                    return ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                
                }
    
                int  strLenNullTerm;
    
                // Adding 1 makes the computed length include the terminator, so that it can be
                // compared directly with the count. Example: a count of 4 with bytes 'a',0,'b',0
                // gives cstrlen 1, which becomes 2, and 2 does not equal 4, so the call returns
                // TDR_ERR_STR_LEN_CONFLICT.
                strLenNullTerm = TdrTypeUtil.cstrlen(szStrURL) + 1;  //null-term
                
                if (iByteNum != strLenNullTerm)
                {
                
                    return ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                
                }
                
      		    		
      		}
 			
 			return iRet;
      			
		}
	}
	
    //悬浮窗内容结构  		
    public  class STContent
    {
        //悬浮窗内容
        public  byte[] szStrContent;

           
        /// <summary>
        /// Same layout as STURL. The 2048-byte array sets both the pack limit of 2047 characters
        /// and the largest count unpack accepts.
        /// </summary>
        public STContent()
	    {
		    szStrContent = new byte[2048];
	    
		
	    }
        	    
	    static public readonly uint BASEVERSION = 1;
        static public readonly uint CURRVERSION= 1;
        public ErrorType construct()
        {
            ErrorType iRet = ErrorType.TDR_NO_ERROR;

            return iRet;
       }
        
        public ErrorType pack(ref TdrWriteBuf destBuf, uint    cutVer)
        {
       
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
           
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
            
            // Reserves the 4-byte count slot first and fills it once the content has been written.
            int iCatchBegPos; 
			int iSizeInfoWritePos;
        	iCatchBegPos = destBuf.getUsedSize();
        	iRet = destBuf.reserve(sizeof(uint));
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
 			iSizeInfoWritePos = destBuf.getUsedSize();
 			
                 // A result of 2048 means no zero byte was found anywhere in the array, so the
                 // content cannot be terminated and is rejected.
                 int  length1 = TdrTypeUtil.cstrlen( szStrContent);
                 if(length1 >= 2048)
                 {
                     return ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                 }
                 
      			iRet = destBuf.writeCString(szStrContent, length1);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      			iRet = destBuf.writeUInt8( 0);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      	        int iByteNum;
     			// The count covers the characters plus the single terminator byte, measured from
     			// just after the reserved slot.
     			iByteNum = destBuf.getUsedSize() - iSizeInfoWritePos;
     				
         	    iRet = destBuf.writeUInt32((uint)iByteNum,iCatchBegPos);
      	    if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      			return iRet;
		}

        public ErrorType unpack(ref TdrReadBuf srcBuf, uint   cutVer)
        {
            
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
       
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
            
            uint iByteNum = 0;
  			iRet = srcBuf.readUInt32(ref iByteNum);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
       		        // Rejects a count larger than the unread input before anything is copied into
       		        // szStrContent.
       		        if ((int)iByteNum > srcBuf.getLeftSize() )
         {
             return ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
         }
 	
         {
              
    
                // The count must fit in szStrContent, terminator included.
                if ((int)iByteNum > szStrContent.GetLength(0))
                {
                
                    return ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                
                }
                
                if (iByteNum < 1)
                {
                
                    return ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
                
                }
                
                iRet = srcBuf.readCString(ref szStrContent,(int)  iByteNum);
      		    if (iRet   != ErrorType.TDR_NO_ERROR )
      		    		return iRet ;
      		    		
    
                // Rejects input whose final counted byte is not zero.
                if (szStrContent[iByteNum-1] != 0)
                {
                
                    return ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                
                }
    
                int  strLenNullTerm;
    
                // Any zero byte before the end makes this shorter than the count, so the call
                // returns TDR_ERR_STR_LEN_CONFLICT.
                strLenNullTerm = TdrTypeUtil.cstrlen(szStrContent) + 1;  //null-term
                
                if (iByteNum != strLenNullTerm)
                {
                
                    return ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                
                }
                
      		    		
      		}
 			
 			return iRet;
      			
		}
	}
	
    //悬浮窗信息结果回应
    public  class CSResGetFloatingLayerADPara
    {
        //结果
        public  PromptInfo stResultInfo;
        //有效url地址数量
        public   byte bURLNum;
        //有效url地址信息
        public   STURL[]  astStURL;
        //有效悬浮窗内容数量
        public   byte bContentNum;
        //有效悬浮窗内容
        public   STContent[]  astStContent;

           
        /// <summary>
        /// Ten entries of each array are allocated up front so that unpack can fill them in place.
        /// bURLNum and bContentNum say how many of them are in use.
        /// </summary>
        public CSResGetFloatingLayerADPara()
	    {
	
		      stResultInfo = new PromptInfo();
        		astStURL = new STURL[10];
        		for(int i=0;i<10;i++)
		      {
			      astStURL[i] = new STURL();
		      
		      }
		      
      		astStContent = new STContent[10];
        		for(int i=0;i<10;i++)
		      {
			      astStContent[i] = new STContent();
		      
		      }
      				
	    }
        	    
	    static public readonly uint BASEVERSION = 1;
        static public readonly uint CURRVERSION= 1;
        public ErrorType construct()
        {
            ErrorType iRet = ErrorType.TDR_NO_ERROR;

            return iRet;
       }
        
        public ErrorType pack(ref TdrWriteBuf destBuf, uint    cutVer)
        {
       
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
           
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
         	iRet = stResultInfo.pack(ref destBuf, cutVer);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
         	// On the wire each array is a one-byte count followed by that many packed elements.
         	iRet = destBuf.writeUInt8( bURLNum);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
                // The limit of 10 matches the allocated array size. A count of 11 or more returns
                // here before the loop, so astStURL is never indexed past its end.
                if (10 < bURLNum)
                {
                
                    return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
                
                }
            // Only the first bURLNum entries are written. The entries after them are ignored
            // whatever they hold.
            for (int i1=0;i1 <bURLNum ;i1++ )
             {
         		iRet = astStURL[i1].pack(ref destBuf, cutVer);
      			if (iRet   != ErrorType.TDR_NO_ERROR )
      					return iRet ;
             }
      						
         	iRet = destBuf.writeUInt8( bContentNum);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
                // Gives the content array the same limit of 10 for the same reason: the loop below
                // must stay inside astStContent.
                if (10 < bContentNum)
                {
                
                    return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
                
                }
            for (int i2=0;i2 <bContentNum ;i2++ )
             {
         		iRet = astStContent[i2].pack(ref destBuf, cutVer);
      			if (iRet   != ErrorType.TDR_NO_ERROR )
      					return iRet ;
             }
      					
 			
 			return iRet;
      			
		}

        /// <summary>
        /// Reads each count, checks it against 10, then unpacks that many elements into the objects
        /// the constructor already created.
        /// </summary>
        public ErrorType unpack(ref TdrReadBuf srcBuf, uint   cutVer)
        {
            
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
       
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
         	iRet = stResultInfo.unpack(ref srcBuf, cutVer);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
         	iRet = srcBuf.readUInt8(ref  bURLNum);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
                // A count of 11 or more from the input is rejected here, before the loop indexes
                // the array.
                if (10 < bURLNum)
                {
                
                    return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
                
                }
            for (int i1=0;i1 <bURLNum ;i1++ )
             {
         		// Each element is unpacked into its existing object. Entries after the count are
         		// left with the contents they held before.
         		iRet = astStURL[i1].unpack (ref srcBuf, cutVer);
      			if (iRet   != ErrorType.TDR_NO_ERROR )
      					return iRet ;		
      		}
         	iRet = srcBuf.readUInt8(ref  bContentNum);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
                if (10 < bContentNum)
                {
                
                    return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
                
                }
            for (int i2=0;i2 <bContentNum ;i2++ )
             {
         		// As with the URLs, elements are filled in place, and those after bContentNum keep
         		// their old data.
         		iRet = astStContent[i2].unpack (ref srcBuf, cutVer);
      			if (iRet   != ErrorType.TDR_NO_ERROR )
      					return iRet ;		
      		}
      					
 			
 			return iRet;
      			
		}
	}
	
    //系统广播通知
    public  class CSNtySystemBroadcastPara
    {
        //系统广播信息
        public   SystemBroadcast stSystemBroadcast;

           
        /// <summary>
        /// The nested broadcast structure is created here because pack and unpack call into it
        /// directly.
        /// </summary>
        public CSNtySystemBroadcastPara()
	    {
	
		      stSystemBroadcast = new SystemBroadcast();
      				
	    }
        	    
	    static public readonly uint BASEVERSION = 1;
        static public readonly uint CURRVERSION= 1;
        public ErrorType construct()
        {
            ErrorType iRet = ErrorType.TDR_NO_ERROR;

            return iRet;
       }
        
        public ErrorType pack(ref TdrWriteBuf destBuf, uint    cutVer)
        {
       
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
           
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
         	// The whole body is the nested structure, written with the same cutVer.
         	iRet = stSystemBroadcast.pack(ref destBuf, cutVer);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
 			
 			return iRet;
      			
		}

        public ErrorType unpack(ref TdrReadBuf srcBuf, uint   cutVer)
        {
            
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
       
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
         	iRet = stSystemBroadcast.unpack(ref srcBuf, cutVer);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
 			
 			return iRet;
      			
		}
	}
    //触发更新成就通知	
    public  class CSNtyTriggerUpdateTrophyPara
    {
        //触发拉取成就数据
        public   byte bDummyData;

           
        /// <summary>
        /// Only the placeholder byte is carried, so the body on the wire is one byte long.
        /// </summary>
        public CSNtyTriggerUpdateTrophyPara()
	    {
	
	    }
        	    
	    static public readonly uint BASEVERSION = 1;
        static public readonly uint CURRVERSION= 1;
        public ErrorType construct()
        {
            ErrorType iRet = ErrorType.TDR_NO_ERROR;

            return iRet;
       }
        
        public ErrorType pack(ref TdrWriteBuf destBuf, uint    cutVer)
        {
       
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
           
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
         	// Writes the single byte bDummyData as it is.
         	iRet = destBuf.writeUInt8( bDummyData);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
 			
 			return iRet;
      			
		}

        public ErrorType unpack(ref TdrReadBuf srcBuf, uint   cutVer)
        {
            
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
       
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
         	iRet = srcBuf.readUInt8(ref  bDummyData);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
 			
 			return iRet;
      			
		}
	}
	
	
    //请求发送消息给某人，此人为我方不可见的陌生人
    public  class CSReqSendMsgToStrangerPara
    {
        //目标uid
        public   uint dwDstUID;    
        //消息
        public  byte[] szMsg;

           
        /// <summary>
        /// The message array is 1024 bytes, so pack accepts at most 1023 characters and unpack
        /// accepts a count of at most 1024.
        /// </summary>
        public CSReqSendMsgToStrangerPara()
	    {
	
		    szMsg = new byte[1024];
	    
		
	    }
        	    
	    static public readonly uint BASEVERSION = 1;
        static public readonly uint CURRVERSION= 1;
        public ErrorType construct()
        {
            ErrorType iRet = ErrorType.TDR_NO_ERROR;

            return iRet;
       }
        
        public ErrorType pack(ref TdrWriteBuf destBuf, uint    cutVer)
        {
       
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
           
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
         	// The fixed 4-byte UID comes first, followed by the length-prefixed message. unpack
         	// reads them in that order.
         	iRet = destBuf.writeUInt32( dwDstUID);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      			
            int iCatchBegPos; 
			int iSizeInfoWritePos;
        	iCatchBegPos = destBuf.getUsedSize();
        	iRet = destBuf.reserve(sizeof(uint));
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
 			iSizeInfoWritePos = destBuf.getUsedSize();
 			
                 // A result of 1024 means the message has no terminator inside the array, so it is
                 // rejected.
                 int  length1 = TdrTypeUtil.cstrlen( szMsg);
                 if(length1 >= 1024)
                 {
                     return ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                 }
                 
      			iRet = destBuf.writeCString(szMsg, length1);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      			iRet = destBuf.writeUInt8( 0);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      	        int iByteNum;
     			// Example: a 5-character message gives 6, which is stored in the slot reserved at
     			// iCatchBegPos.
     			iByteNum = destBuf.getUsedSize() - iSizeInfoWritePos;
     				
         	    iRet = destBuf.writeUInt32((uint)iByteNum,iCatchBegPos);
      	    if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      			return iRet;
		}

        public ErrorType unpack(ref TdrReadBuf srcBuf, uint   cutVer)
        {
            
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
       
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
         	// The UID is read before the message count, in the order pack wrote them.
         	iRet = srcBuf.readUInt32(ref  dwDstUID);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
            uint iByteNum = 0;
  			iRet = srcBuf.readUInt32(ref iByteNum);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
       		        // Checks that the input really holds the counted bytes before they are copied
       		        // into szMsg.
       		        if ((int)iByteNum > srcBuf.getLeftSize() )
         {
             return ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
         }
 	
         {
              
    
                // The count, terminator included, must fit in the 1024-byte array.
                if ((int)iByteNum > szMsg.GetLength(0))
                {
                
                    return ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
                
                }
                
                if (iByteNum < 1)
                {
                
                    return ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
                
                }
                
                iRet = srcBuf.readCString(ref szMsg,(int)  iByteNum);
      		    if (iRet   != ErrorType.TDR_NO_ERROR )
      		    		return iRet ;
      		    		
    
                // The last counted byte must be zero, and together with the check below this
                // ensures that szMsg holds one terminated string of exactly the counted length.
                if (szMsg[iByteNum-1] != 0)
                {
                
                    return ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                
                }
    
                int  strLenNullTerm;
    
                strLenNullTerm = TdrTypeUtil.cstrlen(szMsg) + 1;  //null-term
                
                if (iByteNum != strLenNullTerm)
                {
                
                    return ErrorType.TDR_ERR_STR_LEN_CONFLICT;
                
                }
                
      		    		
      		}
 			
 			return iRet;
      			
		}
	}
    //请求发送消息给某人，此人为我方不可见的陌生人回应	
    public  class CSResSendMsgToStrangerPara
    {
        //结果
        public  PromptInfo stResultInfo;

           
        /// <summary>
        /// The result structure is created here because pack and unpack call into it directly.
        /// </summary>
        public CSResSendMsgToStrangerPara()
	    {
	
		      stResultInfo = new PromptInfo();
      				
	    }
        	    
	    static public readonly uint BASEVERSION = 1;
        static public readonly uint CURRVERSION= 1;
        public ErrorType construct()
        {
            ErrorType iRet = ErrorType.TDR_NO_ERROR;

            return iRet;
       }
        
        public ErrorType pack(ref TdrWriteBuf destBuf, uint    cutVer)
        {
       
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
           
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
         	// The reply body consists only of the result structure, packed with the same cutVer.
         	iRet = stResultInfo.pack(ref destBuf, cutVer);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
 			
 			return iRet;
      			
		}

        public ErrorType unpack(ref TdrReadBuf srcBuf, uint   cutVer)
        {
            
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
       
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
         	iRet = stResultInfo.unpack(ref srcBuf, cutVer);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
 			
 			return iRet;
      			
		}
	}
	
    //成就变更通知
    public  class CSNtyAchievementUpdatedPara
    {
        //变更的成就信息
        public   AchievementArray stAchievementArray;

           
        /// <summary>
        /// The achievement array is created here because pack and unpack call into it directly.
        /// </summary>
        public CSNtyAchievementUpdatedPara()
	    {
	
		      stAchievementArray = new AchievementArray();
      				
	    }
        	    
	    static public readonly uint BASEVERSION = 1;
        static public readonly uint CURRVERSION= 1;
        public ErrorType construct()
        {
            ErrorType iRet = ErrorType.TDR_NO_ERROR;

            return iRet;
       }
        
        public ErrorType pack(ref TdrWriteBuf destBuf, uint    cutVer)
        {
       
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
           
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
         	// The body is the nested array structure, which handles its own layout for the given
         	// cutVer.
         	iRet = stAchievementArray.pack(ref destBuf, cutVer);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
 			
 			return iRet;
      			
		}

        public ErrorType unpack(ref TdrReadBuf srcBuf, uint   cutVer)
        {
            
           ErrorType iRet = ErrorType.TDR_NO_ERROR;
       
           if ( cutVer == 0 || cutVer > CURRVERSION )
           {
               cutVer = CURRVERSION;
           }
           
    
            if (cutVer < BASEVERSION)
    
            {
    
                return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
    
            }
         	// Reads the nested structure in place and passes on any error it reports.
         	iRet = stAchievementArray.unpack(ref srcBuf, cutVer);
      		if (iRet   != ErrorType.TDR_NO_ERROR )
      				return iRet ;
      				
 			
 			return iRet;
      			
		}
	}
	
}
