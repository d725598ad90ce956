/*
 * Serializes a login request to a TDR byte buffer and back: platform tokens, player identity,
 * client version, device details and CDN file versions. pack writes the fields in declaration
 * order. Each byte-array string gets a four-byte length slot that is reserved first and
 * back-filled once the string and its zero terminator are written. pack ends by stamping the
 * chosen cut version into the leading word. unpack reads the same sequence, takes the version from
 * that leading word, and checks each string against the remaining input, the field's capacity and
 * its terminator. Both stop at the first failing step and return its error code; iRegisterChannel
 * is the only field whose presence depends on the version.
 */
using System;
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Instances hold reusable fixed-capacity buffers, so the constructor must have run before pack or
/// unpack touches any string or CDNFileVersion slot.
/// </summary>
public class CSReqLoginPara
{
	public uint dwParaVersion;
	/// <summary>
	/// Every byte[] string field holds a zero-terminated byte string; its array length is the hard
	/// capacity, including the terminator, that both pack and unpack enforce.
	/// </summary>
	public byte[] szPf;
	public byte bPlatformID;
	public byte[] szAccessToken;
	public byte[] szPayToken;
	public PlayerID stPlayerID;
	public uint dwLoginCount;
	public byte[] szRefreshToken;
	public ulong ullRefreshTokenExpireTime;
	public byte bLanguage;
	public uint dwVersionMajor;
	public uint dwVersionMinor;
	public byte[] szSystemSoftware;
	public byte[] szSystemHardware;
	public byte[] szTelecomOper;
	public byte[] szNetwork;
	public int iScreenWidth;
	public int iScreenHight;
	public float fDensity;
	public byte[] szUUID;
	public byte[] szCpuHardware;
	public int iMemory;
	public byte[] szGLRender;
	public byte[] szGLVersion;
	public byte[] szDeviceId;
	public int iLoginChannel;
	public uint dwIPListVersion;
	public byte[] szPFKey;
	public byte bCDNFileVersionNum;
	/// <summary>
	/// The array has five slots; only the first bCDNFileVersionNum entries are written or read, and
	/// the count is rejected above 5, so indexes 0 through 4 are all that are ever used.
	/// </summary>
	public uint[] CDNFileVersion; /* [0..5] */
	public uint dwProtocolVersion;
	public int iRegisterChannel;

/// <summary>
/// Capacities set here are the limits checked in pack and unpack: 256 for szPf, 512 for the tokens
/// and szPFKey, 64 for szUUID and 128 for the other strings. Replacing an array with a smaller one
/// lowers what unpack accepts.
/// </summary>
public CSReqLoginPara() {
	szPf = new byte[256];
	szAccessToken = new byte[512];
	szPayToken = new byte[512];
	stPlayerID = new PlayerID();
	szRefreshToken = new byte[512];
	szSystemSoftware = new byte[128];
	szSystemHardware = new byte[128];
	szTelecomOper = new byte[128];
	szNetwork = new byte[128];
	szUUID = new byte[64];
	szCpuHardware = new byte[128];
	szGLRender = new byte[128];
	szGLVersion = new byte[128];
	szDeviceId = new byte[128];
	szPFKey = new byte[512];
	CDNFileVersion = new uint[5];
}

	/// <summary>
	/// Lowest version pack will emit and unpack will accept; anything below it is rejected by both.
	/// </summary>
	public static readonly uint BASEVERSION = 1;
	/// <summary>
	/// Highest version this code knows; pack clamps larger or zero requests to it, and unpack
	/// rejects any wire version above it.
	/// </summary>
	public static readonly uint CURRVERSION = 4;
	/// <summary>
	/// First version that carries iRegisterChannel. With CURRVERSION also 4, the field appears only
	/// when the effective version is exactly 4.
	/// </summary>
	public static readonly uint VERSION_iRegisterChannel = 4;
	/// <summary>
	/// Has no state to set up and always reports success.
	/// </summary>
	public TdrError.ErrorType construct() {
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		return iRet;
	}
	/// <summary>
	/// Appends the record to destBuf at its current end. cutVer selects the layout: 0 means the
	/// newest version. On any error the bytes already appended stay in destBuf, so the caller must
	/// discard or rewind the buffer rather than send it.
	/// </summary>
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer) {
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		int refOffset0 = 0;
		int refOffset1 = 0;

		// Example: cutVer 0 or 9 both become 4; cutVer 2 stays 2 and drops iRegisterChannel from
		// the output.
		if ((cutVer == 0) || (CURRVERSION < cutVer)) {
			cutVer = CURRVERSION;
		}

		// Catches only a request that survived clamping but is below BASEVERSION; since
		// BASEVERSION is 1 and 0 was already replaced, this path needs a cutVer of 0 after
		// clamping, which cannot occur with the current constants.
		if (BASEVERSION > cutVer) {
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}


		if (BASEVERSION > cutVer) {
			return TdrError.ErrorType.TDR_ERR_CUTVER_CONFILICT;
		}

		// Remembers where the leading word starts; it is first filled with dwParaVersion and
		// overwritten with cutVer as the very last step, so on the wire it carries the cut
		// version.
		refOffset0 = destBuf.getUsedSize();
		iRet = destBuf.writeUInt32(dwParaVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		// The length slot is reserved before the string because its size is only known after
		// writing; refOffset1 is reused for every string, so each reserve must immediately precede
		// its own back-fill.
		refOffset1 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		{
			// Start of the string bytes, used to measure exactly how much was written for this
			// field.
			int offsetTemp0 = destBuf.getUsedSize();

			// cstrlen counts bytes up to the first zero, so anything after an embedded zero in
			// szPf is not sent. A length of 256 or more means no terminator fits in the field, so
			// the write is refused.
			int size0 = TdrTypeUtil.cstrlen(szPf);
			if (size0 >= 256) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			// Writes only the counted bytes; the terminator is added separately so the encoded
			// form always ends in exactly one zero.
			iRet = destBuf.writeCString(szPf, size0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			// This trailing zero is what unpack later checks at position dwEncodeSize-1.
			iRet = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			// Example: szPf holding "ios" gives cstrlen 3, three bytes plus the zero, so
			// encodeSize is 4 and 4 is patched into the reserved slot at refOffset1. An empty
			// string encodes as length 1 with a single zero.
			int encodeSize = destBuf.getUsedSize()-offsetTemp0;
			iRet = destBuf.writeUInt32((uint)encodeSize, refOffset1);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		// Fixed-width fields need no length prefix; they follow directly after the preceding
		// string.
		iRet = destBuf.writeUInt8(bPlatformID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		// Same reserve, write, terminate and back-fill sequence as szPf, with a 512-byte cap, so
		// the access token may hold at most 511 bytes before its terminator.
		refOffset1 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		{
			int offsetTemp1 = destBuf.getUsedSize();

			int size1 = TdrTypeUtil.cstrlen(szAccessToken);
			if (size1 >= 512) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString(szAccessToken, size1);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			iRet = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			int encodeSize = destBuf.getUsedSize()-offsetTemp1;
			iRet = destBuf.writeUInt32((uint)encodeSize, refOffset1);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		// Pay token uses the same length-prefixed layout and 512-byte cap as the access token.
		refOffset1 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		{
			int offsetTemp2 = destBuf.getUsedSize();

			int size2 = TdrTypeUtil.cstrlen(szPayToken);
			if (size2 >= 512) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString(szPayToken, size2);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			iRet = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			int encodeSize = destBuf.getUsedSize()-offsetTemp2;
			iRet = destBuf.writeUInt32((uint)encodeSize, refOffset1);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		{
			// The nested player ID is written with the same cutVer, so its own version-dependent
			// fields follow the version chosen for this record.
			iRet = stPlayerID.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		// The login count is a plain four-byte value between the player ID and the refresh token.
		iRet = destBuf.writeUInt32(dwLoginCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		// Refresh token shares the 512-byte cap; it must precede its expire time because unpack
		// reads them in this order.
		refOffset1 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		{
			int offsetTemp3 = destBuf.getUsedSize();

			int size3 = TdrTypeUtil.cstrlen(szRefreshToken);
			if (size3 >= 512) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString(szRefreshToken, size3);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			iRet = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			int encodeSize = destBuf.getUsedSize()-offsetTemp3;
			iRet = destBuf.writeUInt32((uint)encodeSize, refOffset1);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		// Eight-byte value; together with the fields up to dwVersionMinor it has no length prefix,
		// so any reordering here must be mirrored in unpack.
		iRet = destBuf.writeUInt64(ullRefreshTokenExpireTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		iRet = destBuf.writeUInt8(bLanguage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		iRet = destBuf.writeUInt32(dwVersionMajor);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		iRet = destBuf.writeUInt32(dwVersionMinor);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		// The four device-description strings that follow all share the 128-byte cap, so each may
		// hold up to 127 bytes before its terminator.
		refOffset1 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		{
			int offsetTemp4 = destBuf.getUsedSize();

			int size4 = TdrTypeUtil.cstrlen(szSystemSoftware);
			if (size4 >= 128) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString(szSystemSoftware, size4);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			iRet = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			int encodeSize = destBuf.getUsedSize()-offsetTemp4;
			iRet = destBuf.writeUInt32((uint)encodeSize, refOffset1);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		refOffset1 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		{
			int offsetTemp5 = destBuf.getUsedSize();

			int size5 = TdrTypeUtil.cstrlen(szSystemHardware);
			if (size5 >= 128) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString(szSystemHardware, size5);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			iRet = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			int encodeSize = destBuf.getUsedSize()-offsetTemp5;
			iRet = destBuf.writeUInt32((uint)encodeSize, refOffset1);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		refOffset1 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		{
			int offsetTemp6 = destBuf.getUsedSize();

			int size6 = TdrTypeUtil.cstrlen(szTelecomOper);
			if (size6 >= 128) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString(szTelecomOper, size6);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			iRet = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			int encodeSize = destBuf.getUsedSize()-offsetTemp6;
			iRet = destBuf.writeUInt32((uint)encodeSize, refOffset1);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		refOffset1 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		{
			int offsetTemp7 = destBuf.getUsedSize();

			int size7 = TdrTypeUtil.cstrlen(szNetwork);
			if (size7 >= 128) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString(szNetwork, size7);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			iRet = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			int encodeSize = destBuf.getUsedSize()-offsetTemp7;
			iRet = destBuf.writeUInt32((uint)encodeSize, refOffset1);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		// Screen width, height and density are written as raw four-byte values, with no range
		// checks on either side.
		iRet = destBuf.writeInt32(iScreenWidth);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		iRet = destBuf.writeInt32(iScreenHight);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		iRet = destBuf.writeFloat(fDensity);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		// szUUID has the smallest cap: 64 bytes, so at most 63 bytes before the terminator.
		refOffset1 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		{
			int offsetTemp8 = destBuf.getUsedSize();

			int size8 = TdrTypeUtil.cstrlen(szUUID);
			if (size8 >= 64) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString(szUUID, size8);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			iRet = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			int encodeSize = destBuf.getUsedSize()-offsetTemp8;
			iRet = destBuf.writeUInt32((uint)encodeSize, refOffset1);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		refOffset1 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		{
			int offsetTemp9 = destBuf.getUsedSize();

			int size9 = TdrTypeUtil.cstrlen(szCpuHardware);
			if (size9 >= 128) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString(szCpuHardware, size9);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			iRet = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			int encodeSize = destBuf.getUsedSize()-offsetTemp9;
			iRet = destBuf.writeUInt32((uint)encodeSize, refOffset1);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		// iMemory sits between the CPU string and the two GL strings, breaking up the run of
		// length-prefixed strings.
		iRet = destBuf.writeInt32(iMemory);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		refOffset1 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		{
			int offsetTemp10 = destBuf.getUsedSize();

			int size10 = TdrTypeUtil.cstrlen(szGLRender);
			if (size10 >= 128) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString(szGLRender, size10);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			iRet = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			int encodeSize = destBuf.getUsedSize()-offsetTemp10;
			iRet = destBuf.writeUInt32((uint)encodeSize, refOffset1);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		refOffset1 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		{
			int offsetTemp11 = destBuf.getUsedSize();

			int size11 = TdrTypeUtil.cstrlen(szGLVersion);
			if (size11 >= 128) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString(szGLVersion, size11);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			iRet = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			int encodeSize = destBuf.getUsedSize()-offsetTemp11;
			iRet = destBuf.writeUInt32((uint)encodeSize, refOffset1);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		refOffset1 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		{
			int offsetTemp12 = destBuf.getUsedSize();

			int size12 = TdrTypeUtil.cstrlen(szDeviceId);
			if (size12 >= 128) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString(szDeviceId, size12);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			iRet = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			int encodeSize = destBuf.getUsedSize()-offsetTemp12;
			iRet = destBuf.writeUInt32((uint)encodeSize, refOffset1);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		// Login channel and IP list version are fixed-width and unchecked.
		iRet = destBuf.writeInt32(iLoginChannel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		iRet = destBuf.writeUInt32(dwIPListVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		// szPFKey uses the 512-byte cap like the tokens.
		refOffset1 = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		{
			int offsetTemp13 = destBuf.getUsedSize();

			int size13 = TdrTypeUtil.cstrlen(szPFKey);
			if (size13 >= 512) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
			}
			iRet = destBuf.writeCString(szPFKey, size13);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			iRet = destBuf.writeUInt8(0);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
			int encodeSize = destBuf.getUsedSize()-offsetTemp13;
			iRet = destBuf.writeUInt32((uint)encodeSize, refOffset1);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		// The count byte goes out before the range check below. A count above 5 therefore returns
		// an error after the byte is already in destBuf.
		iRet = destBuf.writeUInt8(bCDNFileVersionNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		// Keeps the loop inside the five-slot CDNFileVersion array.
		if (5 < bCDNFileVersionNum) {
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		// Writes exactly the count's worth of entries with no padding. Example: a count of 2 emits
		// CDNFileVersion[0] and [1], eight bytes in total.
		for (int i=0; i<bCDNFileVersionNum; ++i) {
			iRet = destBuf.writeUInt32(CDNFileVersion[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		// dwProtocolVersion is always present for every accepted version, unlike iRegisterChannel
		// after it.
		iRet = destBuf.writeUInt32(dwProtocolVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		// Skipped for versions 1 to 3, so those layouts end right after dwProtocolVersion.
		if (VERSION_iRegisterChannel <= cutVer) {
			iRet = destBuf.writeInt32(iRegisterChannel);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		// Overwrites the leading word written from dwParaVersion with the effective cutVer,
		// telling unpack which layout follows. It runs only after every field has succeeded.
		iRet = destBuf.writeUInt32(cutVer, refOffset0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		// Reaching here means every write succeeded, so iRet is TDR_NO_ERROR.
		return iRet;
	}
	/// <summary>
	/// Fills this instance from srcBuf starting at its current read position. The cutVer argument
	/// is replaced by the version found in the data, so the caller's value has no effect. On
	/// failure, fields read before the error keep their new values and later ones keep their old
	/// ones.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer) {
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		UInt32 dwMetalibVersion = 0;

		UInt32 dwEncodeSize = 0;


		// Reads the leading word at the buffer's current used offset, where pack stamped the cut
		// version, to choose the layout before any field is decoded.
		iRet = srcBuf.readUInt32(ref dwMetalibVersion, (int)srcBuf.getUsedSize());
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		// Example: a leading word of 0 or 5 fails here with TDR_ERR_NET_CUTVER_INVALID. Values 1
		// through 4 pass.
		if (BASEVERSION > dwMetalibVersion || dwMetalibVersion > CURRVERSION) {
			return TdrError.ErrorType.TDR_ERR_NET_CUTVER_INVALID;
		}
		// With the range check above already rejecting anything below BASEVERSION, this branch
		// cannot be reached with the current constants.
		if (BASEVERSION > dwMetalibVersion) {
			return TdrError.ErrorType.TDR_ERR_CUTVER_CONFILICT;
		}
		// From here on the wire's version, not the argument, decides whether iRegisterChannel is
		// read.
		cutVer = dwMetalibVersion;

		// pack's layout has one leading word before the szPf length, so this read takes that same
		// word. After a round trip dwParaVersion holds the cut version pack stamped, not the
		// sender's dwParaVersion.
		iRet = srcBuf.readUInt32(ref dwParaVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		// Each string begins with its encoded length, which counts the terminating zero.
		iRet = srcBuf.readUInt32(ref dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		// Rejects a length that claims more bytes than remain in the input, before any string
		// bytes are copied.
		if (dwEncodeSize > srcBuf.getLeftSize()) {
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		// The length may equal the array's capacity, because the encoded size already includes the
		// terminator. Example: 256 is accepted for szPf and 257 is refused.
		if (dwEncodeSize > szPf.GetLength(0)) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		// A zero length cannot hold the mandatory terminator, so it is refused. The check also
		// keeps the index dwEncodeSize-1 below from going negative.
		if (1 > dwEncodeSize) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		// Copies exactly dwEncodeSize bytes into the existing array, which must already exist
		// since it is passed by reference and not reallocated here.
		iRet = srcBuf.readCString(ref szPf, (int)dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		// The last copied byte must be the terminator pack appended; otherwise the string is
		// treated as malformed.
		if (0 != szPf[dwEncodeSize-1]) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		{
			// Rejects embedded zeros. Example: length 4 with bytes a, 0, b, 0 gives cstrlen 1, and
			// 1 + 1 is not 4, so TDR_ERR_STR_LEN_CONFLICT is returned.
			uint nsize0 = (uint)TdrTypeUtil.cstrlen(szPf);
			if (nsize0 + 1 != dwEncodeSize) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
		}

		// bPlatformID is a single byte between szPf and the access token.
		iRet = srcBuf.readUInt8(ref bPlatformID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		// The access token goes through the same length, capacity, terminator and embedded-zero
		// checks as szPf, against its 512-byte array.
		iRet = srcBuf.readUInt32(ref dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (dwEncodeSize > srcBuf.getLeftSize()) {
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if (dwEncodeSize > szAccessToken.GetLength(0)) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > dwEncodeSize) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		iRet = srcBuf.readCString(ref szAccessToken, (int)dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (0 != szAccessToken[dwEncodeSize-1]) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		{
			uint nsize0 = (uint)TdrTypeUtil.cstrlen(szAccessToken);
			if (nsize0 + 1 != dwEncodeSize) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
		}

		// The pay token is checked the same way against its own 512-byte array.
		iRet = srcBuf.readUInt32(ref dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (dwEncodeSize > srcBuf.getLeftSize()) {
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if (dwEncodeSize > szPayToken.GetLength(0)) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > dwEncodeSize) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		iRet = srcBuf.readCString(ref szPayToken, (int)dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (0 != szPayToken[dwEncodeSize-1]) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		{
			uint nsize0 = (uint)TdrTypeUtil.cstrlen(szPayToken);
			if (nsize0 + 1 != dwEncodeSize) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
		}
		{
			// The player ID is decoded with the wire version, matching the cutVer pack passed it.
			iRet = stPlayerID.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		// dwLoginCount is read as a plain four-byte value before the refresh token's length
		// prefix.
		iRet = srcBuf.readUInt32(ref dwLoginCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		iRet = srcBuf.readUInt32(ref dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (dwEncodeSize > srcBuf.getLeftSize()) {
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if (dwEncodeSize > szRefreshToken.GetLength(0)) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > dwEncodeSize) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		iRet = srcBuf.readCString(ref szRefreshToken, (int)dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (0 != szRefreshToken[dwEncodeSize-1]) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		{
			uint nsize0 = (uint)TdrTypeUtil.cstrlen(szRefreshToken);
			if (nsize0 + 1 != dwEncodeSize) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
		}

		// The fixed-width run from the expire time through dwVersionMinor is read in pack's order
		// with no validation.
		iRet = srcBuf.readUInt64(ref ullRefreshTokenExpireTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		iRet = srcBuf.readUInt8(ref bLanguage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		iRet = srcBuf.readUInt32(ref dwVersionMajor);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		iRet = srcBuf.readUInt32(ref dwVersionMinor);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		// The four 128-byte device strings are validated the same way as szPf, each against its
		// own array length.
		iRet = srcBuf.readUInt32(ref dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (dwEncodeSize > srcBuf.getLeftSize()) {
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if (dwEncodeSize > szSystemSoftware.GetLength(0)) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > dwEncodeSize) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		iRet = srcBuf.readCString(ref szSystemSoftware, (int)dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (0 != szSystemSoftware[dwEncodeSize-1]) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		{
			uint nsize0 = (uint)TdrTypeUtil.cstrlen(szSystemSoftware);
			if (nsize0 + 1 != dwEncodeSize) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
		}

		iRet = srcBuf.readUInt32(ref dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (dwEncodeSize > srcBuf.getLeftSize()) {
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if (dwEncodeSize > szSystemHardware.GetLength(0)) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > dwEncodeSize) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		iRet = srcBuf.readCString(ref szSystemHardware, (int)dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (0 != szSystemHardware[dwEncodeSize-1]) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		{
			uint nsize0 = (uint)TdrTypeUtil.cstrlen(szSystemHardware);
			if (nsize0 + 1 != dwEncodeSize) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
		}

		iRet = srcBuf.readUInt32(ref dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (dwEncodeSize > srcBuf.getLeftSize()) {
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if (dwEncodeSize > szTelecomOper.GetLength(0)) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > dwEncodeSize) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		iRet = srcBuf.readCString(ref szTelecomOper, (int)dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (0 != szTelecomOper[dwEncodeSize-1]) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		{
			uint nsize0 = (uint)TdrTypeUtil.cstrlen(szTelecomOper);
			if (nsize0 + 1 != dwEncodeSize) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
		}

		iRet = srcBuf.readUInt32(ref dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (dwEncodeSize > srcBuf.getLeftSize()) {
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if (dwEncodeSize > szNetwork.GetLength(0)) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > dwEncodeSize) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		iRet = srcBuf.readCString(ref szNetwork, (int)dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (0 != szNetwork[dwEncodeSize-1]) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		{
			uint nsize0 = (uint)TdrTypeUtil.cstrlen(szNetwork);
			if (nsize0 + 1 != dwEncodeSize) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
		}

		// The screen size and density values are accepted as read.
		iRet = srcBuf.readInt32(ref iScreenWidth);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		iRet = srcBuf.readInt32(ref iScreenHight);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		iRet = srcBuf.readFloat(ref fDensity);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		// szUUID's length may be at most 64, its array's capacity.
		iRet = srcBuf.readUInt32(ref dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (dwEncodeSize > srcBuf.getLeftSize()) {
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if (dwEncodeSize > szUUID.GetLength(0)) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > dwEncodeSize) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		iRet = srcBuf.readCString(ref szUUID, (int)dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (0 != szUUID[dwEncodeSize-1]) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		{
			uint nsize0 = (uint)TdrTypeUtil.cstrlen(szUUID);
			if (nsize0 + 1 != dwEncodeSize) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
		}

		iRet = srcBuf.readUInt32(ref dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (dwEncodeSize > srcBuf.getLeftSize()) {
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if (dwEncodeSize > szCpuHardware.GetLength(0)) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > dwEncodeSize) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		iRet = srcBuf.readCString(ref szCpuHardware, (int)dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (0 != szCpuHardware[dwEncodeSize-1]) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		{
			uint nsize0 = (uint)TdrTypeUtil.cstrlen(szCpuHardware);
			if (nsize0 + 1 != dwEncodeSize) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
		}

		// iMemory is read between the CPU string and the GL renderer string, mirroring pack.
		iRet = srcBuf.readInt32(ref iMemory);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		iRet = srcBuf.readUInt32(ref dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (dwEncodeSize > srcBuf.getLeftSize()) {
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if (dwEncodeSize > szGLRender.GetLength(0)) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > dwEncodeSize) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		iRet = srcBuf.readCString(ref szGLRender, (int)dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (0 != szGLRender[dwEncodeSize-1]) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		{
			uint nsize0 = (uint)TdrTypeUtil.cstrlen(szGLRender);
			if (nsize0 + 1 != dwEncodeSize) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
		}

		iRet = srcBuf.readUInt32(ref dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (dwEncodeSize > srcBuf.getLeftSize()) {
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if (dwEncodeSize > szGLVersion.GetLength(0)) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > dwEncodeSize) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		iRet = srcBuf.readCString(ref szGLVersion, (int)dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (0 != szGLVersion[dwEncodeSize-1]) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		{
			uint nsize0 = (uint)TdrTypeUtil.cstrlen(szGLVersion);
			if (nsize0 + 1 != dwEncodeSize) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
		}

		iRet = srcBuf.readUInt32(ref dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (dwEncodeSize > srcBuf.getLeftSize()) {
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if (dwEncodeSize > szDeviceId.GetLength(0)) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > dwEncodeSize) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		iRet = srcBuf.readCString(ref szDeviceId, (int)dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (0 != szDeviceId[dwEncodeSize-1]) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		{
			uint nsize0 = (uint)TdrTypeUtil.cstrlen(szDeviceId);
			if (nsize0 + 1 != dwEncodeSize) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
		}

		// The login channel and IP list version are read unchecked before szPFKey.
		iRet = srcBuf.readInt32(ref iLoginChannel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		iRet = srcBuf.readUInt32(ref dwIPListVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		iRet = srcBuf.readUInt32(ref dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (dwEncodeSize > srcBuf.getLeftSize()) {
			return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}
		if (dwEncodeSize > szPFKey.GetLength(0)) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > dwEncodeSize) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		iRet = srcBuf.readCString(ref szPFKey, (int)dwEncodeSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}
		if (0 != szPFKey[dwEncodeSize-1]) {
			return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		{
			uint nsize0 = (uint)TdrTypeUtil.cstrlen(szPFKey);
			if (nsize0 + 1 != dwEncodeSize) {
				return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
			}
		}

		// The count is read first, and no entries are read until it passes the bound below.
		iRet = srcBuf.readUInt8(ref bCDNFileVersionNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		// Rejects counts above 5 before the loop could index past the array. Entries beyond the
		// count keep whatever values they held before this call.
		if (5 < bCDNFileVersionNum) {
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		// Example: a count of 3 reads twelve bytes into CDNFileVersion[0] to [2] and leaves [3]
		// and [4] untouched.
		for (int i=0; i<bCDNFileVersionNum; ++i) {
			iRet = srcBuf.readUInt32(ref CDNFileVersion[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		}

		// Read for every accepted version, mirroring pack.
		iRet = srcBuf.readUInt32(ref dwProtocolVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
			return iRet;
		}

		// Only version 4 data carries this field, so it is read only when the stamped version is
		// at least VERSION_iRegisterChannel.
		if (VERSION_iRegisterChannel <= cutVer) {
			iRet = srcBuf.readInt32(ref iRegisterChannel);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) {
				return iRet;
			}
		} else {
			// Older layouts have no register channel, so it is reset to 0 rather than left holding
			// a value from an earlier unpack into this instance.
			iRegisterChannel = 0;
		}


		// Here iRet is TDR_NO_ERROR, since every failing step returned early.
		return iRet;
	}
}
}
