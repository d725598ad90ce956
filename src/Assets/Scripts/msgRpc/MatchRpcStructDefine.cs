/*
 * Defines match-related message bodies for the TDR binary protocol. In each class, pack writes the
 * fields to a TdrWriteBuf and unpack reads them back from a TdrReadBuf in the same fixed order.
 * Every method returns a TdrError code and stops at the first failure from the buffer or a nested
 * struct, so callers must check the result. Composite classes call the pack and unpack of their
 * member structs and pass down the same clamped cutVer. Strings travel as a 4-byte length followed
 * by zero-terminated bytes, and the team list carries a count followed by that many entries.
 */
using System;
using tsf4g_tdr_csharp;
namespace Protocol{
/// <summary>
/// Fixed-width record: pack writes its eleven fields as 4, 1, 2, 4, 4, 4, 4, 1, 1, 4 and 4 bytes,
/// 33 in all, with no length prefixes, so unpack must read exactly the same sequence for the fields
/// to line up.
/// </summary>
public class STMatchPlayerInfo // Size:36
{ 
	/// <summary>
	/// This version pair bounds cutVer in pack and unpack. Both are 1 here, so after the clamp
	/// every call runs at version 1.
	/// </summary>
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public uint dwMatchID; //Ambiguous with same name Macro or Enum , 1110, 
	/// <summary>
	/// The range noted beside this field is not enforced: pack writes any byte value and unpack
	/// accepts any byte value.
	/// </summary>
	public byte bHasPlayed; // 0, [ Min = 0 Max = 1 ]
	public ushort wTeamID; // 0, 
	public uint dwMaxScore; // 0, 
	public uint dwMaxScoreTime; // 0, 
	public uint dwLastScore; // 0, 
	public uint dwLastScoreTime; // 0, 每次提交成绩，该记录都会刷新
	public byte bChangeTeamCount; // 0, 
	public byte bMaxChangeTeamCount; // 0, 
	public uint dwShareCount; // 0, 战队内玩家提交成绩的总次数
	public uint dwTrophyNum; // 0, 奖杯数

	public STMatchPlayerInfo()
	{
	}

	/// <summary>
	/// Does no work and always reports success; the fields keep whatever the constructor or earlier
	/// assignments gave them.
	/// </summary>
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		return ret;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		// A cutVer of 0 selects the current version, and any value above CURRVERSION is lowered to
		// it; for example, 0 becomes 1 and 5 becomes 1.
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		// Each write advances the buffer. On the first failing write the method returns that error
		// at once, and the fields already written stay in destBuf.
		ret = destBuf.writeUInt32(  this.dwMatchID );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = destBuf.writeUInt8(  this.bHasPlayed );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = destBuf.writeUInt16(  this.wTeamID );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = destBuf.writeUInt32(  this.dwMaxScore );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = destBuf.writeUInt32(  this.dwMaxScoreTime );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = destBuf.writeUInt32(  this.dwLastScore );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = destBuf.writeUInt32(  this.dwLastScoreTime );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = destBuf.writeUInt8(  this.bChangeTeamCount );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = destBuf.writeUInt8(  this.bMaxChangeTeamCount );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = destBuf.writeUInt32(  this.dwShareCount );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = destBuf.writeUInt32(  this.dwTrophyNum );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;


		return ret;
	}

	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		// Overwrites this object's fields in place, in wire order. If a read fails midway, the
		// earlier fields hold new values and the later ones keep their old values.
		ret = srcBuf.readUInt32(ref this.dwMatchID);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = srcBuf.readUInt8(ref this.bHasPlayed);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = srcBuf.readUInt16(ref this.wTeamID);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = srcBuf.readUInt32(ref this.dwMaxScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = srcBuf.readUInt32(ref this.dwMaxScoreTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = srcBuf.readUInt32(ref this.dwLastScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = srcBuf.readUInt32(ref this.dwLastScoreTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = srcBuf.readUInt8(ref this.bChangeTeamCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = srcBuf.readUInt8(ref this.bMaxChangeTeamCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = srcBuf.readUInt32(ref this.dwShareCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = srcBuf.readUInt32(ref this.dwTrophyNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;


		return ret;
	}

};
 

/// <summary>
/// Mixes fixed integers with two length-prefixed strings held in fixed byte arrays of 128 and 512
/// bytes; the constructor allocates the arrays and unpack reuses them.
/// </summary>
public class STMatchClientPlayerRankItem // Size:648
{ 
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public uint dwUID; // 0, 
	/// <summary>
	/// Holds a zero-terminated byte string; pack sends only the string bytes plus one terminator,
	/// not the whole 128-byte array.
	/// </summary>
	public byte[] szNickName; //string, 128, , length is bind to: iStrLen
	public byte[] szPotraitURL; //string, 512, , length is bind to: iPotraitLen
	public uint dwMaxScore; // 0, 
	public uint dwMaxScoreCarID; // 0, 

	public STMatchClientPlayerRankItem()
	{
		szNickName = new byte[128];
		szPotraitURL = new byte[512];
	}

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		return ret;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = destBuf.writeUInt32(  this.dwUID );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;
		// The string's length is not known until it is written, so its 4-byte slot is reserved
		// here and the slot's offset is saved in iUsedSizeOfiStrLen for a later backfill.
		int iUsedSizeOfiStrLen = destBuf.getUsedSize();
		ret = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;
		// Marks where the string bytes begin, so the used-size difference afterwards gives the
		// byte count.
		int iBeginSizeOfiStrLen= destBuf.getUsedSize();

		{
			int i_szNickName = TdrTypeUtil.cstrlen(this.szNickName);
			// A string of 128 or more bytes leaves no room for its terminator in the 128-byte
			// array, so it is rejected; at most 127 bytes plus the zero are sent.
			if (i_szNickName >= 128) return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			ret = destBuf.writeCString(this.szNickName, i_szNickName);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;
			// The zero terminator is written on its own after the i_szNickName string bytes and
			// counts toward the stored length.
			ret = destBuf.writeUInt8((byte)0);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;
		}

		// Backfills the reserved slot with the written length, terminator included. For the
		// nickname "abc" the used size grows by 4, so 4 goes into the slot at iUsedSizeOfiStrLen.
		uint iStrLen_SzValOfiStrLen = (uint)(destBuf.getUsedSize() - iBeginSizeOfiStrLen);
		ret = destBuf.writeUInt32(iStrLen_SzValOfiStrLen, iUsedSizeOfiStrLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		// The portrait string follows the same reserve, write and backfill sequence with its own
		// slot.
		int iUsedSizeOfiPotraitLen = destBuf.getUsedSize();
		ret = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;
		int iBeginSizeOfiPotraitLen= destBuf.getUsedSize();

		{
			// Same limit rule as the nickname: at most 511 bytes, because the terminator needs the
			// last of the 512 array slots.
			int i_szPotraitURL = TdrTypeUtil.cstrlen(this.szPotraitURL);
			if (i_szPotraitURL >= 512) return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			ret = destBuf.writeCString(this.szPotraitURL, i_szPotraitURL);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;
			ret = destBuf.writeUInt8((byte)0);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;
		}

		uint iPotraitLen_SzValOfiPotraitLen = (uint)(destBuf.getUsedSize() - iBeginSizeOfiPotraitLen);
		ret = destBuf.writeUInt32(iPotraitLen_SzValOfiPotraitLen, iUsedSizeOfiPotraitLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = destBuf.writeUInt32(  this.dwMaxScore );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = destBuf.writeUInt32(  this.dwMaxScoreCarID );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;


		return ret;
	}

	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = srcBuf.readUInt32(ref this.dwUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		// Reads the 4-byte length that pack backfilled; it counts the string bytes including the
		// terminator.
		uint iStrLen_SzValOfiStrLen = 0;
		ret = srcBuf.readUInt32(ref iStrLen_SzValOfiStrLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		// Three checks run before any string bytes are read: the length must fit in what is left
		// of srcBuf, must fit the 128-byte array, and must be at least 1 so that
		// iStrLen_SzValOfiStrLen-1 below names a real byte. A length of 0 fails with
		// TDR_ERR_STR_LEN_TOO_SMALL.
		if (iStrLen_SzValOfiStrLen > srcBuf.getLeftSize()) return (TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ);
		if (iStrLen_SzValOfiStrLen > this.szNickName.GetLength(0)) return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;

        if (1 > iStrLen_SzValOfiStrLen) return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		ret = srcBuf.readCString(ref this.szNickName, (int)iStrLen_SzValOfiStrLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		// The last byte read must be the terminator, and the C-string length plus one must equal
		// the declared length, so a string with an embedded zero is rejected. For example, a
		// length of 4 with the bytes "ab", 0, 0 gives 2+1=3 and fails with
		// TDR_ERR_STR_LEN_CONFLICT.
		if (0 != this.szNickName[iStrLen_SzValOfiStrLen-1]) return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		int i_szNickName =  TdrTypeUtil.cstrlen(this.szNickName)+1;
		if (iStrLen_SzValOfiStrLen != i_szNickName) return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;


		// Validates the portrait string the same way, against its 512-byte array.
		uint iPotraitLen_SzValOfiPotraitLen = 0;
		ret = srcBuf.readUInt32(ref iPotraitLen_SzValOfiPotraitLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		if (iPotraitLen_SzValOfiPotraitLen > srcBuf.getLeftSize()) return (TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ);
		if (iPotraitLen_SzValOfiPotraitLen > this.szPotraitURL.GetLength(0)) return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;

        if (1 > iPotraitLen_SzValOfiPotraitLen) return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		ret = srcBuf.readCString(ref this.szPotraitURL, (int)iPotraitLen_SzValOfiPotraitLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		if (0 != this.szPotraitURL[iPotraitLen_SzValOfiPotraitLen-1]) return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		int i_szPotraitURL =  TdrTypeUtil.cstrlen(this.szPotraitURL)+1;
		if (iPotraitLen_SzValOfiPotraitLen != i_szPotraitURL) return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;

		ret = srcBuf.readUInt32(ref this.dwMaxScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = srcBuf.readUInt32(ref this.dwMaxScoreCarID);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;


		return ret;
	}

};
 

/// <summary>
/// The description struct is present on the wire only when bHasDescInfo is 1, so the encoded size
/// depends on that flag; stTaskInfo always follows.
/// </summary>
public class MatchTaskInfoForClient // Size:4392
{
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public byte bPackageStage; // 0, 任务包阶段编号，同时也是该任务包的激活状态 0-->未激活 1-->一阶任务包 2-->二阶任务包 3-->三阶任务包 4-->全阶任务包 
	public byte bIsOpen; // 0, 是否开启任务 0-->未开启 1-->已开启 
	public byte bHasDescInfo; // 0, 是否有任务描述 0-->无 1-->有
	/// <summary>
	/// The constructor always allocates this, even when bHasDescInfo marks it absent, so unpack has
	/// an object to fill.
	/// </summary>
	public TaskDescInfo stDescInfo; // 0, 任务描述，当bHasDescInfo为1时填写
	public TaskInfo stTaskInfo; // 0, 任务内容

	public MatchTaskInfoForClient()
	{
		stDescInfo = new TaskDescInfo();
		stTaskInfo = new TaskInfo();
	}

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		return ret;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = destBuf.writeUInt8(  this.bPackageStage );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = destBuf.writeUInt8(  this.bIsOpen );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = destBuf.writeUInt8(  this.bHasDescInfo );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		// Only the exact value 1 includes the description; 0, 2 or any other value omits it.
		// unpack makes the same test on the flag it has just read, so both sides stay in step.
		if (this.bHasDescInfo == 1) {
			ret = this.stDescInfo.pack(ref destBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;
		}
		// Nested structs receive the already clamped cutVer, so they work at the same version as
		// this one.
		ret = this.stTaskInfo.pack(ref destBuf,cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;


		return ret;
	}

	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = srcBuf.readUInt8(ref this.bPackageStage);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = srcBuf.readUInt8(ref this.bIsOpen);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = srcBuf.readUInt8(ref this.bHasDescInfo);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;


	    // When the flag read from the buffer is not 1, stDescInfo is left untouched and keeps any
	    // earlier contents.
	    if (this.bHasDescInfo == 1) {
			ret = this.stDescInfo.unpack(ref srcBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;
		}
		ret = this.stTaskInfo.unpack(ref srcBuf,cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		return ret;
	}

};
 
//CSReqMatchSubmitPara
public class CSReqMatchSubmitPara // Size:8
{
	/// <summary>
	/// Request body of 6 bytes on the wire: a 2-byte wTeamID followed by a 4-byte dwCommitScore.
	/// </summary>
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public ushort wTeamID; // 0, 当前战队ID
	public uint dwCommitScore; // 0, 当前提交成绩

	public CSReqMatchSubmitPara()
	{
	}

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		return ret;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = destBuf.writeUInt16(  this.wTeamID );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = destBuf.writeUInt32(  this.dwCommitScore );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;


		return ret;
	}

	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = srcBuf.readUInt16(ref this.wTeamID);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = srcBuf.readUInt32(ref this.dwCommitScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;


		return ret;
	}

};
 
//CSResMatchSubmitPara
public class CSResMatchSubmitPara // Size:380
{
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	/// <summary>
	/// The response body is only this PromptInfo, and that struct's own pack and unpack handle its
	/// encoding.
	/// </summary>
	public PromptInfo stResultInfo; // 0, 

	public CSResMatchSubmitPara()
	{
		stResultInfo = new PromptInfo();
	}

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		return ret;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = this.stResultInfo.pack(ref destBuf,cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;


		return ret;
	}

	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = this.stResultInfo.unpack(ref srcBuf,cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;


		return ret;
	}

};
 
//CSReqGetMatchBaseInfoPara
public class CSReqGetMatchBaseInfoPara // Size:12
{
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	/// <summary>
	/// Sent as a plain 4-byte value ahead of the country string.
	/// </summary>
	public uint dwLanguage; // 0, 
	/// <summary>
	/// Country string in an 8-byte array, so at most 7 bytes plus the terminator; the stored length
	/// runs from 1 to 8.
	/// </summary>
	public byte[] szCountry; //string, 8, , length is bind to: iLen

	public CSReqGetMatchBaseInfoPara()
	{
		szCountry = new byte[8];
	}

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		return ret;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = destBuf.writeUInt32(  this.dwLanguage );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;
		int iUsedSizeOfiLen = destBuf.getUsedSize();
		ret = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;
		int iBeginSizeOfiLen= destBuf.getUsedSize();

		{
			int i_szCountry = TdrTypeUtil.cstrlen(this.szCountry);
			// Rejects 8 or more bytes before any of the string is written, although dwLanguage and
			// the reserved length slot are already in destBuf.
			if (i_szCountry >= 8) return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			ret = destBuf.writeCString(this.szCountry, i_szCountry);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;
			ret = destBuf.writeUInt8((byte)0);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;
		}

		uint iLen_SzValOfiLen = (uint)(destBuf.getUsedSize() - iBeginSizeOfiLen);
		// Backfills the slot reserved above; for a 2-byte code the value is 3.
		ret = destBuf.writeUInt32(iLen_SzValOfiLen, iUsedSizeOfiLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;


		return ret;
	}

	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = srcBuf.readUInt32(ref this.dwLanguage);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		uint iLen_SzValOfiLen = 0;
		ret = srcBuf.readUInt32(ref iLen_SzValOfiLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		// Same checks as the other strings: the length must fit in the remaining buffer, fit the
		// 8-byte array, and be at least 1.
		if (iLen_SzValOfiLen > srcBuf.getLeftSize()) return (TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ);
		if (iLen_SzValOfiLen > this.szCountry.GetLength(0)) return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;

        if (1 > iLen_SzValOfiLen) return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		ret = srcBuf.readCString(ref this.szCountry, (int)iLen_SzValOfiLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		// The terminator and the length must agree; a length of 8 requires seven nonzero bytes and
		// a zero in the last slot.
		if (0 != this.szCountry[iLen_SzValOfiLen-1]) return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		int i_szCountry =  TdrTypeUtil.cstrlen(this.szCountry)+1;
		if (iLen_SzValOfiLen != i_szCountry) return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;


		return ret;
	}

};
 
//CSResGetMatchBaseInfoPara
public class CSResGetMatchBaseInfoPara // Size:232
{
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	/// <summary>
	/// Packed in declaration order: result prompt, match info, then player info; unpack must read
	/// them in that same order.
	/// </summary>
	public PromptInfo stResultInfo; // 0, 
	public STClientMatchInfo stMatchInfo; // 0, 客户端比赛信息
	/// <summary>
	/// The nested STMatchPlayerInfo from above contributes its fixed 33 bytes at the end of this
	/// message.
	/// </summary>
	public STMatchPlayerInfo stPlayerInfo; // 0, 如果当前没有参加任何比赛，那么ID为0，而没有身份ID信息

	public CSResGetMatchBaseInfoPara()
	{
		stResultInfo = new PromptInfo();
		stMatchInfo = new STClientMatchInfo();
		stPlayerInfo = new STMatchPlayerInfo();
	}

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		return ret;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = this.stResultInfo.pack(ref destBuf,cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = this.stMatchInfo.pack(ref destBuf,cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = this.stPlayerInfo.pack(ref destBuf,cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;


		return ret;
	}

	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		// Reading order matches pack; a failure inside stResultInfo returns before stMatchInfo or
		// stPlayerInfo is touched.
		ret = this.stResultInfo.unpack(ref srcBuf,cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = this.stMatchInfo.unpack(ref srcBuf,cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = this.stPlayerInfo.unpack(ref srcBuf,cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;


		return ret;
	}

};
 
//CSReqGetMatchTeamListPara
public class CSReqGetMatchTeamListPara // Size:4
{
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	/// <summary>
	/// The only field, so the request encodes to a single 4-byte value.
	/// </summary>
	public uint dwMatchID; //Ambiguous with same name Macro or Enum , 1110, 

	public CSReqGetMatchTeamListPara()
	{
	}

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		return ret;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = destBuf.writeUInt32(  this.dwMatchID );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;


		return ret;
	}

	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = srcBuf.readUInt32(ref this.dwMatchID);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;


		return ret;
	}

};
 

//CSResGetMatchTeamListPara
public class CSResGetMatchTeamListPara // Size:10384
{
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public PromptInfo stResultInfo; // 0, 
	/// <summary>
	/// Number of valid entries at the front of astTeamRankList; pack and unpack accept 0 to 16.
	/// </summary>
	public uint dwNum; // 0, [ Min = 0 Max = 16 ]
	public STMatchClientTeamRankItem[] astTeamRankList; //Refered by: dwNum, Size:10368, 

	public CSResGetMatchTeamListPara()
	{
		stResultInfo = new PromptInfo();
		// All 16 entries are created up front so unpack can fill the first dwNum of them in place
		// without allocating.
		astTeamRankList = new STMatchClientTeamRankItem[16];
		for (int i = 0; i < 16; ++i) {
			astTeamRankList[i] = new STMatchClientTeamRankItem();
		}
	}

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		return ret;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = this.stResultInfo.pack(ref destBuf,cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		// The count goes out ahead of the list entries, so a reader knows how many entries to
		// expect.
		ret = destBuf.writeUInt32(  this.dwNum );
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		// Counts above 16 would index past the array, so they are rejected. With a dwNum of 3,
		// only entries 0 to 2 are packed and the rest are ignored.
		if (this.dwNum > 16) return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		for (int i=0; i < (int)(this.dwNum); ++i) {
			ret = this.astTeamRankList[i].pack(ref destBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;
		}

		return ret;
	}

	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) cutVer = CURRVERSION;
		if (BASEVERSION > cutVer) return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = this.stResultInfo.unpack(ref srcBuf,cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		ret = srcBuf.readUInt32(ref this.dwNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;

		// The received count is checked before the loop for the same reason. Entries past dwNum
		// keep whatever they held before, so readers should stop at dwNum.
		if (this.dwNum > 16) return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		for (int i=0; i < (int)(this.dwNum); ++i) {
			ret = this.astTeamRankList[i].unpack(ref srcBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret) return ret;
		}

		return ret;
	}

};
 
 
}
