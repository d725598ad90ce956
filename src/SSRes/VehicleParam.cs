/*
 * Holds one vehicle parameter record as public fields and converts it to and from three forms: a
 * binary layout with length-prefixed strings (pack and unpack), a binary layout with fixed-width
 * strings that only load reads, and an indented text dump (visualize). Each overload that takes a
 * raw byte[] checks the buffer, wraps it in a TdrWriteBuf, TdrReadBuf or TdrVisualBuf, and hands
 * off to the overload that handles every field in one fixed declaration order. Every step returns
 * a TdrError code, and the first code other than TDR_NO_ERROR is returned at once. The only state
 * involved is the instance's own fields, which the read methods overwrite in place.
 */
namespace SSRes
{
    using System;
    using System.Security.Cryptography;
    using tsf4g_tdr_csharp;
    /// <summary>
    /// Mutable record. The constructor sizes every array, and pack, unpack, load and visualize then
    /// use those sizes through hard-coded loop counts and string limits. A reader fills an existing
    /// instance rather than creating a new one, so one object can be reused across several unpack
    /// or load calls.
    /// </summary>
    public class VehicleParam: tsf4g_csharp_interface
    {
        /// <summary>
        /// First field in every layout. pack writes it with writeInt32 and both readers read it
        /// with readInt32 before anything else.
        /// </summary>
        public int iVehicleID;
        /// <summary>
        /// Written and read as unsigned 8-bit values and printed in hex by visualize; the next
        /// field uses the same treatment.
        /// </summary>
        public byte bAccelerationCurveID;
        public byte bWinAccelCurveID;
        /// <summary>
        /// The fourteen float fields from here through fWinAccelCoef are written and read back to
        /// back in declaration order, so inserting or moving one changes the offset of every later
        /// field in every layout.
        /// </summary>
        public float fInitialSpeed;
        public float fDamping;
        public float fBounciness;
        public float fMass;
        public float fMassBar;
        public float fCollisionSpeed;
        public float fMaxCollisionStayTime;
        public float fChangeSubTrackMaxSpeed;
        public float fChangeSubTrackMinSpeed;
        public float fJumpSpeed;
        public float fJumpCD;
        public float fGravity;
        public float fTankCapacity;
        public float fWinAccelCoef;
        /// <summary>
        /// Zero-terminated byte buffer with a capacity of 16. pack accepts at most 15 characters so
        /// the terminator fits, unpack accepts a length prefix from 1 to 16 including the
        /// terminator, and load always reads exactly 16 bytes.
        /// </summary>
        public byte[] szName;
        /// <summary>
        /// Same string rules as szName with a capacity of 32: at most 31 characters when packing, a
        /// prefix of at most 32 when unpacking, and exactly 32 bytes when loading.
        /// </summary>
        public byte[] szResName;
        /// <summary>
        /// Same string rules with a capacity of 256: at most 255 characters when packing, a prefix
        /// of at most 256 when unpacking, and exactly 256 bytes when loading.
        /// </summary>
        public byte[] szDesc;
        /// <summary>
        /// Signed byte, written with writeInt8. visualize prints it with the same hex format as the
        /// unsigned bytes, and .NET hex formatting of a signed byte uses its two's-complement bits,
        /// so a value of -1 shows as 0xff.
        /// </summary>
        public sbyte chRate;
        public int iActiveHoner;
        public int iTrophy;
        public int iGold;
        /// <summary>
        /// These four int arrays always hold 4 entries in every layout. Each loop runs exactly 4
        /// times, whatever the array's actual length.
        /// </summary>
        public int[] EnhanceGold;
        public int[] SuccessRate;
        public int[] RefundGold;
        public int[] EnhanceTrophy;
        /// <summary>
        /// Sits between the four int arrays and szLogo in every layout, so the reader must take it
        /// as one unsigned byte before it reaches the logo string.
        /// </summary>
        public byte bOpenRefitSuccessRate;
        /// <summary>
        /// Follows the same string rules as szName, with a capacity of 16 bytes.
        /// </summary>
        public byte[] szLogo;
        public byte bCanUpgrade;
        public int iUpgradeGold;
        public int iUpgradeTrophy;
        public int iGoldLevelLimit;
        public int iGoldAchievementID;
        public int iGoldAchievementLevel;
        /// <summary>
        /// These twelve arrays from here through HPBar hold 5 entries each. All except HP are
        /// floats, and each is written and read as a complete block of 5 before the next array
        /// begins.
        /// </summary>
        public float[] AccelCoef;
        public float[] AccelCoefShow;
        public float[] AccelCoefBar;
        public float[] MaxSpeed;
        public float[] MaxSpeedShow;
        public float[] MaxSpeedBar;
        public float[] GasConsumSpeed;
        public float[] GasConsumSpeedShow;
        public float[] GasConsumSpeedBar;
        /// <summary>
        /// The only ushort array. It is written with writeUInt16 and read with readUInt16 while its
        /// neighbours use float calls, and visualize prints it with a decimal format instead of the
        /// general float format.
        /// </summary>
        public ushort[] HP;
        public float[] HPShow;
        public float[] HPBar;

        /// <summary>
        /// Allocates every array at the size that the pack, unpack and load loops and string limits
        /// assume. If a field is later replaced with a shorter array, the fixed loops index past
        /// its end and throw IndexOutOfRangeException; a longer array keeps its extra entries out
        /// of every layout.
        /// </summary>
        public VehicleParam()
        {
            szName = new byte[16];
            szResName = new byte[32];
            szDesc = new byte[256];
            EnhanceGold = new int[4];
            SuccessRate = new int[4];
            RefundGold = new int[4];
            EnhanceTrophy = new int[4];
            szLogo = new byte[16];
            AccelCoef = new float[5];
            AccelCoefShow = new float[5];
            AccelCoefBar = new float[5];
            MaxSpeed = new float[5];
            MaxSpeedShow = new float[5];
            MaxSpeedBar = new float[5];
            GasConsumSpeed = new float[5];
            GasConsumSpeedShow = new float[5];
            GasConsumSpeedBar = new float[5];
            HP = new ushort[5];
            HPShow = new float[5];
            HPBar = new float[5];
        }

        /// <summary>
        /// Both version constants are 1. After the clamp in pack, unpack and load, cutVer always
        /// ends up as 1, so the TDR_ERR_CUTVER_TOO_SMALL branch is only reachable if the constants
        /// are changed so that they differ.
        /// </summary>
        public static readonly uint BASEVERSION = 1;
        public static readonly uint CURRVERSION = 1;
        /// <summary>
        /// Returns TDR_NO_ERROR without touching any field, so calling it does not reset a reused
        /// instance to defaults.
        /// </summary>
        public TdrError.ErrorType construct()
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            return ret;
        }

        /// <summary>
        /// Convenience entry point that serializes into a caller-supplied array. size caps how many
        /// bytes the write buffer may use, and on success usedSize reports how many it did use.
        /// </summary>
        public TdrError.ErrorType pack(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
        {
            // Rejects a null or empty array and a size larger than the array. A smaller size is
            // allowed and limits the space: for example, with a 100-byte array, size 120 fails
            // here, while size 80 gives pack only 80 bytes to work with.
            if (buffer == null || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
            {
                return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            // The write buffer is built over the caller's array through ref, and the call below
            // writes every field into it in order.
            TdrWriteBuf destBuf = new TdrWriteBuf(ref buffer, size);
            TdrError.ErrorType ret = pack(ref destBuf, cutVer);
            // buffer and usedSize are updated only on success. After a failure, usedSize keeps
            // whatever value the caller passed in, even though some bytes may already have been
            // written.
            if (TdrError.ErrorType.TDR_NO_ERROR == ret)
            {
                // Reassigns the caller's reference to the start of the write buffer's storage, so
                // after the call the caller should use the returned buffer together with usedSize.
                buffer = destBuf.getBeginPtr();
                usedSize = destBuf.getUsedSize();
            }

            return ret;
        }

        /// <summary>
        /// Writes the record in a fixed order that unpack mirrors exactly. Any change to the order,
        /// to a field's type or to a count has to be made in both methods and in load, or the
        /// readers will misread every later field.
        /// </summary>
        public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

            // Maps 0 or any value above CURRVERSION to CURRVERSION. For example, 0 becomes 1 and 7
            // becomes 1, while 1 stays 1.
            if (cutVer == 0 || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }

            // Guards against a version below the oldest supported layout. With the current
            // constants the clamp above already makes cutVer 1, so this check passes.
            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }

            // Each write returns at the first error. Because earlier fields are already in destBuf
            // by then, a failed pack leaves a partial record that the wrapper does not report
            // through usedSize.
            ret = destBuf.writeInt32(iVehicleID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt8(bAccelerationCurveID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeUInt8(bWinAccelCurveID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeFloat(fInitialSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeFloat(fDamping);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeFloat(fBounciness);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeFloat(fMass);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeFloat(fMassBar);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeFloat(fCollisionSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeFloat(fMaxCollisionStayTime);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeFloat(fChangeSubTrackMaxSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeFloat(fChangeSubTrackMinSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeFloat(fJumpSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeFloat(fJumpCD);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeFloat(fGravity);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeFloat(fTankCapacity);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeFloat(fWinAccelCoef);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // Each string is stored as a 4-byte length slot followed by its bytes and a zero
            // terminator. The offset of the slot is saved first so the slot can be filled in once
            // the real length is known.
            int usedForSzName = destBuf.getUsedSize();
            // Reserves room for the length slot before the string bytes, which moves the used size
            // forward by 4 without a value being decided yet.
            ret = destBuf.reserve(4);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // Marks where the string bytes start, so the byte count below includes only the
            // characters and terminator and not the 4-byte slot.
            int startForSzName = destBuf.getUsedSize();
            int szNameLength = TdrTypeUtil.cstrlen(szName);
            // The length returned by cstrlen must leave room for a terminator within the 16-byte
            // field. 15 characters pass and take 16 bytes on the wire, while 16 characters return
            // TDR_ERR_STR_LEN_TOO_BIG before anything is written for this string.
            if (szNameLength >= 16)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            // Writes only the szNameLength characters and not the whole 16-byte array, so the
            // packed size tracks the actual text.
            ret = destBuf.writeCString(szName, szNameLength);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                 return ret;
            }
            // The terminator is written separately so that it is counted in the length prefix.
            // unpack relies on this, because it requires the last byte it reads to be zero.
            ret = destBuf.writeUInt8(0);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            } 
            // The byte count of characters plus terminator. For "Car" it is 3 + 1 = 4, and for an
            // empty string it is 0 + 1 = 1, which is the smallest value unpack accepts.
            uint lenForSzName = (uint)(destBuf.getUsedSize() - startForSzName);
            // Writes the count into the slot saved at usedForSzName instead of appending it, so
            // the prefix ends up in front of the string bytes it describes.
            ret = destBuf.writeUInt32(lenForSzName, usedForSzName);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // szResName uses the same reserve, write and back-fill steps as szName, with a 32-byte
            // capacity, so at most 31 characters are allowed.
            int usedForSzResName = destBuf.getUsedSize();
            ret = destBuf.reserve(4);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            int startForSzResName = destBuf.getUsedSize();
            int szResNameLength = TdrTypeUtil.cstrlen(szResName);
            // A 31-character name packs to a prefix of 32, which is the largest value unpack
            // accepts for this field.
            if (szResNameLength >= 32)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            ret = destBuf.writeCString(szResName, szResNameLength);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                 return ret;
            }
            ret = destBuf.writeUInt8(0);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            } 
            uint lenForSzResName = (uint)(destBuf.getUsedSize() - startForSzResName);
            ret = destBuf.writeUInt32(lenForSzResName, usedForSzResName);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // szDesc uses the same length-prefixed scheme with a 256-byte capacity.
            int usedForSzDesc = destBuf.getUsedSize();
            ret = destBuf.reserve(4);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            int startForSzDesc = destBuf.getUsedSize();
            int szDescLength = TdrTypeUtil.cstrlen(szDesc);
            // Allows at most 255 characters. For example, 255 characters pack to a prefix of 256,
            // while 256 characters fail here.
            if (szDescLength >= 256)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            ret = destBuf.writeCString(szDesc, szDescLength);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                 return ret;
            }
            ret = destBuf.writeUInt8(0);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            } 
            uint lenForSzDesc = (uint)(destBuf.getUsedSize() - startForSzDesc);
            ret = destBuf.writeUInt32(lenForSzDesc, usedForSzDesc);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // chRate comes right after the three strings and is written as a signed byte, so its
            // bit pattern is kept for negative values.
            ret = destBuf.writeInt8(chRate);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeInt32(iActiveHoner);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeInt32(iTrophy);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeInt32(iGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            
            // Each of the four int arrays is written as exactly 4 values with no count in front of
            // it. The reader therefore depends on the same constant 4 rather than on anything
            // stored in the data.
            for (int i0 = 0; i0 < 4; ++i0)
            {
                ret = destBuf.writeInt32(EnhanceGold[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            
            for (int i0 = 0; i0 < 4; ++i0)
            {
                ret = destBuf.writeInt32(SuccessRate[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            
            for (int i0 = 0; i0 < 4; ++i0)
            {
                ret = destBuf.writeInt32(RefundGold[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            
            for (int i0 = 0; i0 < 4; ++i0)
            {
                ret = destBuf.writeInt32(EnhanceTrophy[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            // bOpenRefitSuccessRate sits between the int arrays and szLogo, so moving it would
            // shift where the logo's length slot is found.
            ret = destBuf.writeUInt8(bOpenRefitSuccessRate);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // szLogo is the fourth and last length-prefixed string and follows the szName rules,
            // with a 16-byte capacity and at most 15 characters.
            int usedForSzLogo = destBuf.getUsedSize();
            ret = destBuf.reserve(4);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            int startForSzLogo = destBuf.getUsedSize();
            int szLogoLength = TdrTypeUtil.cstrlen(szLogo);
            if (szLogoLength >= 16)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }
            ret = destBuf.writeCString(szLogo, szLogoLength);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                 return ret;
            }
            ret = destBuf.writeUInt8(0);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            } 
            uint lenForSzLogo = (uint)(destBuf.getUsedSize() - startForSzLogo);
            ret = destBuf.writeUInt32(lenForSzLogo, usedForSzLogo);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // The upgrade-related scalars that follow are written as one byte and then five Int32
            // values, in the same order unpack and load read them.
            ret = destBuf.writeUInt8(bCanUpgrade);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeInt32(iUpgradeGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeInt32(iUpgradeTrophy);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeInt32(iGoldLevelLimit);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeInt32(iGoldAchievementID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            ret = destBuf.writeInt32(iGoldAchievementLevel);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            
            // Writes the twelve 5-entry arrays in declaration order with no counts in front of
            // them. Each group of Value, Show and Bar arrays is written in full before the next
            // group starts.
            for (int i0 = 0; i0 < 5; ++i0)
            {
                ret = destBuf.writeFloat(AccelCoef[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            
            for (int i0 = 0; i0 < 5; ++i0)
            {
                ret = destBuf.writeFloat(AccelCoefShow[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            
            for (int i0 = 0; i0 < 5; ++i0)
            {
                ret = destBuf.writeFloat(AccelCoefBar[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            
            for (int i0 = 0; i0 < 5; ++i0)
            {
                ret = destBuf.writeFloat(MaxSpeed[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            
            for (int i0 = 0; i0 < 5; ++i0)
            {
                ret = destBuf.writeFloat(MaxSpeedShow[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            
            for (int i0 = 0; i0 < 5; ++i0)
            {
                ret = destBuf.writeFloat(MaxSpeedBar[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            
            for (int i0 = 0; i0 < 5; ++i0)
            {
                ret = destBuf.writeFloat(GasConsumSpeed[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            
            for (int i0 = 0; i0 < 5; ++i0)
            {
                ret = destBuf.writeFloat(GasConsumSpeedShow[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            
            for (int i0 = 0; i0 < 5; ++i0)
            {
                ret = destBuf.writeFloat(GasConsumSpeedBar[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            
            // HP is the only array written with writeUInt16, so the readers must use readUInt16 at
            // this same position or they fall out of step with the float arrays after it.
            for (int i0 = 0; i0 < 5; ++i0)
            {
                ret = destBuf.writeUInt16(HP[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            
            for (int i0 = 0; i0 < 5; ++i0)
            {
                ret = destBuf.writeFloat(HPShow[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            
            for (int i0 = 0; i0 < 5; ++i0)
            {
                ret = destBuf.writeFloat(HPBar[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            

            // When execution reaches this point ret is always TDR_NO_ERROR, because every failure
            // above has already returned.
            return ret;
        }
		
        /// <summary>
        /// Unlike the pack wrapper, this sets usedSize whether or not unpacking succeeded, so after
        /// a failure it shows how far reading got.
        /// </summary>
        public TdrError.ErrorType unpack(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
        {
            // Uses the same validation as pack: null, empty, or size larger than the array returns
            // TDR_ERR_INVALID_BUFFER_PARAMETER before any field changes.
            if (buffer == null || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
            {
                return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);
            TdrError.ErrorType ret = unpack(ref srcBuf, cutVer);
            usedSize = srcBuf.getUsedSize();
            return ret;
        }

        /// <summary>
        /// Reads fields into this instance in the order pack writes them. A failure partway through
        /// returns immediately and leaves the fields read before that point overwritten and the
        /// rest holding their old values.
        /// </summary>
        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

            // Uses the same clamp as pack, so 0 or any value above CURRVERSION reads as version 1.
            if (cutVer == 0 || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            // Each scalar is read straight into its field through ref, so the field's old value is
            // gone as soon as its read succeeds.
            ret = srcBuf.readInt32(ref iVehicleID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readUInt8(ref bAccelerationCurveID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readUInt8(ref bWinAccelCurveID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fInitialSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fDamping);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fBounciness);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fMass);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fMassBar);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fCollisionSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fMaxCollisionStayTime);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fChangeSubTrackMaxSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fChangeSubTrackMinSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fJumpSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fJumpCD);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fGravity);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fTankCapacity);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fWinAccelCoef);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // Reads the 4-byte length slot that pack back-filled. The value counts the string's
            // characters plus its terminator.
            UInt32 szNameLen = 0;
            ret = srcBuf.readUInt32(ref szNameLen);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                 return ret;
            }
            // Rejects the prefix if it exceeds the bytes still left in the source. For example, a
            // prefix of 10 with 6 bytes left returns TDR_ERR_SHORT_BUF_FOR_READ before any string
            // bytes are read.
            if (szNameLen > srcBuf.getLeftSize())
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }

            // Rejects the prefix if it is larger than the destination array. For szName, a prefix
            // of 17 fails while 16 is accepted.
            if (szNameLen > (uint)(szName.GetLength(0)))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }

            // A prefix of 0 is refused because even an empty string carries its terminator, so
            // pack never writes a value below 1.
            if (1 > szNameLen)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }

            

            // Copies exactly szNameLen bytes, terminator included, from the source into szName.
            ret = srcBuf.readCString(ref szName, (int)szNameLen);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // The last byte that was read must be the terminator. For example, "Car" with a prefix
            // of 3 has its final byte at 'r' and is rejected.
            if (0 != szName[szNameLen-1])
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }
            // The terminator must be the first zero byte. For example, the bytes "C", 0, "r", 0
            // with a prefix of 4 pass the previous check, but cstrlen gives 1, so 1 + 1 = 2 does
            // not equal 4 and the string is rejected.
            int szNameLen_expect  = TdrTypeUtil.cstrlen(szName) + 1; 
            if (szNameLen != szNameLen_expect)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }


            // szResName goes through the same checks as szName, in the same order: bytes
            // remaining, capacity (32), minimum length 1, final zero, and no earlier zero.
            UInt32 szResNameLen = 0;
            ret = srcBuf.readUInt32(ref szResNameLen);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                 return ret;
            }
            if (szResNameLen > srcBuf.getLeftSize())
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }

            if (szResNameLen > (uint)(szResName.GetLength(0)))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }

            if (1 > szResNameLen)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }

            

            ret = srcBuf.readCString(ref szResName, (int)szResNameLen);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            if (0 != szResName[szResNameLen-1])
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }
            int szResNameLen_expect  = TdrTypeUtil.cstrlen(szResName) + 1; 
            if (szResNameLen != szResNameLen_expect)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }


            // szDesc goes through the same checks, with a capacity of 256 bytes.
            UInt32 szDescLen = 0;
            ret = srcBuf.readUInt32(ref szDescLen);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                 return ret;
            }
            if (szDescLen > srcBuf.getLeftSize())
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }

            if (szDescLen > (uint)(szDesc.GetLength(0)))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }

            if (1 > szDescLen)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }

            

            ret = srcBuf.readCString(ref szDesc, (int)szDescLen);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            if (0 != szDesc[szDescLen-1])
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }
            int szDescLen_expect  = TdrTypeUtil.cstrlen(szDesc) + 1; 
            if (szDescLen != szDescLen_expect)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }


            // chRate is read as a signed byte, which matches the writeInt8 used in pack.
            ret = srcBuf.readInt8(ref chRate);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iActiveHoner);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iTrophy);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            // Each int array is read as exactly 4 values into its existing array, which must
            // therefore have at least 4 entries.
            for (int i0=0; i0< 4; ++i0)
            {
                ret = srcBuf.readInt32(ref EnhanceGold[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 4; ++i0)
            {
                ret = srcBuf.readInt32(ref SuccessRate[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 4; ++i0)
            {
                ret = srcBuf.readInt32(ref RefundGold[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 4; ++i0)
            {
                ret = srcBuf.readInt32(ref EnhanceTrophy[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            // This byte separates the int arrays from the length-prefixed szLogo that follows.
            ret = srcBuf.readUInt8(ref bOpenRefitSuccessRate);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // szLogo goes through the same length checks as szName, with a capacity of 16 bytes.
            UInt32 szLogoLen = 0;
            ret = srcBuf.readUInt32(ref szLogoLen);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                 return ret;
            }
            if (szLogoLen > srcBuf.getLeftSize())
            {
                return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
            }

            if (szLogoLen > (uint)(szLogo.GetLength(0)))
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
            }

            if (1 > szLogoLen)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
            }

            

            ret = srcBuf.readCString(ref szLogo, (int)szLogoLen);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            if (0 != szLogo[szLogoLen-1])
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }
            int szLogoLen_expect  = TdrTypeUtil.cstrlen(szLogo) + 1; 
            if (szLogoLen != szLogoLen_expect)
            {
                return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
            }


            // Reads the byte and five Int32 values that pack writes after szLogo, in the same
            // order.
            ret = srcBuf.readUInt8(ref bCanUpgrade);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iUpgradeGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iUpgradeTrophy);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iGoldLevelLimit);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iGoldAchievementID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iGoldAchievementLevel);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            // Reads the twelve 5-entry arrays in the order pack wrote them, one full block per
            // array.
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref AccelCoef[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref AccelCoefShow[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref AccelCoefBar[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref MaxSpeed[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref MaxSpeedShow[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref MaxSpeedBar[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref GasConsumSpeed[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref GasConsumSpeedShow[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref GasConsumSpeedBar[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            // readUInt16 here mirrors writeUInt16 in pack. Reading a float at this position
            // instead would throw off every later array.
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readUInt16(ref HP[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref HPShow[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref HPBar[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            

            // When execution reaches this point ret is always TDR_NO_ERROR, because every failure
            // above has already returned.
            return ret;
        }

        /// <summary>
        /// Wrapper for the fixed-width layout. It validates the buffer like the others, and like
        /// the unpack wrapper it always sets usedSize.
        /// </summary>
        public TdrError.ErrorType load(ref byte[] buffer, int size, ref int usedSize, uint cutVer)
        {
            if (buffer == null || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
            {
                return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);
            TdrError.ErrorType ret = load(ref srcBuf, cutVer);
            usedSize = srcBuf.getUsedSize();
            return ret;
        }

        /// <summary>
        /// Reads the same fields in the same order as unpack, except that each string is a
        /// fixed-size block with no length slot and none of the terminator or length checks.
        /// </summary>
        public TdrError.ErrorType load(ref TdrReadBuf srcBuf, uint cutVer)
        {
            // Turns off endian handling on the read buffer before any field is read, so every read
            // below uses that mode.
            srcBuf.disableEndian();
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

            if (cutVer == 0 || CURRVERSION < cutVer)
            {
                cutVer = CURRVERSION;
            }

            if (BASEVERSION > cutVer)
            {
                return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
            }
            ret = srcBuf.readInt32(ref iVehicleID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readUInt8(ref bAccelerationCurveID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readUInt8(ref bWinAccelCurveID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fInitialSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fDamping);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fBounciness);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fMass);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fMassBar);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fCollisionSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fMaxCollisionStayTime);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fChangeSubTrackMaxSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fChangeSubTrackMinSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fJumpSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fJumpCD);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fGravity);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fTankCapacity);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readFloat(ref fWinAccelCoef);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // szName is read as exactly 16 bytes, the size of its array. Whatever those bytes
            // contain is kept, including any bytes after the first zero.
            int lenForszName = 16;

            ret = srcBuf.readCString(ref szName, lenForszName);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // szResName takes exactly 32 bytes here, with no length slot in front of it.
            int lenForszResName = 32;

            ret = srcBuf.readCString(ref szResName, lenForszResName);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }

            // szDesc takes exactly 256 bytes, so in this layout every field after it begins at a
            // fixed offset no matter how long the text is.
            int lenForszDesc = 256;

            ret = srcBuf.readCString(ref szDesc, lenForszDesc);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // From here on the fields match unpack one for one, because only the string encoding
            // differs between the two layouts.
            ret = srcBuf.readInt8(ref chRate);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iActiveHoner);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iTrophy);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            // The four int arrays are read as 4 values each, the same as in unpack.
            for (int i0=0; i0< 4; ++i0)
            {
                ret = srcBuf.readInt32(ref EnhanceGold[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 4; ++i0)
            {
                ret = srcBuf.readInt32(ref SuccessRate[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 4; ++i0)
            {
                ret = srcBuf.readInt32(ref RefundGold[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 4; ++i0)
            {
                ret = srcBuf.readInt32(ref EnhanceTrophy[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            ret = srcBuf.readUInt8(ref bOpenRefitSuccessRate);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // szLogo takes exactly 16 bytes and, like the other strings in this layout, skips the
            // checks unpack applies.
            int lenForszLogo = 16;

            ret = srcBuf.readCString(ref szLogo, lenForszLogo);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readUInt8(ref bCanUpgrade);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iUpgradeGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iUpgradeTrophy);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iGoldLevelLimit);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iGoldAchievementID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret = srcBuf.readInt32(ref iGoldAchievementLevel);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            // The 5-entry arrays follow in the same order and with the same element types as in
            // unpack.
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref AccelCoef[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref AccelCoefShow[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref AccelCoefBar[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref MaxSpeed[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref MaxSpeedShow[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref MaxSpeedBar[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref GasConsumSpeed[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref GasConsumSpeedShow[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref GasConsumSpeedBar[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            // HP again uses readUInt16 between float arrays.
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readUInt16(ref HP[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref HPShow[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            
            for (int i0=0; i0< 5; ++i0)
            {
                ret = srcBuf.readFloat(ref HPBar[i0]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
                
            }
            

            // When execution reaches this point ret is always TDR_NO_ERROR, because every failure
            // above has already returned.
            return ret;
        }
		
        /// <summary>
        /// Renders the record into a fresh TdrVisualBuf. buffer is set even when rendering fails,
        /// in which case it holds the text produced up to the failing field.
        /// </summary>
        public TdrError.ErrorType visualize(ref string buffer, int indent, char separator)
        {
            TdrVisualBuf destBuf = new TdrVisualBuf();
            TdrError.ErrorType ret = visualize(ref destBuf, indent, separator);
            buffer = destBuf.getVisualBuf();
            return ret;
        }

        /// <summary>
        /// Appends one entry per field in declaration order. indent and separator are passed to
        /// every helper call so that all entries share the same layout.
        /// </summary>
        public TdrError.ErrorType visualize(ref TdrVisualBuf destBuf, int indent, char separator)
        {
            TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
            // Format choice follows the field type: "{0:d}" for integers, "0x{0:x2}" for
            // byte-sized fields, and "{0:g}" for floats. For example, a bAccelerationCurveID of 10
            // prints as 0x0a.
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[iVehicleID]", "{0:d}", iVehicleID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[bAccelerationCurveID]", "0x{0:x2}", bAccelerationCurveID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[bWinAccelCurveID]", "0x{0:x2}", bWinAccelCurveID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[fInitialSpeed]", "{0:g}", fInitialSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[fDamping]", "{0:g}", fDamping);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[fBounciness]", "{0:g}", fBounciness);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[fMass]", "{0:g}", fMass);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[fMassBar]", "{0:g}", fMassBar);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[fCollisionSpeed]", "{0:g}", fCollisionSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[fMaxCollisionStayTime]", "{0:g}", fMaxCollisionStayTime);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[fChangeSubTrackMaxSpeed]", "{0:g}", fChangeSubTrackMaxSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[fChangeSubTrackMinSpeed]", "{0:g}", fChangeSubTrackMinSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[fJumpSpeed]", "{0:g}", fJumpSpeed);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[fJumpCD]", "{0:g}", fJumpCD);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[fGravity]", "{0:g}", fGravity);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[fTankCapacity]", "{0:g}", fTankCapacity);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[fWinAccelCoef]", "{0:g}", fWinAccelCoef);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // The string fields go through printString with the raw byte array rather than a
            // format string.
            ret   = TdrBufUtil.printString(ref destBuf, indent, separator, "[szName]", szName);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret   = TdrBufUtil.printString(ref destBuf, indent, separator, "[szResName]", szResName);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret   = TdrBufUtil.printString(ref destBuf, indent, separator, "[szDesc]", szDesc);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            // chRate uses the hex byte format even though it is signed, so negative values appear
            // as their two's-complement bits.
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[chRate]", "0x{0:x2}", chRate);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[iActiveHoner]", "{0:d}", iActiveHoner);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[iTrophy]", "{0:d}", iTrophy);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[iGold]", "{0:d}", iGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // Each array is rendered as a printArray header carrying its count, then each element
            // through sprintf, then one separator that ends the entry.
            ret = TdrBufUtil.printArray(ref destBuf, indent, separator, "[EnhanceGold]", 4);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // The loop bound 4 matches the constructor's size for this array, the same as in the
            // binary methods.
            for (int i = 0; i < 4; ++i)
            {
                ret   = destBuf.sprintf("{0:d}", EnhanceGold[i]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            // Ends the array entry. Without it, the next field's output would run onto the same
            // entry.
            ret = destBuf.sprintf("{0}", separator);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
               return ret;
            }
            ret = TdrBufUtil.printArray(ref destBuf, indent, separator, "[SuccessRate]", 4);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            for (int i = 0; i < 4; ++i)
            {
                ret   = destBuf.sprintf("{0:d}", SuccessRate[i]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            ret = destBuf.sprintf("{0}", separator);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
               return ret;
            }
            ret = TdrBufUtil.printArray(ref destBuf, indent, separator, "[RefundGold]", 4);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            for (int i = 0; i < 4; ++i)
            {
                ret   = destBuf.sprintf("{0:d}", RefundGold[i]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            ret = destBuf.sprintf("{0}", separator);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
               return ret;
            }
            ret = TdrBufUtil.printArray(ref destBuf, indent, separator, "[EnhanceTrophy]", 4);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            for (int i = 0; i < 4; ++i)
            {
                ret   = destBuf.sprintf("{0:d}", EnhanceTrophy[i]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            ret = destBuf.sprintf("{0}", separator);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
               return ret;
            }
            // These scalars follow the same per-type format rules as the fields before the arrays.
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[bOpenRefitSuccessRate]", "0x{0:x2}", bOpenRefitSuccessRate);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printString(ref destBuf, indent, separator, "[szLogo]", szLogo);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[bCanUpgrade]", "0x{0:x2}", bCanUpgrade);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[iUpgradeGold]", "{0:d}", iUpgradeGold);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[iUpgradeTrophy]", "{0:d}", iUpgradeTrophy);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[iGoldLevelLimit]", "{0:d}", iGoldLevelLimit);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[iGoldAchievementID]", "{0:d}", iGoldAchievementID);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            ret   = TdrBufUtil.printVariable(ref destBuf, indent, separator, "[iGoldAchievementLevel]", "{0:d}", iGoldAchievementLevel);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            // The 5-entry float arrays use "{0:g}" for each element, and each array ends with a
            // separator like the int arrays.
            ret = TdrBufUtil.printArray(ref destBuf, indent, separator, "[AccelCoef]", 5);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            for (int i = 0; i < 5; ++i)
            {
                ret   = destBuf.sprintf("{0:g}", AccelCoef[i]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            ret = destBuf.sprintf("{0}", separator);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
               return ret;
            }
            ret = TdrBufUtil.printArray(ref destBuf, indent, separator, "[AccelCoefShow]", 5);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            for (int i = 0; i < 5; ++i)
            {
                ret   = destBuf.sprintf("{0:g}", AccelCoefShow[i]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            ret = destBuf.sprintf("{0}", separator);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
               return ret;
            }
            ret = TdrBufUtil.printArray(ref destBuf, indent, separator, "[AccelCoefBar]", 5);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            for (int i = 0; i < 5; ++i)
            {
                ret   = destBuf.sprintf("{0:g}", AccelCoefBar[i]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            ret = destBuf.sprintf("{0}", separator);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
               return ret;
            }
            ret = TdrBufUtil.printArray(ref destBuf, indent, separator, "[MaxSpeed]", 5);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            for (int i = 0; i < 5; ++i)
            {
                ret   = destBuf.sprintf("{0:g}", MaxSpeed[i]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            ret = destBuf.sprintf("{0}", separator);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
               return ret;
            }
            ret = TdrBufUtil.printArray(ref destBuf, indent, separator, "[MaxSpeedShow]", 5);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            for (int i = 0; i < 5; ++i)
            {
                ret   = destBuf.sprintf("{0:g}", MaxSpeedShow[i]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            ret = destBuf.sprintf("{0}", separator);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
               return ret;
            }
            ret = TdrBufUtil.printArray(ref destBuf, indent, separator, "[MaxSpeedBar]", 5);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            for (int i = 0; i < 5; ++i)
            {
                ret   = destBuf.sprintf("{0:g}", MaxSpeedBar[i]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            ret = destBuf.sprintf("{0}", separator);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
               return ret;
            }
            ret = TdrBufUtil.printArray(ref destBuf, indent, separator, "[GasConsumSpeed]", 5);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            for (int i = 0; i < 5; ++i)
            {
                ret   = destBuf.sprintf("{0:g}", GasConsumSpeed[i]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            ret = destBuf.sprintf("{0}", separator);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
               return ret;
            }
            ret = TdrBufUtil.printArray(ref destBuf, indent, separator, "[GasConsumSpeedShow]", 5);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            for (int i = 0; i < 5; ++i)
            {
                ret   = destBuf.sprintf("{0:g}", GasConsumSpeedShow[i]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            ret = destBuf.sprintf("{0}", separator);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
               return ret;
            }
            ret = TdrBufUtil.printArray(ref destBuf, indent, separator, "[GasConsumSpeedBar]", 5);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            for (int i = 0; i < 5; ++i)
            {
                ret   = destBuf.sprintf("{0:g}", GasConsumSpeedBar[i]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            ret = destBuf.sprintf("{0}", separator);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
               return ret;
            }
            // HP is the only 5-entry array printed with "{0:d}", which matches its ushort element
            // type.
            ret = TdrBufUtil.printArray(ref destBuf, indent, separator, "[HP]", 5);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            for (int i = 0; i < 5; ++i)
            {
                ret   = destBuf.sprintf("{0:d}", HP[i]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            ret = destBuf.sprintf("{0}", separator);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
               return ret;
            }
            ret = TdrBufUtil.printArray(ref destBuf, indent, separator, "[HPShow]", 5);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            for (int i = 0; i < 5; ++i)
            {
                ret   = destBuf.sprintf("{0:g}", HPShow[i]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            ret = destBuf.sprintf("{0}", separator);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
               return ret;
            }
            ret = TdrBufUtil.printArray(ref destBuf, indent, separator, "[HPBar]", 5);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
                return ret;
            }
            for (int i = 0; i < 5; ++i)
            {
                ret   = destBuf.sprintf("{0:g}", HPBar[i]);
                if (TdrError.ErrorType.TDR_NO_ERROR != ret)
                {
                    return ret;
                }
            }
            ret = destBuf.sprintf("{0}", separator);
            if (TdrError.ErrorType.TDR_NO_ERROR != ret)
            {
               return ret;
            }
            // When execution reaches this point ret is always TDR_NO_ERROR, because every failure
            // above has already returned.
            return ret;
        }
        
        /// <summary>
        /// Validates the buffer and builds a read buffer the same way the other wrappers do, then
        /// returns whatever the overload below returns.
        /// </summary>
        public TdrError.ErrorType getSizeInfo(byte[] buffer, int size, ref uint sizeInfo)
        {
            if (buffer == null || buffer.GetLength(0) == 0 || size > buffer.GetLength(0))
            {
                return TdrError.ErrorType.TDR_ERR_INVALID_BUFFER_PARAMETER;
            }

            TdrReadBuf srcBuf = new TdrReadBuf(ref buffer, size);
            TdrError.ErrorType ret = getSizeInfo(srcBuf, ref sizeInfo);
            return ret; 
        }
        
        /// <summary>
        /// Always returns TDR_ERR_HAVE_NOT_SET_SIZEINFO without reading srcBuf, so sizeInfo keeps
        /// the value the caller passed in.
        /// </summary>
        public TdrError.ErrorType getSizeInfo(TdrReadBuf srcBuf, ref uint sizeInfo)
        {
            return TdrError.ErrorType.TDR_ERR_HAVE_NOT_SET_SIZEINFO;
        }
    }
}
