/*
 * Holds VIP state in static fields that are shared across the client. IsRedVip returns the m_VipQQ
 * flag, but returns false whenever the close tag for VIP display is set.
 */
using System;
using System.Collections.Generic;
using Protocol;

public class ssVipData
{
    //--是否AQQVIP
    public static bool m_VipQQ = false;

    public static bool m_VipWo = false;
    //--VIP等级
    public static uint m_VipLevel = 0;
    //--VIP折扣
    public static Int32 m_VipDiscount = 0;
    //--VIP免费材料的ID列表
    public static List<uint> m_VipFreeItemID = new List<uint>();
    //--VIP福利材料数量
    public static uint m_VipFreeItemNum;
    //--VIP结束时间
    public static Int32 m_VipEndTime = 0;
	
	/// <summary>
    /// 是否显示红VIP
    /// </summary>
    public static bool IsRedVip()
    {
        //老玩家 个人资料管理设置屏蔽
        bool bTipsVisible = ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_VIP_DISPLAY);
        if (bTipsVisible)
        {
            return false;
        }

        return m_VipQQ;
    }
}
