/*
 * Serializes a team-detail reply. It holds a nested PromptInfo, the caller's team, rank, car and
 * score, a count of ranking items, the team id for that ranking, and up to sixteen
 * STMatchClientPlayerRankItem entries. pack and unpack walk the fields in declaration order. The
 * layout after the nested result is two bytes for wMyTeamID, four each for the three dwMy values
 * and dwPlayerRankNum, two for wPlayerRankTeamID, then the items. Both methods clamp cutVer first
 * and return the first non-success code, so the fields after it are left unwritten or unread.
 */
using tsf4g_tdr_csharp;


namespace Protocol
{
    public class CSResGetMatchTeamDetailsPara
    {
        public PromptInfo stResultInfo;
        public ushort wMyTeamID;
        public uint dwMyRank;
        public uint dwMyCarID;
        public uint dwMyScore;
        /// <summary>
        /// The unsigned 32-bit count of astPlayerRankItem entries on the wire; only 0 to 16 pass
        /// the checks in pack and unpack.
        /// </summary>
        public uint dwPlayerRankNum;
        /// <summary>
        /// Sits between the count and the array it counts, so the item bytes do not start straight
        /// after dwPlayerRankNum.
        /// </summary>
        public ushort wPlayerRankTeamID;
        public STMatchClientPlayerRankItem[] astPlayerRankItem;

        /// <summary>
        /// Allocates stResultInfo and all sixteen rank items, so the loops can call pack or unpack
        /// on any index below a valid count.
        /// </summary>
        public CSResGetMatchTeamDetailsPara() {
            stResultInfo = new PromptInfo();
            astPlayerRankItem = new STMatchClientPlayerRankItem[16];
            for (int i = 0;i<16;i++) {
                astPlayerRankItem[i]=new STMatchClientPlayerRankItem();
            }
        }

        public static readonly uint BASEVERSION = 1;
        public static readonly uint CURRVERSION = 1;

        /// <summary>
        /// Leaves every field and the preallocated items unchanged, and returns TDR_NO_ERROR.
        /// </summary>
        public TdrError.ErrorType construct()
        {
            TdrError.ErrorType result = TdrError.ErrorType.TDR_NO_ERROR;

            return result;
        }

        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
        {
            TdrError.ErrorType result = TdrError.ErrorType.TDR_NO_ERROR;

            //
            // 版本截断
            //
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }


            // stResultInfo
            {
                // The nested result comes first on the wire, and PromptInfo's own pack decides its
                // size.
                result = stResultInfo.pack(ref destBuf, cutVer);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // wMyTeamID
            {
                result = destBuf.writeUInt16(wMyTeamID);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // dwMyRank
            {
                result = destBuf.writeUInt32(dwMyRank);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // dwMyCarID
            {
                result = destBuf.writeUInt32(dwMyCarID);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // dwMyScore
            {
                result = destBuf.writeUInt32(dwMyScore);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // dwPlayerRankNum
            {
                result = destBuf.writeUInt32(dwPlayerRankNum);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // wPlayerRankTeamID
            {
                result = destBuf.writeUInt16(wPlayerRankTeamID);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // astPlayerRankItem
            {
                // The comparison is done on uint before any cast, so a huge value such as
                // 4000000000 is rejected here rather than turning negative in the int cast below.
                // By this point all scalar fields have already been written.
                if (16 < dwPlayerRankNum)
                {
                    return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
                }

                // The cast cannot overflow because the check above caps the count at 16; a count
                // of 16 packs items 0 through 15.
                for (int i = 0; i < (int)dwPlayerRankNum; ++i)
                {
                    result = astPlayerRankItem[i].pack(ref destBuf, cutVer);

                    if (TdrError.ErrorType.TDR_NO_ERROR != result)
                    {
                        return result;
                    }
                }
            }


            return result;
        }

        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
        {
            TdrError.ErrorType result = TdrError.ErrorType.TDR_NO_ERROR;

            //
            // 版本截断
            //
            if (0 == cutVer || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }


            // stResultInfo
            {
                result = stResultInfo.unpack(ref srcBuf, cutVer);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // wMyTeamID
            {
                result = srcBuf.readUInt16(ref wMyTeamID);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // dwMyRank
            {
                result = srcBuf.readUInt32(ref dwMyRank);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // dwMyCarID
            {
                result = srcBuf.readUInt32(ref dwMyCarID);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // dwMyScore
            {
                result = srcBuf.readUInt32(ref dwMyScore);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // dwPlayerRankNum
            {
                // Read as four bytes. Any value is accepted here, and it is bounded only after
                // wPlayerRankTeamID has also been read.
                result = srcBuf.readUInt32(ref dwPlayerRankNum);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // wPlayerRankTeamID
            {
                result = srcBuf.readUInt16(ref wPlayerRankTeamID);

                if (TdrError.ErrorType.TDR_NO_ERROR != result)
                {
                    return result;
                }
            }

            // astPlayerRankItem
            {
                // Rejects an incoming count above 16, which would index past the fixed array. The
                // error comes after all scalar fields were read, and they keep the values just
                // read.
                if (16 < dwPlayerRankNum)
                {
                    return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
                }

                for (int i = 0; i < (int)dwPlayerRankNum; ++i)
                {
                    // Items at or past dwPlayerRankNum are not touched, so a reused object keeps
                    // earlier ranking data in those slots.
                    result = astPlayerRankItem[i].unpack(ref srcBuf, cutVer);

                    if (TdrError.ErrorType.TDR_NO_ERROR != result)
                    {
                        return result;
                    }
                }
            }


            return result;
        }


    };
}
