/*
 * Defines three records that the tsf4g_tdr_csharp library writes to a TdrWriteBuf and reads back
 * from a TdrReadBuf. Each pack writes its fields in a fixed order, and the matching unpack reads
 * them in the same order. Both stop at the first result other than TDR_NO_ERROR and return it, so
 * earlier fields stay written or read. VehicleSkillActivityInfo nests up to 50
 * ActivityVehicleSkillInfo entries, each nesting up to two VehicleSkill entries, and passes its
 * normalized cutVer down the chain. CSMsgHead is a flat header of six integers.
 */
namespace Protocol
{
    /// <summary>
    /// Holds one vehicle id and up to two skills; bSkillNum says how many of the astSkill slots are
    /// meaningful.
    /// </summary>
    public class ActivityVehicleSkillInfo
    {
        public ActivityVehicleSkillInfo()
        {
            // Both slots are allocated here so that unpack can call astSkill[i].unpack without
            // creating objects; pack and unpack only touch the first bSkillNum of them.
            astSkill = new VehicleSkill[2];
            for (int i = 0; i < 2; ++i) {
                    astSkill[i] = new VehicleSkill();
            }
        }

        /// <summary>
        /// Both bounds are 7, so after normalization only a cutVer of 0 or of 7 and above is
        /// accepted.
        /// </summary>
        public static readonly uint BASEVERSION = 7;
        public static readonly uint CURRVERSION = 7;

        /// <summary>
        /// Does no work and always returns TDR_NO_ERROR.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType construct()
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            return terr;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            // A cutVer of 0, or one above CURRVERSION, means the current version. For example, 9
            // becomes 7, while 3 stays 3 and then fails the BASEVERSION check.
            if ((0 == cutVer) || (CURRVERSION < cutVer)) {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // The wire layout is a 4-byte vehicle id, a 1-byte count, then that many skill
            // records.
            terr = destBuf.writeUInt32(dwVehicleID);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            terr = destBuf.writeUInt8(bSkillNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            // The limit 2 matches the array length. The count byte is already in destBuf when this
            // check fails, for example with bSkillNum 3.
            if ((2) < bSkillNum)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }

            // The loop passes the normalized cutVer on, so every nested skill uses the same
            // version as this record.
            for (int i = 0;i < bSkillNum; ++i) {
                terr = astSkill[i].pack(ref destBuf, cutVer);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                {
                    return terr;
                }
            }


            return terr;
        }

        /// <summary>
        /// Must read in exactly the order pack writes, or every later field is misread.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            terr = srcBuf.readUInt32(ref dwVehicleID);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            terr = srcBuf.readUInt8(ref bSkillNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            // The count is checked only after it has been stored. A value such as 5 stays in
            // bSkillNum when this error is returned, but the check keeps the loop from indexing
            // past astSkill.
            if ((2) < bSkillNum)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }

            for (int i = 0;i < bSkillNum; ++i) {
                terr = astSkill[i].unpack(ref srcBuf, cutVer);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                {
                    return terr;
                }
            }


            return terr;
        }


        public uint dwVehicleID;
        /// <summary>
        /// Number of valid entries in astSkill. pack and unpack succeed only for 0 to 2.
        /// </summary>
        public byte bSkillNum;
        public VehicleSkill[] astSkill;
    }

    /// <summary>
    /// Holds a begin and end value plus up to 50 per-vehicle skill entries.
    /// </summary>
    public class VehicleSkillActivityInfo
    {
        public VehicleSkillActivityInfo()
        {
            // Each of the 50 entries allocates its own two VehicleSkill objects, so one instance
            // builds 100 skill objects up front.
            astActivityVehicleSkillInfo = new ActivityVehicleSkillInfo[50];
            for (int i = 0; i < 50; ++i) {
                    astActivityVehicleSkillInfo[i] = new ActivityVehicleSkillInfo();
            }
        }

        /// <summary>
        /// Uses the same version bounds as ActivityVehicleSkillInfo, so a cutVer that passes here
        /// also passes in each nested entry.
        /// </summary>
        public static readonly uint BASEVERSION = 7;
        public static readonly uint CURRVERSION = 7;

        public tsf4g_tdr_csharp.TdrError.ErrorType construct()
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            return terr;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if ((0 == cutVer) || (CURRVERSION < cutVer)) {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // The wire layout is begin, end (4 bytes each), a 1-byte vehicle count, then the
            // entries in array order.
            terr = destBuf.writeUInt32(dwBeginDateTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            terr = destBuf.writeUInt32(dwEndDateTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            terr = destBuf.writeUInt8(bVehicleNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            // The limit 50 matches the array length. The count byte has already been written when
            // this returns.
            if ((50) < bVehicleNum)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }

            // Packs only the first bVehicleNum entries, and each packs only its own first
            // bSkillNum skills.
            for (int i = 0;i < bVehicleNum; ++i) {
                terr = astActivityVehicleSkillInfo[i].pack(ref destBuf, cutVer);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                {
                    return terr;
                }
            }


            return terr;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            // Reads the same sequence pack writes: begin, end, count, then entries.
            terr = srcBuf.readUInt32(ref dwBeginDateTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            terr = srcBuf.readUInt32(ref dwEndDateTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            terr = srcBuf.readUInt8(ref bVehicleNum);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            // bVehicleNum keeps an out-of-range value when this error returns, but no entry is
            // read.
            if ((50) < bVehicleNum)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
            }

            // If a nested unpack fails, the entries before it keep their new values and the later
            // ones keep whatever they held before.
            for (int i = 0;i < bVehicleNum; ++i) {
                terr = astActivityVehicleSkillInfo[i].unpack(ref srcBuf, cutVer);
                if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr)
                {
                    return terr;
                }
            }


            return terr;
        }


        /// <summary>
        /// Both times are copied as raw 32-bit values; neither method converts them or checks that
        /// begin precedes end.
        /// </summary>
        public uint dwBeginDateTime;
        public uint dwEndDateTime;
        public byte bVehicleNum;
        public ActivityVehicleSkillInfo[] astActivityVehicleSkillInfo;
    }

    /// <summary>
    /// A fixed-layout header of six fields, 4, 4, 4, 2, 2 and 4 bytes wide, so 20 bytes in all,
    /// with no arrays or counts.
    /// </summary>
    public class CSMsgHead
    {
        public CSMsgHead()
        {
        }

        /// <summary>
        /// Version 1 is the only one accepted after normalization; a cutVer of 0 or above 1 becomes
        /// 1.
        /// </summary>
        public static readonly uint BASEVERSION = 1;
        public static readonly uint CURRVERSION = 1;

        public tsf4g_tdr_csharp.TdrError.ErrorType construct()
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            return terr;
        }

        public tsf4g_tdr_csharp.TdrError.ErrorType pack(ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if ((0 == cutVer) || (CURRVERSION < cutVer)) {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer) {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // dwMsgLen is written exactly as stored. pack does not compute it from the body, so
            // the caller must set it before packing.
            terr = destBuf.writeUInt32(dwMsgLen);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            terr = destBuf.writeUInt32(dwUID);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            terr = destBuf.writeUInt32(dwSessionID);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            // The two 16-bit fields sit between the 32-bit ones, so a reader using a different
            // order or width misreads every later field.
            terr = destBuf.writeUInt16(wMsgID);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            terr = destBuf.writeUInt16(wMsgSeq);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            terr = destBuf.writeUInt32(dwClientTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }


            return terr;
        }

        /// <summary>
        /// Mirrors pack field by field. On failure, the fields read before the error already hold
        /// new values.
        /// </summary>
        public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
        {
            tsf4g_tdr_csharp.TdrError.ErrorType terr = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;

            if ((0 == cutVer) || (CURRVERSION < cutVer))
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            // The length is read but not compared with the buffer size here; any such check is
            // left to the caller.
            terr = srcBuf.readUInt32(ref dwMsgLen);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            terr = srcBuf.readUInt32(ref dwUID);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            terr = srcBuf.readUInt32(ref dwSessionID);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            terr = srcBuf.readUInt16(ref wMsgID);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            terr = srcBuf.readUInt16(ref wMsgSeq);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }

            terr = srcBuf.readUInt32(ref dwClientTime);
            if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != terr) {
                return terr;
            }


            return terr;
        }


        /// <summary>
        /// Set before pack; after unpack it holds whatever length the sender wrote.
        /// </summary>
        public uint dwMsgLen;
        public uint dwUID;
        public uint dwSessionID;
        public ushort wMsgID;
        public ushort wMsgSeq;
        public uint dwClientTime;
    }
}
