/*
 * Shows the VIP level and, for levels above zero, the end date; OnClose returns to the UI state
 * stored in m_From.
 */
using System;
using UnityEngine;

// VIP 界面：当前 VIP 等级和到期日；关闭后回到打开它的界面（m_From）
public class MenuBuyVIP : MenuComponent<MenuBuyVIP>
{
    public static ViewGarage.UIState m_From = ViewGarage.UIState.HOME;

    public UILabel m_VipLevel;
    public UILabel m_VipEndTime;

    public override void RebuildWidget()
    {
        m_VipLevel.text = ssVipData.m_VipLevel.ToString();
        if (ssVipData.m_VipLevel > 0)
        {
            // m_VipEndTime is read as Unix seconds in UTC and shown as a local date.
            DateTime end = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(ssVipData.m_VipEndTime).ToLocalTime();
            m_VipEndTime.text = end.ToString("yyyy-MM-dd");
        }
        else
        {
            m_VipEndTime.text = string.Empty;
        }
    }

    void OnClose()
    {
        ViewGarage.Instance.SetUIState(m_From);
    }
}
