/*
 * Describes one owned vehicle: its ID, native ID and three enhance levels, each held in an
 * IntCrypto and exposed as a uint. Static helpers treat IDs that differ only in the last decimal
 * digit as the same vehicle, and MappingID puts a rate into that digit.
 */
using System;
using UnityEngine;
using Protocol;
using SSRes;

/// <summary>
/// 提供车辆信息
/// 所有相关的数据都应以此为标准
/// </summary>
public class ssVehicleInfo
{
    IntCrypto _ID;
    IntCrypto _NativeID;

    public IntCrypto[] EnhanceLvl;

    public ItemDBType m_ItemType;
    public UInt32 m_ObtainTime;	//第一次获得时间
	public Int32 m_ValidTime;

    public ssVehicleInfo(uint inID, uint inNativeID)
    {
        _ID = new IntCrypto();
        _ID.Value = (int)inID;
        _NativeID = new IntCrypto();
        _NativeID.Value = (int)inNativeID;
        
        EnhanceLvl = new IntCrypto[3];
        for (int idx = 0; idx < 3; idx++)
        {
            EnhanceLvl[idx] = new IntCrypto();
        }
    }

    public uint ID
    {
        get { return (uint)_ID.Value; }
    }
    
    public uint NativeID
    {
        get { return (uint)_NativeID.Value; }
    }

    /// <summary>
    /// Example: 1234 with rate 2 gives 1234 + 2 - 4 = 1232. Rates above 9 carry into the tens
    /// digit.
    /// </summary>
    public static uint MappingID(uint inID, byte inRate)
    {
        return (inID + inRate - inID % 10);
    }

    public static uint MappingID(VehicleIDInfo idInfo)
    {
        return MappingID(idInfo.dwVehicleID, idInfo.bRate);
    }

    public static bool IsTheSame(uint ID0, uint ID1)
    {
        return ((ID0 / 10) == (ID1 / 10));
    }

    // 可能为0
    public static uint GetNativeID(uint ID)
    {
        // Returns the first commodity ID, in enumeration order, that shares every digit except the
        // last; returns 0 if none does.
        foreach (Commodity comm in ssPlayerProfile.Instance.m_CommodityData.Values)
        {
            if (IsTheSame((uint)comm.iID, ID))
            {
                return (uint)comm.iID;
            }
        }
        return 0;
    }

    public static bool IsUpgradeDone(uint ID)
    {
        return (ssPlayerProfile.Instance.m_VehicleData[ID].bCanUpgrade == 0);
    }
}
