/*
 * Serialises a counted list of up to 50 VehicleRefit entries: a two-byte wVehicleRefitNum followed
 * by that many entries, each given the same cut version. The constructor creates all 50 entries up
 * front, so unpack fills existing objects instead of allocating new ones.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
	public class VehicleRefitArray
	{
		public ushort wVehicleRefitNum;
		public VehicleRefit[] astVehicleRefit;	// MAX_VEHICLE_NUM

		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;

		public VehicleRefitArray()
		{
			astVehicleRefit = new VehicleRefit[50];
			for (int i0 = 0; i0 < 50; ++i0)
				astVehicleRefit[i0] = new VehicleRefit();
		}

		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			return ret;
		}

		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			if (0 == cutVer || CURRVERSION < cutVer)
				cutVer = CURRVERSION;
			if (cutVer < BASEVERSION)
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			ret = destBuf.writeUInt16(this.wVehicleRefitNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// Only the first wVehicleRefitNum entries are written; a count above 50 returns
			// TDR_ERR_REFER_SURPASS_COUNT, and no entry is packed.
			if (50 < this.wVehicleRefitNum)
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			for (int i0 = 0; i0 < this.wVehicleRefitNum; ++i0)
			{
			ret = astVehicleRefit[i0].pack(ref destBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			}
			return ret;
		}

		public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
		{
			TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;
			if (0 == cutVer || CURRVERSION < cutVer)
				cutVer = CURRVERSION;
			if (cutVer < BASEVERSION)
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			ret = srcBuf.readUInt16(ref this.wVehicleRefitNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			// The count is checked before the loop, so unpack never indexes past the 50 allocated
			// entries; entries beyond the count keep their earlier values.
			if (50 < this.wVehicleRefitNum)
				return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			for (int i0 = 0; i0 < this.wVehicleRefitNum; ++i0)
			{
			ret = astVehicleRefit[i0].unpack(ref srcBuf,cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != ret)
				return ret;
			}
			return ret;
		}
	}
}// Protocol
