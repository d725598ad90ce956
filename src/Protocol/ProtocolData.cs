/*
 * Defines message records that each write themselves to and read themselves from a flat byte
 * stream through a pack/unpack pair over TdrWriteBuf and TdrReadBuf. Fields travel in declaration
 * order. Each call passes its cut version on to nested records, so PromptInfo writes its ID,
 * ArgList writes a count and that many ArgData entries, and each ArgData writes a type byte that
 * picks which ArgDataValue member follows. Counted arrays are allocated at their maximum size in
 * constructors, and a count field bounds how many elements travel. Each method stops at the first
 * nonzero buffer error and returns it, leaving any earlier bytes written or fields filled.
 */
using tsf4g_tdr_csharp;
namespace Protocol
{
    /// <summary>
    /// Static descriptors of the generated library, each returned as a constant.
    /// </summary>
    public class MetaLib
    {
        public MetaLib()
	    {
	    }
        public static int getVersion()
        { 
            return 17;
        }
        public static string  getName()
        {
            return "Protocol";
        }
    
        /// <summary>
        /// Returns a fixed string; nothing is hashed at run time.
        /// </summary>
        public static string  getMd5Sum()
        {
            return "553e75c7c8cc4b59c97a88212a913595";
        }
    
        public static string  getTdrVersion()
        {
            return "2.6.2, build at 20121220";
        }
    }
	
	/// <summary>
	/// Two unsigned 32-bit numbers packed as 8 bytes, major before minor.
	/// </summary>
	public class DataVersion
	{
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public DataVersion()
		{
		}
		public uint dwMajor;
		public uint dwMinor;
		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf,uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			// A cut version of 0, or one above CURRVERSION, is treated as CURRVERSION, so callers
			// pass 0 to mean the newest layout; for example, cutVer 5 becomes 1 here.
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			// Rejects a cut version older than the first layout this type defines.
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = destBuf.writeUInt32(dwMajor);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = destBuf.writeUInt32(dwMinor);
			if (iRet != 0)
			{
				return iRet;
			}
			return iRet;
		}
		/// <summary>
		/// Reads the fields in the same order pack writes them; if the two fall out of step, every
		/// later field in the stream is misread.
		/// </summary>
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf,uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = srcBuf.readUInt32(ref dwMajor);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = srcBuf.readUInt32(ref dwMinor);
			if (iRet != 0)
			{
				return iRet;
			}
			return iRet;
		}
	}
	
	/// <summary>
	/// Length-prefixed byte string: a 16-bit count followed by that many signed bytes taken from a
	/// fixed 1024-element array.
	/// </summary>
	public class StringValue
	{
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public StringValue()
		{
			// Sized to the largest wLen that pack and unpack accept.
			szValue = new sbyte[1024];
		}
		public ushort wLen;
		public sbyte[] szValue;
		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf,uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			// The length goes out before it is range-checked, so a wLen above 1024 returns
			// TDR_ERR_REFER_SURPASS_COUNT with the two length bytes already in destBuf.
			iRet = destBuf.writeUInt16(wLen);
			if (iRet != 0)
			{
				return iRet;
			}
			if (1024 < wLen)
			{
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			// Only the first wLen bytes are sent, whatever the rest of szValue holds; wLen 3 gives
			// 2 + 3 = 5 bytes.
			for (int i0=0; i0<wLen; i0++)
			{
				iRet = destBuf.writeInt8(szValue[i0]);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			return iRet;
		}
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf,uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			// wLen is stored from the stream before the bound check, so when an oversize length is
			// rejected the field still holds that number.
			iRet = srcBuf.readUInt16(ref wLen);
			if (iRet != 0)
			{
				return iRet;
			}
			if (1024 < wLen)
			{
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			// Overwrites only the first wLen slots; later slots keep bytes from earlier use of the
			// object.
			for (int i0=0; i0<wLen; i0++)
			{
				iRet = srcBuf.readInt8(ref szValue[i0]);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			return iRet;
		}
	}
	
	/// <summary>
	/// Union-style holder in which a caller-supplied selector decides which single member is reset,
	/// written or read: 0 is a signed 32-bit int, 1 an unsigned 32-bit int, 2 a float and 3 a
	/// StringValue. Any other selector moves no bytes and returns success.
	/// </summary>
	public class ArgDataValue
	{
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public ArgDataValue()
		{
			// The string member is created on demand, by construct(3) or by unpack with selector
			// 3; until then, pack with selector 3 returns TDR_ERR_ARG_IS_NULL.
			stStringValue = null;
		}
		public int iIntValue;
		public uint dwUintValue;
		public float fFloatValue;
		public StringValue stStringValue;
		/// <summary>
		/// Resets only the member the selector names; the other members keep their values.
		/// </summary>
		public TdrError.ErrorType construct(long selector)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (selector == 0)
			{
				iIntValue = 0;
			}
			else if (selector == 1)
			{
				dwUintValue = 0;
			}
			else if (selector == 2)
			{
				fFloatValue = 0;
			}
			else if (selector == 3)
			{
				// Creates the string holder first so that construct can then reset it.
				if (stStringValue == null)
				{
					stStringValue = new StringValue();
				}
				iRet = stStringValue.construct();
				if (iRet != 0)
				{
					return iRet;
				}
			}
			return iRet;
		}
		/// <summary>
		/// Wraps the first size bytes of a raw array in a TdrWriteBuf and packs into it; buffer and
		/// usedSize are updated only when packing succeeds.
		/// </summary>
		public TdrError.ErrorType pack(long selector,ref byte[] buffer,int size,ref int usedSize,uint cutVer)
		{
			// An empty array, or a size larger than the array, is refused before any buffer is
			// built.
			if (buffer.GetLength(0) == 0 || size > buffer.GetLength(0) )
			{
				return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
			}
			TdrWriteBuf writebuf = new TdrWriteBuf(ref buffer, size);
			TdrError.ErrorType iRet = pack(selector,ref writebuf, cutVer);
			if (iRet == TdrError.ErrorType.TDR_NO_ERROR)
			{
				buffer = writebuf.getBeginPtr();
				usedSize = writebuf.getUsedSize();
			}	
			return iRet;
		}
		public TdrError.ErrorType pack(long selector,ref TdrWriteBuf destBuf,uint cutVer)
		{
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (selector == 0)
			{
				iRet = destBuf.writeInt32(iIntValue);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			else if (selector == 1)
			{
				iRet = destBuf.writeUInt32(dwUintValue);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			else if (selector == 2)
			{
				iRet = destBuf.writeFloat(fFloatValue);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			else if (selector == 3)
			{
				// Packing cannot create the string, because it would have no content to send, so a
				// missing holder is reported as an error.
				if (stStringValue == null)
				{
					return TdrError.ErrorType.TDR_ERR_ARG_IS_NULL;
				}
				iRet = stStringValue.pack(ref destBuf, cutVer);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			return iRet;
		}
		/// <summary>
		/// Unlike the pack wrapper, this one sets usedSize even when unpacking fails, so usedSize
		/// shows how far reading got.
		/// </summary>
		public TdrError.ErrorType unpack(long selector,ref byte[] buffer,int size,ref int usedSize,uint cutVer)
		{
			if (buffer.GetLength(0) == 0 || size > buffer.GetLength(0) )
			{
				return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
			}
			TdrReadBuf readbuf = new TdrReadBuf(ref buffer, size);
			TdrError.ErrorType iRet = unpack(selector, ref readbuf, cutVer);
			usedSize = readbuf.getUsedSize();	
			return iRet;
		}
		public TdrError.ErrorType unpack(long selector,ref TdrReadBuf srcBuf,uint cutVer)
		{
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (selector == 0)
			{
				iRet = srcBuf.readInt32(ref iIntValue);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			else if (selector == 1)
			{
				iRet = srcBuf.readUInt32(ref dwUintValue);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			else if (selector == 2)
			{
				iRet = srcBuf.readFloat(ref fFloatValue);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			else if (selector == 3)
			{
				// Creates the string holder on demand so that unpacking a string never meets a
				// null member.
				if (stStringValue == null)
				{
					stStringValue = new StringValue();
				}
				iRet = stStringValue.unpack(ref srcBuf, cutVer);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			return iRet;
		}
	}
	
	/// <summary>
	/// Tagged value: a one-byte type followed by the ArgDataValue member that the type selects.
	/// bType 0 gives 1 + 4 = 5 bytes, and bType 3 with a three-byte string gives 1 + 2 + 3 = 6
	/// bytes.
	/// </summary>
	public class ArgData
	{
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public ArgData()
		{
			// The value holder exists from the start, but its string member does not until
			// selector 3 is used.
			stValue = new ArgDataValue();
		}
		public byte bType;
		public ArgDataValue stValue;
		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf,uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = destBuf.writeUInt8(bType);
			if (iRet != 0)
			{
				return iRet;
			}
			// The type byte is widened to long to act as the union selector, so it must already
			// name the member that holds the value.
			long selector = bType;
			iRet = stValue.pack(selector,ref destBuf, cutVer);
			if (iRet != 0)
			{
				return iRet;
			}
			return iRet;
		}
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf,uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = srcBuf.readUInt8(ref bType);
			if (iRet != 0)
			{
				return iRet;
			}
			// The selector comes from the byte just read, so the payload is decoded according to
			// the stream and not the previous bType.
			long selector = bType;
			iRet = stValue.unpack(selector,ref srcBuf, cutVer);
			if (iRet != 0)
			{
				return iRet;
			}	
			return iRet;
		}
	}
	
	/// <summary>
	/// Up to 10 ArgData entries behind a one-byte count.
	/// </summary>
	public class ArgList
	{
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public ArgList()
		{
			// All ten slots are filled up front, so pack and unpack can index any position below
			// bNum without null checks.
			astArgs = new ArgData[10];
			for (int i=0;i<10;i++)
			{
				astArgs[i] = new ArgData();
			}
		}
		public byte bNum;
		public ArgData[] astArgs;
		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf,uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			// The count goes out before it is checked, so a bNum above 10 fails with the count
			// byte already in destBuf.
			iRet = destBuf.writeUInt8(bNum);
			if (iRet != 0)
			{
				return iRet;
			}
			if (10 < bNum)
			{
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			// Only the first bNum entries are written; entries beyond that are ignored even if
			// set.
			for (int i0=0; i0<bNum; i0++)
			{
				iRet = astArgs[i0].pack(ref destBuf, cutVer);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			return iRet;
		}
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf,uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = srcBuf.readUInt8(ref bNum);
			if (iRet != 0)
			{
				return iRet;
			}
			// bNum keeps the rejected value from the stream when this check fails.
			if (10 < bNum)
			{
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i0=0; i0<bNum; i0++)
			{
				iRet = astArgs[i0].unpack(ref srcBuf, cutVer);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			return iRet;
		}
	}
	
	/// <summary>
	/// A 16-bit ID followed directly by its argument list, with no length prefix between them.
	/// </summary>
	public class PromptInfo
	{
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public PromptInfo()
		{
			stArgs = new ArgList();
		}
		public ushort wID;
		public ArgList stArgs;
		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf,uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = destBuf.writeUInt16(wID);
			if (iRet != 0)
			{
				return iRet;
			}
			// The list reuses this cut version, which has already been clamped to 1.
			iRet = stArgs.pack(ref destBuf, cutVer);
			if (iRet != 0)
			{
				return iRet;
			}
			return iRet;
		}
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf,uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = srcBuf.readUInt16(ref wID);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = stArgs.unpack(ref srcBuf, cutVer);
			if (iRet != 0)
			{
				return iRet;
			}	
			return iRet;
		}
	}
	
	/// <summary>
	/// Versioned record in which a field whose VERSION_ constant exceeds the cut version is left
	/// out of the stream; unpack zeroes such a field instead of reading it. CURRVERSION 10 is the
	/// newest layout, and each constant gives the layout that first carries its field.
	/// </summary>
	public class StartGameData
	{
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 10;
		public static readonly uint VERSION_dwRandItemID = 2;
		public static readonly uint VERSION_iRandItemPara1 = 2;
		public static readonly uint VERSION_bVipLevel = 7;
		public static readonly uint VERSION_bVipFreeItemCount = 7;
		public static readonly uint VERSION_VipFreeItemArray = 7;
		public static readonly uint VERSION_bVehicleSkillNum = 8;
		public static readonly uint VERSION_astVehicleSkill = 8;
		/// <summary>
		/// Both arrays are allocated at their maximum counts, 5 item IDs and 2 skills, and every
		/// skill slot is filled so that loops can index without null checks.
		/// </summary>
		public StartGameData()
		{
			stVehicleParam = new VehiclePhyParam();
			stRacerInfo = new RacerInfo();
			VipFreeItemArray = new uint[5];
			astVehicleSkill = new VehicleSkill[2];
			for (int i=0;i<2;i++)
			{
				astVehicleSkill[i] = new VehicleSkill();
			}
		}
		public VehiclePhyParam stVehicleParam;
		public RacerInfo stRacerInfo;
		public ushort wScoreRatio;
		public ushort wBuyInGameRatio;
		public ulong ullBufferFlag;
		public ulong ullRacerBufferFlag;
		public uint dwEmergencyGasTrophyPrice;
		public ushort wExpRatio;
		public uint dwClientTime;
		public uint dwChallengeFriendUID;
		public ushort wGoldRatio;
		public ushort wCheckPointExtraScoreRatio;
		public uint dwRandItemID;
		public int iRandItemPara1;
		public uint dwEmergencyGasGoldPrice;
		public byte bVipLevel;
		public byte bVipFreeItemCount;
		public uint[] VipFreeItemArray;
		public byte bVehicleSkillNum;
		public VehicleSkill[] astVehicleSkill;
		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf,uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			// Nested records receive the clamped cutVer, so they can drop their own newer fields
			// to match this layout.
			iRet = stVehicleParam.pack(ref destBuf, cutVer);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = stRacerInfo.pack(ref destBuf, cutVer);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = destBuf.writeUInt16(wScoreRatio);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = destBuf.writeUInt16(wBuyInGameRatio);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = destBuf.writeUInt64(ullBufferFlag);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = destBuf.writeUInt64(ullRacerBufferFlag);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = destBuf.writeUInt32(dwEmergencyGasTrophyPrice);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = destBuf.writeUInt16(wExpRatio);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = destBuf.writeUInt32(dwClientTime);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = destBuf.writeUInt32(dwChallengeFriendUID);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = destBuf.writeUInt16(wGoldRatio);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = destBuf.writeUInt16(wCheckPointExtraScoreRatio);
			if (iRet != 0)
			{
				return iRet;
			}
			// With cutVer 5 the two random-item fields, gated at 2, are written but the VIP and
			// skill fields, gated at 7 and 8, are not; cutVer 0 becomes 10 and every field is
			// written.
			if (VERSION_dwRandItemID <= cutVer)
			{
				iRet = destBuf.writeUInt32(dwRandItemID);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			if (VERSION_iRandItemPara1 <= cutVer)
			{
				iRet = destBuf.writeInt32(iRandItemPara1);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			// Not version-gated, so it is always written: after the random-item fields when they
			// are present, and directly after wCheckPointExtraScoreRatio when they are not.
			iRet = destBuf.writeUInt32(dwEmergencyGasGoldPrice);
			if (iRet != 0)
			{
				return iRet;
			}
			if (VERSION_bVipLevel <= cutVer)
			{
				iRet = destBuf.writeUInt8(bVipLevel);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			if (VERSION_bVipFreeItemCount <= cutVer)
			{
				iRet = destBuf.writeUInt8(bVipFreeItemCount);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			// The count byte has already been written, so a count above 5 returns an error with
			// that byte left in destBuf.
			if (VERSION_VipFreeItemArray <= cutVer)
			{
				if (5 < bVipFreeItemCount)
				{
					return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
				}
				for (int i0=0; i0<bVipFreeItemCount; i0++)
				{
					// Only the first bVipFreeItemCount IDs are sent, at 4 bytes each; a count of 2
					// adds 8 bytes.
					iRet = destBuf.writeUInt32(VipFreeItemArray[i0]);
					if (iRet != 0)
					{
						return iRet;
					}
				}
			}
			if (VERSION_bVehicleSkillNum <= cutVer)
			{
				iRet = destBuf.writeUInt8(bVehicleSkillNum);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			// Skills follow their count only from layout 8 on, and each skill packs itself with
			// the same cutVer.
			if (VERSION_astVehicleSkill <= cutVer)
			{
				if (2 < bVehicleSkillNum)
				{
					return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
				}
				for (int i0=0; i0<bVehicleSkillNum; i0++)
				{
					iRet = astVehicleSkill[i0].pack(ref destBuf, cutVer);
					if (iRet != 0)
					{
						return iRet;
					}
				}
			}
			return iRet;
		}
		/// <summary>
		/// Mirrors pack field for field. The reader must use the cut version the writer used,
		/// because gated fields carry no marker in the stream to show whether they are present.
		/// </summary>
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf,uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = stVehicleParam.unpack(ref srcBuf, cutVer);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = stRacerInfo.unpack(ref srcBuf, cutVer);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = srcBuf.readUInt16(ref wScoreRatio);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = srcBuf.readUInt16(ref wBuyInGameRatio);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = srcBuf.readUInt64(ref ullBufferFlag);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = srcBuf.readUInt64(ref ullRacerBufferFlag);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = srcBuf.readUInt32(ref dwEmergencyGasTrophyPrice);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = srcBuf.readUInt16(ref wExpRatio);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = srcBuf.readUInt32(ref dwClientTime);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = srcBuf.readUInt32(ref dwChallengeFriendUID);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = srcBuf.readUInt16(ref wGoldRatio);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = srcBuf.readUInt16(ref wCheckPointExtraScoreRatio);
			if (iRet != 0)
			{
				return iRet;
			}
			if (VERSION_dwRandItemID <= cutVer)
			{
				iRet = srcBuf.readUInt32(ref dwRandItemID);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			else
			{
				// A field missing from an older layout is set to 0, so a value left from earlier
				// use of the object does not survive.
				dwRandItemID = 0;
			}
			if (VERSION_iRandItemPara1 <= cutVer)
			{
				iRet = srcBuf.readInt32(ref iRandItemPara1);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			else
			{
				iRandItemPara1 = 0;
			}
			iRet = srcBuf.readUInt32(ref dwEmergencyGasGoldPrice);
			if (iRet != 0)
			{
				return iRet;
			}
			if (VERSION_bVipLevel <= cutVer)
			{
				iRet = srcBuf.readUInt8(ref bVipLevel);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			else
			{
				bVipLevel = 0;
			}
			if (VERSION_bVipFreeItemCount <= cutVer)
			{
				iRet = srcBuf.readUInt8(ref bVipFreeItemCount);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			else
			{
				bVipFreeItemCount = 0;
			}
			// The count read just above bounds the loop, and IDs past that count keep their
			// earlier contents.
			if (VERSION_VipFreeItemArray <= cutVer)
			{
				if (5 < bVipFreeItemCount)
				{
					return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
				}
				for (int i0=0; i0<bVipFreeItemCount; i0++)
				{
					iRet = srcBuf.readUInt32(ref VipFreeItemArray[i0]);
					if (iRet != 0)
					{
						return iRet;
					}
				}
			}
			else
			{
				// In this branch cutVer is below 7, so the count was set to 0 above and no item
				// IDs are read.
				if (5 < bVipFreeItemCount)
				{
					return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
				}
			}
			if (VERSION_bVehicleSkillNum <= cutVer)
			{
				iRet = srcBuf.readUInt8(ref bVehicleSkillNum);
				if (iRet != 0)
				{
					return iRet;
				}
			}
			else
			{
				// Zeroing the count here means the loop below runs no times for layouts before 8.
				bVehicleSkillNum = 0;
			}
			if (VERSION_astVehicleSkill <= cutVer)
			{
				if (2 < bVehicleSkillNum)
				{
					return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
				}
				for (int i0=0; i0<bVehicleSkillNum; i0++)
				{
					iRet = astVehicleSkill[i0].unpack(ref srcBuf, cutVer);
					if (iRet != 0)
					{
						return iRet;
					}
				}
			}
			else
			{
				// Repeats the bound check for the older-layout path before calling construct on
				// each counted skill, which resets it instead of reading it.
				if (2 < bVehicleSkillNum)
				{
					return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
				}
				for (int i0=0; i0<bVehicleSkillNum; i0++)
				{
					iRet = astVehicleSkill[i0].construct();
					if (iRet != 0)
					{
						return iRet;
					}
				}
			}
			return iRet;
		}
	}
	
	/// <summary>
	/// Fixed 17-byte record: a 4-byte ID, a 1-byte type, a 4-byte obtain time and two signed 32-bit
	/// values, in that order.
	/// </summary>
	public class ItemDBInfo
	{
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public ItemDBInfo()
		{
		}
		public uint dwItemID;
		public byte bItemType;
		public uint dwObtainTime;
		public int iItemValue;
		public int iTime2Expire;
		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf,uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			// With one version there are no gated fields, so every field is always written.
			iRet = destBuf.writeUInt32(dwItemID);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = destBuf.writeUInt8(bItemType);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = destBuf.writeUInt32(dwObtainTime);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = destBuf.writeInt32(iItemValue);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = destBuf.writeInt32(iTime2Expire);
			if (iRet != 0)
			{
				return iRet;
			}
			return iRet;
		}
		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf,uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			// Reads in exactly the order pack writes, so the byte offsets are 0, 4, 5, 9 and 13.
			iRet = srcBuf.readUInt32(ref dwItemID);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = srcBuf.readUInt8(ref bItemType);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = srcBuf.readUInt32(ref dwObtainTime);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = srcBuf.readInt32(ref iItemValue);
			if (iRet != 0)
			{
				return iRet;
			}
			iRet = srcBuf.readInt32(ref iTime2Expire);
			if (iRet != 0)
			{
				return iRet;
			}	
			return iRet;
		}
	}
}
