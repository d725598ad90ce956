/*
 * Converts a set of records to and from bytes through the tsf4g TDR read and write buffers, always
 * moving fields in their declared order. Each record's pack writes its fields, and its unpack
 * reads them back in the same sequence into the same object. Nested records are handled by calling
 * their own pack or unpack with the caller's normalised cutVer. Two classes hold several possible
 * members and move only the one picked by a long selector that the caller passes in. Their owning
 * record writes the selector byte ahead of them, and the same selector must be given to unpack.
 * Two records carry a string as a 4-byte length prefix followed by its bytes and a zero
 * terminator, and the length is filled in only after the string has been written.
 */
namespace Protocol {

	/// <summary>
	/// Layout is one unsigned byte, then the first nested record, then the second. Nothing here
	/// depends on cutVer, so it is only normalised and forwarded to both nested records.
	/// </summary>
	public class FriendChallengeResultInfo {

		/// <summary>
		/// Moved as a single byte. Neither pack nor unpack compares it with the range in the field
		/// comment, so any byte value is written and read back unchanged.
		/// </summary>
		public byte  bWin;		/* [0,1] default:0 BD[] */
		public FriendChallengeData  stMyInfo;		/*BD[]*/
		public FriendChallengeData  stFriendInfo;		/*BD[]*/

		/// <summary>
		/// Both nested records are allocated here, so pack and unpack never meet a null member in
		/// this class.
		/// </summary>
		public FriendChallengeResultInfo() {
			stMyInfo = new FriendChallengeData();
			stFriendInfo = new FriendChallengeData();

		}
		/// <summary>
		/// These bound cutVer in pack and unpack. A value of 0 or anything above CURRVERSION
		/// becomes CURRVERSION, and a value below BASEVERSION returns TDR_ERR_CUTVER_TOO_SMALL. For
		/// example, 0 or 9 becomes 5, while 3 stays 3.
		/// </summary>
		public static readonly uint BASEVERSION = 1 ;
		public static readonly uint CURRVERSION = 5 ;
		/// <summary>
		/// Does no work and returns TDR_NO_ERROR. The union classes call it after allocating this
		/// record for a selector.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType construct(){
			tsf4g_tdr_csharp.TdrError.ErrorType ret =  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR ;

			return ret;
		}
		/// <summary>
		/// Stops at the first failing write and returns that error. Bytes already written by
		/// earlier steps are not taken back by this method.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer) {
			tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if( cutVer == 0 || CURRVERSION < cutVer ) 
				cutVer = CURRVERSION;
			if( BASEVERSION > cutVer) {
				return  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}

			// This byte must come first because unpack reads in exactly this order. Reordering
			// either method alone would shift every later field.
			ret = destBuf.writeUInt8(this.bWin);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			ret = this.stMyInfo.pack(ref destBuf, cutVer);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			ret = this.stFriendInfo.pack(ref destBuf, cutVer);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			return ret;
		}
		/// <summary>
		/// Fills this object in place. If a step fails, fields read before it already hold the new
		/// values and later fields keep their old ones.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer) {
			tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if( cutVer == 0 || CURRVERSION < cutVer ) 
				cutVer = CURRVERSION;
			if( BASEVERSION > cutVer) {
				return  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}

			ret = srcBuf.readUInt8(ref this.bWin);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			ret = this.stMyInfo.unpack(ref srcBuf, cutVer);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			ret = this.stFriendInfo.unpack(ref srcBuf, cutVer);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			return ret;
		}
	}	// public class FriendChallengeResultInfo

	/// <summary>
	/// Layout is the nested result record, a 4-byte unsigned value, then the version record. cutVer
	/// is normalised against this class's own bounds before being forwarded.
	/// </summary>
	public class FriendChallengeResultDisplayInfo {

		public FriendChallengeResultInfo  stResultInfo;		/*BD[  ]*/
		public uint  dwAwardGold;		/* 金币 default:0 BD[ ] */
		public DataVersion  stMailVersion;		/*BD[ ]*/

		/// <summary>
		/// Allocates both nested records up front. The 4-byte value starts at 0 by default.
		/// </summary>
		public FriendChallengeResultDisplayInfo() {
			stResultInfo = new FriendChallengeResultInfo();
			stMailVersion = new DataVersion();

		}
		public static readonly uint BASEVERSION = 1 ;
		public static readonly uint CURRVERSION = 5 ;
		public tsf4g_tdr_csharp.TdrError.ErrorType construct(){
			tsf4g_tdr_csharp.TdrError.ErrorType ret =  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR ;

			return ret;
		}
		public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer) {
			tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if( cutVer == 0 || CURRVERSION < cutVer ) 
				cutVer = CURRVERSION;
			if( BASEVERSION > cutVer) {
				return  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}

			ret = this.stResultInfo.pack(ref destBuf, cutVer);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			// Written as a 32-bit unsigned value between the two nested records. unpack reads it
			// at the same position.
			ret = destBuf.writeUInt32(this.dwAwardGold);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			ret = this.stMailVersion.pack(ref destBuf, cutVer);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			return ret;
		}
		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer) {
			tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if( cutVer == 0 || CURRVERSION < cutVer ) 
				cutVer = CURRVERSION;
			if( BASEVERSION > cutVer) {
				return  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}

			ret = this.stResultInfo.unpack(ref srcBuf, cutVer);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			ret = srcBuf.readUInt32(ref this.dwAwardGold);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			ret = this.stMailVersion.unpack(ref srcBuf, cutVer);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			return ret;
		}
	}	// public class FriendChallengeResultDisplayInfo

	/// <summary>
	/// Holds three possible members, of which only the one chosen by the caller's eInfoType
	/// selector is moved. All members start null and are created on demand by construct or unpack.
	/// </summary>
	public class FriendChallengeInfoData {

		public FriendChallengeData  stMyData = null;		/*DB[ ]*/
		public FriendChallengeData  stFriendData = null;		/*DB[ ]*/
		public FriendChallengeResultDisplayInfo  stResult = null;		/*DB[ ]*/

		public FriendChallengeInfoData() {
		}
		public static readonly uint BASEVERSION = 1 ;
		public static readonly uint CURRVERSION = 5 ;
		/// <summary>
		/// Allocates the member for the selector if it is null, then calls its construct. Other
		/// members are left untouched. A selector that matches no branch changes nothing and
		/// returns TDR_NO_ERROR.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType construct( long selector){
			tsf4g_tdr_csharp.TdrError.ErrorType ret =  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR ;

			if(selector==((long)(eInfoType.Friend_Challenge_MyInfo))){
				if(stMyData==null)
					stMyData=new FriendChallengeData();

				ret = this.stMyData.construct();
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;
			}
			else if(selector==((long)(eInfoType.Friend_Challenge_FriendInfo))){
				if(stFriendData==null)
					stFriendData=new FriendChallengeData();

				ret = this.stFriendData.construct();
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;
			}
			else if(selector==((long)(eInfoType.Friend_Challenge_Result_Info))){
				if(stResult==null)
					stResult=new FriendChallengeResultDisplayInfo();

				ret = this.stResult.construct();
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;
			}
			return ret;
		}
		/// <summary>
		/// Rejects an empty array, or a size larger than the array, before any writing. On success,
		/// buffer is replaced by the write buffer's begin pointer and usedSize gets the byte count.
		/// On failure, neither is assigned.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType pack(long selector, ref byte[] buffer, int size, ref int usedSize, uint cutVer) {
			if( buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;

			tsf4g_tdr_csharp.TdrWriteBuf destBuf = new tsf4g_tdr_csharp.TdrWriteBuf(ref buffer, size) ;
			tsf4g_tdr_csharp.TdrError.ErrorType ret = this.pack( selector, ref destBuf, cutVer);
			if( ret == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
				buffer = destBuf.getBeginPtr() ;
				usedSize = destBuf.getUsedSize();
			}
			return ret ;
		}
		/// <summary>
		/// The member for the selector must already be non-null, through construct or direct
		/// assignment, or TDR_ERR_ARG_IS_NULL is returned. A selector matching no branch writes
		/// zero bytes and still succeeds.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType pack(long selector, ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer) {

			if( cutVer == 0 || CURRVERSION < cutVer ) 
				cutVer = CURRVERSION;
			if( BASEVERSION > cutVer) {
				return  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}

			tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
			if(selector==((long)(eInfoType.Friend_Challenge_MyInfo))){
				if(this.stMyData==null)
					return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;

				ret = this.stMyData.pack( ref destBuf, cutVer);
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;

			}
			else if(selector==((long)(eInfoType.Friend_Challenge_FriendInfo))){
				if(this.stFriendData==null)
					return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;

				ret = this.stFriendData.pack( ref destBuf, cutVer);
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;

			}
			else if(selector==((long)(eInfoType.Friend_Challenge_Result_Info))){
				if(this.stResult==null)
					return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;

				ret = this.stResult.pack( ref destBuf, cutVer);
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;
			}
			return ret;
		}
		/// <summary>
		/// usedSize is assigned even when unpacking fails, so on error it shows how many bytes were
		/// consumed. This differs from the pack wrapper.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(long selector, ref byte[] buffer, int size, ref int usedSize, uint cutVer) {
			if( buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;

			tsf4g_tdr_csharp.TdrReadBuf srcBuf = new tsf4g_tdr_csharp.TdrReadBuf(ref buffer, size);
			tsf4g_tdr_csharp.TdrError.ErrorType ret = this.unpack(selector, ref srcBuf, cutVer);
			usedSize = srcBuf.getUsedSize();
			return ret;
		}
		/// <summary>
		/// Allocates the selected member if it is null and then reads into it. Members for other
		/// selectors keep whatever they held before. An unmatched selector reads nothing and
		/// returns TDR_NO_ERROR.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(long selector, ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer) {

			if( cutVer == 0 || CURRVERSION < cutVer ) 
				cutVer = CURRVERSION;
			if( BASEVERSION > cutVer) {
				return  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}

			tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
			if(selector==((long)(eInfoType.Friend_Challenge_MyInfo))){
				if(this.stMyData==null)
					stMyData=new FriendChallengeData();

				ret = this.stMyData.unpack( ref srcBuf, cutVer);
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;

			}
			else if(selector==((long)(eInfoType.Friend_Challenge_FriendInfo))){
				if(this.stFriendData==null)
					stFriendData=new FriendChallengeData();

				ret = this.stFriendData.unpack( ref srcBuf, cutVer);
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;

			}
			else if(selector==((long)(eInfoType.Friend_Challenge_Result_Info))){
				if(this.stResult==null)
					stResult=new FriendChallengeResultDisplayInfo();

				ret = this.stResult.unpack( ref srcBuf, cutVer);
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;
			}
			return ret;
		}
	}	// public class FriendChallengeInfoData

	/// <summary>
	/// Layout is two 32-bit unsigned values, one byte, then the member of stData picked by that
	/// byte. The byte is the union's key, so it must be set to match the member that was filled in
	/// before calling pack.
	/// </summary>
	public class STFriendChallengeInfo {

		public uint  dwFriendUID;		/* 要求操作的玩家 default:0 BD[ ] */
		public uint  dwTime;		/* 操作时间 default:0 BD[ ] */
		public byte  bInfoType;		/* 信息类型 default:0 BD[ ] */
		/// <summary>
		/// The constructor creates this object, but its members stay null until construct(selector)
		/// or unpack supplies one.
		/// </summary>
		public FriendChallengeInfoData  stData;		/*DB[ <Key:bInfoType> ]*/

		public STFriendChallengeInfo() {
			stData = new FriendChallengeInfoData();

		}
		public static readonly uint BASEVERSION = 1 ;
		public static readonly uint CURRVERSION = 5 ;
		public tsf4g_tdr_csharp.TdrError.ErrorType construct(){
			tsf4g_tdr_csharp.TdrError.ErrorType ret =  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR ;

			return ret;
		}
		public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer) {
			tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if( cutVer == 0 || CURRVERSION < cutVer ) 
				cutVer = CURRVERSION;
			if( BASEVERSION > cutVer) {
				return  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}

			ret = destBuf.writeUInt32(this.dwFriendUID);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			ret = destBuf.writeUInt32(this.dwTime);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			ret = destBuf.writeUInt8(this.bInfoType);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			// The key byte is widened to long and used as the selector. It is written before the
			// union, so unpack has the key before it reaches the union bytes.
			long selector = this.bInfoType;
			ret = this.stData.pack(selector, ref destBuf, cutVer);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			return ret;
		}
		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer) {
			tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if( cutVer == 0 || CURRVERSION < cutVer ) 
				cutVer = CURRVERSION;
			if( BASEVERSION > cutVer) {
				return  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}

			ret = srcBuf.readUInt32(ref this.dwFriendUID);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			ret = srcBuf.readUInt32(ref this.dwTime);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			ret = srcBuf.readUInt8(ref this.bInfoType);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			// Uses the key byte just read. A value matching no eInfoType branch leaves stData
			// unread and returns success, so any bytes meant for it stay in srcBuf.
			long selector = this.bInfoType;
			ret = this.stData.unpack(selector, ref srcBuf, cutVer);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			return ret;
		}
	}	// public class STFriendChallengeInfo

	/// <summary>
	/// Holds one string, moved as a 4-byte length, the string bytes and a zero terminator.
	/// CURRVERSION is 1, so a cutVer of 5 from a parent is clamped to 1 here.
	/// </summary>
	public class STSystemMsgInfo {

		/// <summary>
		/// A fixed 1024-byte array. Only the bytes before the first zero are packed, so anything
		/// after that byte is not sent.
		/// </summary>
		public byte[]  szContent;		/* [1024] BD[<=1024] */

		public STSystemMsgInfo() {
			szContent = new byte[1024];

		}
		public static readonly uint BASEVERSION = 1 ;
		public static readonly uint CURRVERSION = 1 ;
		public tsf4g_tdr_csharp.TdrError.ErrorType construct(){
			tsf4g_tdr_csharp.TdrError.ErrorType ret =  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR ;

			return ret;
		}
		public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer) {
			tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if( cutVer == 0 || CURRVERSION < cutVer ) 
				cutVer = CURRVERSION;
			if( BASEVERSION > cutVer) {
				return  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}

			// Remembers where the 4-byte length prefix starts. The real value is written there
			// only after the string's size is known.
			int _pos = destBuf.getUsedSize();
			ret = destBuf.reserve(4); //reserve Length, will be filled after pack finished.
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			// Counting starts after the reserved prefix, so the stored length covers the string
			// and its terminator but not the prefix itself.
			int _beg = destBuf.getUsedSize(); //calc the pack length


			// The limit is 1023 because the terminator adds one byte, and unpack refuses lengths
			// above the array's 1024 bytes. For example, 1023 characters give a stored length of
			// exactly 1024.
			int _len = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(this.szContent);
			if(_len >= 1024)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			ret = destBuf.writeCString(this.szContent, _len);
			if(  ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			// writeCString is given only _len bytes, so the terminating zero is written separately
			// here. unpack requires it.
			ret = destBuf.writeUInt8((byte)(0));
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			//skip to fill Length
			int _length = destBuf.getUsedSize() - _beg;
			// Writes the byte count into the reserved prefix. For the content "abc", _len is 3,
			// four bytes follow the prefix, and 4 is stored at _pos.
			ret = destBuf.writeUInt32((uint)_length, _pos);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			return ret;
		}
		/// <summary>
		/// Reads the length, checks it, copies that many bytes into szContent, then checks that the
		/// length agrees with the terminator. Because szContent is reused, it may already be
		/// overwritten when a later check fails.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer) {
			tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if( cutVer == 0 || CURRVERSION < cutVer ) 
				cutVer = CURRVERSION;
			if( BASEVERSION > cutVer) {
				return  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}

			uint _length = 0;
			int _len = 0;

			ret = srcBuf.readUInt32(ref _length);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			// Checks the length against the bytes left in srcBuf before reading, so a truncated
			// input fails here rather than partway through the copy.
			if((int)_length > srcBuf.getLeftSize())
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;


			// The length must fit the 1024-byte array and be at least 1, because even an empty
			// string sends its terminator.
			if((int)_length > this.szContent.GetLength(0))
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			if(1 > _length)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			ret=srcBuf.readCString(ref this.szContent, (int)_length); 
			if(ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret; 

			// The last byte read must be the zero terminator that pack appends.
			if( this.szContent[(int)_length-1] != 0)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;

			// The first zero must be that last byte. For example, the bytes "ab", 0, 0 with length
			// 4 give cstrlen 2, so 3 does not equal 4 and TDR_ERR_STR_LEN_CONFLICT is returned.
			_len = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(this.szContent) + 1;
			if( (long)_length !=  _len)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;

			return ret;
		}
	}	// public class STSystemMsgInfo

	/// <summary>
	/// Layout is a nested player record followed by the same length-prefixed, zero-terminated
	/// string used by STSystemMsgInfo, with the same 1023-character limit. CURRVERSION is 5 here.
	/// </summary>
	public class STStrangerMsgInfo {

		public PlayerVisibleBaseInfoForLbsList  stPlayerVisibleBaseInfoForLbsList;		/*BD[  ]*/
		public byte[]  szContent;		/* [1024] BD[<=1024] */

		public STStrangerMsgInfo() {
			stPlayerVisibleBaseInfoForLbsList = new PlayerVisibleBaseInfoForLbsList();
			szContent = new byte[1024];

		}
		public static readonly uint BASEVERSION = 1 ;
		public static readonly uint CURRVERSION = 5 ;
		public tsf4g_tdr_csharp.TdrError.ErrorType construct(){
			tsf4g_tdr_csharp.TdrError.ErrorType ret =  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR ;

			return ret;
		}
		public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer) {
			tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if( cutVer == 0 || CURRVERSION < cutVer ) 
				cutVer = CURRVERSION;
			if( BASEVERSION > cutVer) {
				return  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}

			// The nested record is packed first, so the reserved length prefix begins after its
			// bytes. unpack must read that record before the string length.
			ret = this.stPlayerVisibleBaseInfoForLbsList.pack(ref destBuf, cutVer);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			int _pos = destBuf.getUsedSize();
			ret = destBuf.reserve(4); //reserve Length, will be filled after pack finished.
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			int _beg = destBuf.getUsedSize(); //calc the pack length


			int _len = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(this.szContent);
			if(_len >= 1024)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			ret = destBuf.writeCString(this.szContent, _len);
			if(  ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			ret = destBuf.writeUInt8((byte)(0));
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			//skip to fill Length
			int _length = destBuf.getUsedSize() - _beg;
			ret = destBuf.writeUInt32((uint)_length, _pos);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			return ret;
		}
		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer) {
			tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if( cutVer == 0 || CURRVERSION < cutVer ) 
				cutVer = CURRVERSION;
			if( BASEVERSION > cutVer) {
				return  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}

			ret = this.stPlayerVisibleBaseInfoForLbsList.unpack(ref srcBuf, cutVer);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			uint _length = 0;
			int _len = 0;

			ret = srcBuf.readUInt32(ref _length);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			if((int)_length > srcBuf.getLeftSize())
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;


			if((int)_length > this.szContent.GetLength(0))
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			if(1 > _length)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
			ret=srcBuf.readCString(ref this.szContent, (int)_length); 
			if(ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret; 

			if( this.szContent[(int)_length-1] != 0)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;

			_len = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(this.szContent) + 1;
			if( (long)_length !=  _len)
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;

			return ret;
		}
	}	// public class STStrangerMsgInfo

	/// <summary>
	/// Holds four possible payloads, selected by a MailType value. The byte case is a value field
	/// and always exists. The three record members start null and are created on demand.
	/// </summary>
	public class MailContentData {

		public byte  bTireData;		/* 寄语数据 default:0 DB[ <Key:0> ]*/
		public FriendChallengeResultInfo  stFriendChallengeResult = null;		/*DB[ <Key:1> ]*/
		public STSystemMsgInfo  stSTSystemMsgInfo = null;		/*DB[ <Key:2> ]*/
		public STStrangerMsgInfo  stSTStrangerMsgInfo = null;		/*DB[ <Key:3> ]*/

		public MailContentData() {
		}
		public static readonly uint BASEVERSION = 1 ;
		public static readonly uint CURRVERSION = 5 ;
		/// <summary>
		/// For the byte case, the byte is reset to 0. For each record case, the member is allocated
		/// if null and its construct is called. An unmatched selector does nothing and returns
		/// TDR_NO_ERROR.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType construct( long selector){
			tsf4g_tdr_csharp.TdrError.ErrorType ret =  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR ;

			if(selector==((long)(MailType.MailType_Tire))){
				this.bTireData = 0;
			}
			else if(selector==((long)(MailType.MailType_FriendChallenge_Result))){
				if(stFriendChallengeResult==null)
					stFriendChallengeResult=new FriendChallengeResultInfo();

				ret = this.stFriendChallengeResult.construct();
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;
			}
			else if(selector==((long)(MailType.MailType_SystemMsg))){
				if(stSTSystemMsgInfo==null)
					stSTSystemMsgInfo=new STSystemMsgInfo();

				ret = this.stSTSystemMsgInfo.construct();
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;
			}
			else if(selector==((long)(MailType.MailType_StrangerMsg))){
				if(stSTStrangerMsgInfo==null)
					stSTStrangerMsgInfo=new STStrangerMsgInfo();

				ret = this.stSTStrangerMsgInfo.construct();
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;
			}
			return ret;
		}
		/// <summary>
		/// Same buffer checks as the other wrappers. buffer and usedSize are assigned only when
		/// packing succeeds.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType pack(long selector, ref byte[] buffer, int size, ref int usedSize, uint cutVer) {
			if( buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;

			tsf4g_tdr_csharp.TdrWriteBuf destBuf = new tsf4g_tdr_csharp.TdrWriteBuf(ref buffer, size) ;
			tsf4g_tdr_csharp.TdrError.ErrorType ret = this.pack( selector, ref destBuf, cutVer);
			if( ret == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR) {
				buffer = destBuf.getBeginPtr() ;
				usedSize = destBuf.getUsedSize();
			}
			return ret ;
		}
		/// <summary>
		/// Record cases return TDR_ERR_ARG_IS_NULL when their member was never created. An
		/// unmatched selector writes nothing and succeeds.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType pack(long selector, ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer) {

			if( cutVer == 0 || CURRVERSION < cutVer ) 
				cutVer = CURRVERSION;
			if( BASEVERSION > cutVer) {
				return  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}

			tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
			// No null check is needed in this branch because the payload is a plain byte.
			if(selector==((long)(MailType.MailType_Tire))){
				ret = destBuf.writeUInt8(this.bTireData);
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;

			}
			else if(selector==((long)(MailType.MailType_FriendChallenge_Result))){
				if(this.stFriendChallengeResult==null)
					return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;

				ret = this.stFriendChallengeResult.pack( ref destBuf, cutVer);
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;

			}
			else if(selector==((long)(MailType.MailType_SystemMsg))){
				if(this.stSTSystemMsgInfo==null)
					return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;

				ret = this.stSTSystemMsgInfo.pack( ref destBuf, cutVer);
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;

			}
			else if(selector==((long)(MailType.MailType_StrangerMsg))){
				if(this.stSTStrangerMsgInfo==null)
					return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;

				ret = this.stSTStrangerMsgInfo.pack( ref destBuf, cutVer);
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;
			}
			return ret;
		}
		/// <summary>
		/// usedSize is set whether or not unpack succeeds.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(long selector, ref byte[] buffer, int size, ref int usedSize, uint cutVer) {
			if( buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
				return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;

			tsf4g_tdr_csharp.TdrReadBuf srcBuf = new tsf4g_tdr_csharp.TdrReadBuf(ref buffer, size);
			tsf4g_tdr_csharp.TdrError.ErrorType ret = this.unpack(selector, ref srcBuf, cutVer);
			usedSize = srcBuf.getUsedSize();
			return ret;
		}
		/// <summary>
		/// Allocates the record for the selector when it is null. Members for other selectors are
		/// left as they were.
		/// </summary>
		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(long selector, ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer) {

			if( cutVer == 0 || CURRVERSION < cutVer ) 
				cutVer = CURRVERSION;
			if( BASEVERSION > cutVer) {
				return  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}

			tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
			if(selector==((long)(MailType.MailType_Tire))){
				ret = srcBuf.readUInt8(ref this.bTireData);
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;

			}
			else if(selector==((long)(MailType.MailType_FriendChallenge_Result))){
				if(this.stFriendChallengeResult==null)
					stFriendChallengeResult=new FriendChallengeResultInfo();

				ret = this.stFriendChallengeResult.unpack( ref srcBuf, cutVer);
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;

			}
			else if(selector==((long)(MailType.MailType_SystemMsg))){
				if(this.stSTSystemMsgInfo==null)
					stSTSystemMsgInfo=new STSystemMsgInfo();

				ret = this.stSTSystemMsgInfo.unpack( ref srcBuf, cutVer);
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;

			}
			else if(selector==((long)(MailType.MailType_StrangerMsg))){
				if(this.stSTStrangerMsgInfo==null)
					stSTStrangerMsgInfo=new STStrangerMsgInfo();

				ret = this.stSTStrangerMsgInfo.unpack( ref srcBuf, cutVer);
				if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
					return ret;
			}
			return ret;
		}
	}	// public class MailContentData

	/// <summary>
	/// Layout is a 32-bit unsigned value followed by the version record. CURRVERSION is 1, so the
	/// cutVer passed to stVersion is never above 1.
	/// </summary>
	public class MailHead {

		public uint  dwSrcUID;		/* 发件人id default:0 BD[ ] */
		public DataVersion  stVersion;		/*BD[ ]*/

		/// <summary>
		/// Allocates the version record so that pack can always delegate to it.
		/// </summary>
		public MailHead() {
			stVersion = new DataVersion();

		}
		public static readonly uint BASEVERSION = 1 ;
		public static readonly uint CURRVERSION = 1 ;
		public tsf4g_tdr_csharp.TdrError.ErrorType construct(){
			tsf4g_tdr_csharp.TdrError.ErrorType ret =  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR ;

			return ret;
		}
		public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer) {
			tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if( cutVer == 0 || CURRVERSION < cutVer ) 
				cutVer = CURRVERSION;
			if( BASEVERSION > cutVer) {
				return  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}

			ret = destBuf.writeUInt32(this.dwSrcUID);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			// stVersion receives this class's normalised cutVer, not the value the caller passed.
			// For example, an incoming 5 arrives at stVersion as 1.
			ret = this.stVersion.pack(ref destBuf, cutVer);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			return ret;
		}
		public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer) {
			tsf4g_tdr_csharp.TdrError.ErrorType ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

			if( cutVer == 0 || CURRVERSION < cutVer ) 
				cutVer = CURRVERSION;
			if( BASEVERSION > cutVer) {
				return  tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}

			ret = srcBuf.readUInt32(ref this.dwSrcUID);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			ret = this.stVersion.unpack(ref srcBuf, cutVer);
			if( ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
				return ret;

			return ret;
		}
	}	// public class MailHead
}	// namespace Protocol
