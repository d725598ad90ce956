/*
 * Serializes the terminal's position sample: a counted list of LBSCell records followed by a
 * counted list of LBSWifi records. Each list goes on the wire as a 32-bit count followed by that
 * many elements, taken from the front of a fixed 20-slot array. Slots past the count are neither
 * written nor read. unpack refills the same preallocated objects, so a later unpack with a smaller
 * count leaves older data in the higher slots.
 */
using tsf4g_tdr_csharp;
using ErrorType = tsf4g_tdr_csharp.TdrError.ErrorType;

namespace Protocol
{
	// 终端的位置信息：基站和wifi（SS_MAX_CELL_CNT, SS_MAX_WIFI_CNT）
	public class SSPositionInfo
	{
		public SSPositionInfo()
		{
			// All 20 slots get objects up front because pack and unpack index into them directly
			// and never allocate.
			astLBSCells = new LBSCell[20];
			for (int i=0; i<20; ++i)
			{
				this.astLBSCells[i] = new LBSCell();
			}
			astLBSWifi = new LBSWifi[20];
			for (int i=0; i<20; ++i)
			{
				this.astLBSWifi[i] = new LBSWifi();
			}
		}
		public static readonly uint BASEVERSION = 1;
		public static readonly uint CURRVERSION = 1;
		/// <summary>
		/// The number of valid leading entries in astLBSCells, allowed from 0 to 20 inclusive;
		/// iWifiRefer plays the same role for astLBSWifi.
		/// </summary>
		public int iCellRefer;
		public LBSCell[] astLBSCells;
		public int iWifiRefer;
		public LBSWifi[] astLBSWifi;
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
			iRet = destBuf.writeInt32(iCellRefer);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			// A count such as 21 or -1 stops with TDR_ERR_REFER_SURPASS_COUNT before any element
			// is touched, which keeps the loop inside the 20-slot array.
			if (iCellRefer < 0 || 20 < iCellRefer)
			{
			   return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i=0; i<iCellRefer; ++i)
			{
				iRet = astLBSCells[i].pack(ref destBuf, cutVer);
				if (iRet != ErrorType.TDR_NO_ERROR)
				{
				   return iRet;
				}
			}
			iRet = destBuf.writeInt32(iWifiRefer);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			if (iWifiRefer < 0 || 20 < iWifiRefer)
			{
			   return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i=0; i<iWifiRefer; ++i)
			{
				iRet = astLBSWifi[i].pack(ref destBuf, cutVer);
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
			iRet = srcBuf.readInt32(ref iCellRefer);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			// On read the same bound applies to the count taken from the stream, so a corrupt
			// count cannot index past the array.
			if (iCellRefer < 0 || 20 < iCellRefer)
			{
			   return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i=0; i<iCellRefer; ++i)
			{
				iRet = astLBSCells[i].unpack(ref srcBuf, cutVer);
				if (iRet != ErrorType.TDR_NO_ERROR)
				{
				   return iRet;
				}
			}
			iRet = srcBuf.readInt32(ref iWifiRefer);
			if (iRet != ErrorType.TDR_NO_ERROR)
			{
			   return iRet;
			}
			if (iWifiRefer < 0 || 20 < iWifiRefer)
			{
			   return ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
			}
			for (int i=0; i<iWifiRefer; ++i)
			{
				iRet = astLBSWifi[i].unpack(ref srcBuf, cutVer);
				if (iRet != ErrorType.TDR_NO_ERROR)
				{
				   return iRet;
				}
			}
			return iRet;
		}
	}
}
