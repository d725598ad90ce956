/*
 * Defines binary message payloads for a set of client–server requests and responses. Each class
 * writes its public fields through TdrWriteBuf in pack and reads them back through TdrReadBuf in
 * unpack, in the same fixed order. Both methods first normalize cutVer: 0 or anything above
 * CURRVERSION becomes CURRVERSION, and a value below BASEVERSION fails with
 * TDR_ERR_CUTVER_TOO_SMALL. The normalized cutVer is passed unchanged to nested structures, so one
 * version number governs a whole message tree. Variable-length lists are a count field followed by
 * that many elements from an array preallocated in the constructor, and a count larger than the
 * array is rejected. Every call stops at the first non-success code and returns it.
 */
using System.Security;
using System.Runtime.CompilerServices;
using tsf4g_tdr_csharp;
using ErrorType = tsf4g_tdr_csharp.TdrError.ErrorType;

namespace Protocol
{
	/// <summary>
	/// Carries a starting index and a one-byte count, written in that order. It has no nested
	/// structures or version-gated fields, so every accepted cutVer produces the same layout.
	/// </summary>
	public class CSReqGetNearPlayerListPara
	{
		public CSReqGetNearPlayerListPara()
		{
		}
		/// <summary>
		/// BASEVERSION and CURRVERSION bound the cutVer that pack and unpack accept. Both are 1
		/// here, so a cutVer of 0 or anything above 1 is treated as 1.
		/// </summary>
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public int iStartIdx;
		public byte bGetNum;
		/// <summary>
		/// Does no initialization and always reports success. Field defaults come from the
		/// constructor and C# zero-initialization.
		/// </summary>
		public ErrorType construct()
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		/// <summary>
		/// Writes the fields in declaration order and returns the first non-success code from the
		/// buffer. Anything already written stays in destBuf.
		/// </summary>
		public ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			// A cutVer of 0 means the newest layout. A value above CURRVERSION is lowered to it,
			// so a peer version newer than this class is capped rather than rejected.
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = destBuf.writeInt32(iStartIdx);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeUInt8(bGetNum);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			return iRet;
		}
		/// <summary>
		/// Must read in exactly the order pack wrote. If a read fails, earlier fields are already
		/// overwritten and later ones keep their old values.
		/// </summary>
		public ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = srcBuf.readInt32(ref iStartIdx);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			iRet = srcBuf.readUInt8(ref bGetNum);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			return iRet;
		}
	}

	/// <summary>
	/// Response holding a result prompt, two totals and up to 128 player entries. Its CURRVERSION
	/// is 5, and the clamped cutVer is handed to PromptInfo and LBSPlayerDetail so they can apply
	/// their own version rules.
	/// </summary>
	public class CSResGetNearPlayerListPara
	{
		public CSResGetNearPlayerListPara()
		{
			stResultInfo = new PromptInfo();
			// All 128 slots are filled up front. This lets unpack decode into existing objects and
			// lets pack index any slot below the count without a null check.
			astLBSPlayerDetail = new LBSPlayerDetail[128];
			for (int i=0; i<128; ++i)
			{
				this.astLBSPlayerDetail[i] = new LBSPlayerDetail();
			}
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 5;
		public PromptInfo stResultInfo;
		public int iTotalPlayerNum;
		public int iStartIdx;
		public byte bPlayerNum;
		public LBSPlayerDetail[] astLBSPlayerDetail;
		public ErrorType construct()
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			// The nested structure receives the already-clamped cutVer. For example, a caller
			// passing 0 delegates 5 here, while a caller passing 3 delegates 3.
			iRet = stResultInfo.pack(ref destBuf, cutVer);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeInt32(iTotalPlayerNum);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeInt32(iStartIdx);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeUInt8(bPlayerNum);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			// The count byte is written before this check. A value of 129 to 255 therefore returns
			// TDR_ERR_REFER_SURPASS_COUNT with the count already in destBuf and no entries after
			// it.
			if (128 < bPlayerNum)
			{
			   return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			// Only the first bPlayerNum slots are encoded. iTotalPlayerNum and iStartIdx are
			// written as plain values and are not compared with the count.
			for (int i=0; i<bPlayerNum; ++i)
			{
				iRet = astLBSPlayerDetail[i].pack(ref destBuf, cutVer);
				if (iRet != ErrorType.TDR_NO_ERROR)
				{
				   return iRet;
				}
			}
			return iRet;
		}
		/// <summary>
		/// Reads in pack's order. A failure partway leaves the object partly updated, for example
		/// stResultInfo decoded but iTotalPlayerNum still holding its previous value.
		/// </summary>
		public ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = stResultInfo.unpack(ref srcBuf, cutVer);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			iRet = srcBuf.readInt32(ref iTotalPlayerNum);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			iRet = srcBuf.readInt32(ref iStartIdx);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			iRet = srcBuf.readUInt8(ref bPlayerNum);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			// Rejects a count above capacity before the loop indexes the 128-slot array. Without
			// this check, a count of 200 would throw IndexOutOfRangeException instead of returning
			// an error code.
			if (128 < bPlayerNum)
			{
			   return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			// Slots at or beyond bPlayerNum are not touched and keep whatever the constructor or
			// an earlier unpack left in them. Readers should bound their loops by bPlayerNum, not
			// by the array length.
			for (int i=0; i<bPlayerNum; ++i)
			{
				iRet = astLBSPlayerDetail[i].unpack(ref srcBuf, cutVer);
				if (ErrorType.TDR_NO_ERROR != iRet)
				{
				   return iRet;
				}
			}
			return iRet;
		}
	}

	/// <summary>
	/// A pair of unsigned 32-bit values, an ID followed by a display version. It is the element
	/// type of the fixed array in CSReqGetTaskListPara.
	/// </summary>
	public class ClientTaskInfo
	{
		public ClientTaskInfo()
		{
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public uint dwID;
		public uint dwDisplayVersion;
		public ErrorType construct()
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = destBuf.writeUInt32(dwID);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeUInt32(dwDisplayVersion);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			return iRet;
		}
		public ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = srcBuf.readUInt32(ref dwID);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			iRet = srcBuf.readUInt32(ref dwDisplayVersion);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			return iRet;
		}
	}

	/// <summary>
	/// Encodes a count byte followed by that many ClientTaskInfo records, with capacity fixed at 4
	/// by the constructor.
	/// </summary>
	public class CSReqGetTaskListPara
	{
		public CSReqGetTaskListPara()
		{
			astClientTaskInfo = new ClientTaskInfo[4];
			for (int i=0; i<4; ++i)
			{
				this.astClientTaskInfo[i] = new ClientTaskInfo();
			}
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public byte bClientTaskInfoNum;
		public ClientTaskInfo[] astClientTaskInfo;
		public ErrorType construct()
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = destBuf.writeUInt8(bClientTaskInfoNum);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			// Counts from 5 to 255 fail here. A count of 0 writes only the count byte, and the
			// loop does not run.
			if (4 < bClientTaskInfoNum)
			{
			   return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i=0; i<bClientTaskInfoNum; ++i)
			{
				iRet = astClientTaskInfo[i].pack(ref destBuf, cutVer);
				if (iRet != ErrorType.TDR_NO_ERROR)
				{
				   return iRet;
				}
			}
			return iRet;
		}
		public ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = srcBuf.readUInt8(ref bClientTaskInfoNum);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			if (4 < bClientTaskInfoNum)
			{
			   return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i=0; i<bClientTaskInfoNum; ++i)
			{
				iRet = astClientTaskInfo[i].unpack(ref srcBuf, cutVer);
				if (ErrorType.TDR_NO_ERROR != iRet)
				{
				   return iRet;
				}
			}
			return iRet;
		}
	}

	/// <summary>
	/// An optional description followed by mandatory task info. A flag byte signals whether the
	/// description is present, and both pack and unpack test it against exactly 1.
	/// </summary>
	public class TaskInfoForClient
	{
		public TaskInfoForClient()
		{
			stDescInfo = new TaskDescInfo();
			stTaskInfo = new TaskInfo();
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public byte bHasDescInfo;
		public TaskDescInfo stDescInfo;
		public TaskInfo stTaskInfo;
		public ErrorType construct()
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = destBuf.writeUInt8(bHasDescInfo);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			// Only the value 1 includes the description; 0, 2 or any other byte skips it. The
			// reader makes the same test, so both sides agree as long as the flag byte
			// round-trips.
			if (bHasDescInfo == 1)
			{
			   iRet = stDescInfo.pack(ref destBuf, cutVer);
			   if (iRet != ErrorType.TDR_NO_ERROR)
			   {
			      return iRet;
			   }
			}
			iRet = stTaskInfo.pack(ref destBuf, cutVer);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			return iRet;
		}
		public ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = srcBuf.readUInt8(ref bHasDescInfo);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			// When the flag is not 1, stDescInfo is not reset and keeps its earlier contents.
			if (bHasDescInfo == 1)
			{
			   iRet = stDescInfo.unpack(ref srcBuf, cutVer);
			   if (ErrorType.TDR_NO_ERROR != iRet)
			   {
			      return iRet;
			   }
			}
			// stTaskInfo is always read after the optional block, so its position in the stream
			// depends on the flag.
			iRet = stTaskInfo.unpack(ref srcBuf, cutVer);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			return iRet;
		}
	}

	/// <summary>
	/// Holds a result prompt, a count, then up to 4 TaskInfoForClient entries. Each entry may
	/// itself carry an optional description, so entry sizes can differ.
	/// </summary>
	public class CSResGetTaskListPara
	{
		public CSResGetTaskListPara()
		{
			stResultInfo = new PromptInfo();
			astTaskInfoForClient = new TaskInfoForClient[4];
			for (int i=0; i<4; ++i)
			{
				this.astTaskInfoForClient[i] = new TaskInfoForClient();
			}
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public PromptInfo stResultInfo;
		public byte bTaskNum;
		public TaskInfoForClient[] astTaskInfoForClient;
		public ErrorType construct()
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = stResultInfo.pack(ref destBuf, cutVer);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeUInt8(bTaskNum);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			// The limit of 4 matches the array allocated in the constructor. Only bTaskNum entries
			// are written, each with the same cutVer.
			if (4 < bTaskNum)
			{
			   return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i=0; i<bTaskNum; ++i)
			{
				iRet = astTaskInfoForClient[i].pack(ref destBuf, cutVer);
				if (iRet != ErrorType.TDR_NO_ERROR)
				{
				   return iRet;
				}
			}
			return iRet;
		}
		public ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = stResultInfo.unpack(ref srcBuf, cutVer);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			iRet = srcBuf.readUInt8(ref bTaskNum);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			if (4 < bTaskNum)
			{
			   return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i=0; i<bTaskNum; ++i)
			{
				iRet = astTaskInfoForClient[i].unpack(ref srcBuf, cutVer);
				if (ErrorType.TDR_NO_ERROR != iRet)
				{
				   return iRet;
				}
			}
			return iRet;
		}
	}

	/// <summary>
	/// A single task ID with no version-dependent parts.
	/// </summary>
	public class CSReqGetTaskAwardPara
	{
		public CSReqGetTaskAwardPara()
		{
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public uint dwTaskID;
		public ErrorType construct()
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = destBuf.writeUInt32(dwTaskID);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			return iRet;
		}
		public ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = srcBuf.readUInt32(ref dwTaskID);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			return iRet;
		}
	}

	/// <summary>
	/// Holds a result prompt, a task ID, and up to 5 AwardInfo entries preceded by their count.
	/// </summary>
	public class CSResGetTaskAwardPara
	{
		public CSResGetTaskAwardPara()
		{
			stResultInfo = new PromptInfo();
			astAwardInfo = new AwardInfo[5];
			for (int i=0; i<5; ++i)
			{
				this.astAwardInfo[i] = new AwardInfo();
			}
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public PromptInfo stResultInfo;
		public uint dwTaskID;
		public byte bAwardNum;
		public AwardInfo[] astAwardInfo;
		public ErrorType construct()
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = stResultInfo.pack(ref destBuf, cutVer);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeUInt32(dwTaskID);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeUInt8(bAwardNum);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			// Capacity here is 5, matching the constructor's array. Counts from 6 to 255 return
			// the overflow error.
			if (5 < bAwardNum)
			{
			   return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i=0; i<bAwardNum; ++i)
			{
				iRet = astAwardInfo[i].pack(ref destBuf, cutVer);
				if (iRet != ErrorType.TDR_NO_ERROR)
				{
				   return iRet;
				}
			}
			return iRet;
		}
		public ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = stResultInfo.unpack(ref srcBuf, cutVer);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			iRet = srcBuf.readUInt32(ref dwTaskID);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			iRet = srcBuf.readUInt8(ref bAwardNum);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			if (5 < bAwardNum)
			{
			   return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i=0; i<bAwardNum; ++i)
			{
				iRet = astAwardInfo[i].unpack(ref srcBuf, cutVer);
				if (ErrorType.TDR_NO_ERROR != iRet)
				{
				   return iRet;
				}
			}
			return iRet;
		}
	}

	/// <summary>
	/// Carries one byte and nothing else; its value is written and read without interpretation.
	/// </summary>
	public class CSReqGetAccLoginTaskInfoPara
	{
		public CSReqGetAccLoginTaskInfoPara()
		{
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public byte bDummyData;
		public ErrorType construct()
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = destBuf.writeUInt8(bDummyData);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			return iRet;
		}
		public ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = srcBuf.readUInt8(ref bDummyData);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			return iRet;
		}
	}

	/// <summary>
	/// Response laid out as: result prompt, a flag byte, a day count with up to 7 day awards, a
	/// current index byte, a single award, a 32-bit total and a final byte. The fields must be
	/// packed and unpacked in exactly this sequence.
	/// </summary>
	public class CSResGetAccLoginTaskInfoPara
	{
		public CSResGetAccLoginTaskInfoPara()
		{
			stResultInfo = new PromptInfo();
			// Seven day slots are preallocated. stAward is a separate single entry that is encoded
			// after the list, not part of it.
			astDayAward = new AwardInfo[7];
			for (int i=0; i<7; ++i)
			{
				this.astDayAward[i] = new AwardInfo();
			}
			stAward = new AwardInfo();
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		public PromptInfo stResultInfo;
		public byte bAlreadyTakenAwardToday;
		public byte bDayNum;
		public AwardInfo[] astDayAward;
		public byte bCurAwardIdx;
		public AwardInfo stAward;
		public uint dwCurTotalValue;
		public byte bQQVipGlodAward;
		public ErrorType construct()
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = stResultInfo.pack(ref destBuf, cutVer);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeUInt8(bAlreadyTakenAwardToday);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeUInt8(bDayNum);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			// Counts from 8 to 255 fail here. Because the day list varies in length, every field
			// after it starts at a position that depends on bDayNum.
			if (7 < bDayNum)
			{
			   return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i=0; i<bDayNum; ++i)
			{
				iRet = astDayAward[i].pack(ref destBuf, cutVer);
				if (iRet != ErrorType.TDR_NO_ERROR)
				{
				   return iRet;
				}
			}
			// bCurAwardIdx is written as a raw byte and is not checked here against bDayNum or the
			// array size.
			iRet = destBuf.writeUInt8(bCurAwardIdx);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = stAward.pack(ref destBuf, cutVer);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeUInt32(dwCurTotalValue);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			iRet = destBuf.writeUInt8(bQQVipGlodAward);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			return iRet;
		}
		public ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = stResultInfo.unpack(ref srcBuf, cutVer);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			iRet = srcBuf.readUInt8(ref bAlreadyTakenAwardToday);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			iRet = srcBuf.readUInt8(ref bDayNum);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			// Same bound as pack. It must run before the loop so that a count above 7 cannot index
			// past astDayAward.
			if (7 < bDayNum)
			{
			   return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i=0; i<bDayNum; ++i)
			{
				iRet = astDayAward[i].unpack(ref srcBuf, cutVer);
				if (ErrorType.TDR_NO_ERROR != iRet)
				{
				   return iRet;
				}
			}
			iRet = srcBuf.readUInt8(ref bCurAwardIdx);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			iRet = stAward.unpack(ref srcBuf, cutVer);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			iRet = srcBuf.readUInt32(ref dwCurTotalValue);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			iRet = srcBuf.readUInt8(ref bQQVipGlodAward);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			return iRet;
		}
	}

	/// <summary>
	/// The only class here with a version-gated field. dwCfgVersion is encoded only when the
	/// effective cutVer is at least VERSION_dwCfgVersion.
	/// </summary>
	public class CSReqSwitchLanguagePara
	{
		public CSReqSwitchLanguagePara()
		{
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 4;
		/// <summary>
		/// The lowest cutVer at which dwCfgVersion is encoded. It equals CURRVERSION, so the
		/// default cutVer of 0 includes the field.
		/// </summary>
		public static readonly uint VERSION_dwCfgVersion = 4;
		public byte bLanguage;
		public uint dwCfgVersion;
		public ErrorType construct()
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = destBuf.writeUInt8(bLanguage);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			// For example, a cutVer of 4 or 0 writes bLanguage then dwCfgVersion, while a cutVer
			// of 1 to 3 writes only bLanguage. The reader must unpack with the same cutVer to stay
			// aligned.
			if (VERSION_dwCfgVersion <= cutVer)
			{
			   iRet = destBuf.writeUInt32(dwCfgVersion);
			   if (iRet != ErrorType.TDR_NO_ERROR)
			   {
			      return iRet;
			   }
			}
			return iRet;
		}
		public ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			ErrorType iRet = ErrorType.TDR_NO_ERROR;
			if (cutVer == 0 || CURRVERSION < cutVer)
			{
			   cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
			   return ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = srcBuf.readUInt8(ref bLanguage);
			if (ErrorType.TDR_NO_ERROR != iRet)
			{
			   return iRet;
			}
			// Mirrors the pack condition. Reading with a different cutVer than the writer used
			// would either misalign the stream or leave bytes unread.
			if (VERSION_dwCfgVersion <= cutVer)
			{
			   iRet = srcBuf.readUInt32(ref dwCfgVersion);
			   if (ErrorType.TDR_NO_ERROR != iRet)
			   {
			      return iRet;
			   }
			}
			else
			{
				// For layouts below version 4 the field is not in the stream, so it is set to 0
				// rather than keeping a value from an earlier unpack.
				dwCfgVersion = 0;
			}
			return iRet;
		}
	}
}
