/*
 * Shows the current vehicle's name from its configuration entry and switches the garage view to
 * GARAGE when the car is clicked.
 */
using UnityEngine;

// 主界面上的车：显示当前车辆的名字，点车进入车库
public class MenuCarClick : MenuComponent<MenuCarClick>
{
    public UILabel m_CarName;

    public override void RebuildWidget()
    {
        SSRes.VehicleParam cfg;
        if (ssPlayerProfile.Instance.m_VehicleData.TryGetValue(ssPlayerInfo.CurVehicleID, out cfg))
        {
            m_CarName.text = StringUtility.UTF8BytesToString(ref cfg.szName);
        }
        else
        {
            // A vehicle ID with no configuration entry shows an empty name.
            m_CarName.text = string.Empty;
        }
    }

    void OnCarClick()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
    }
}
