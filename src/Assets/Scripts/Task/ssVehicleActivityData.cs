/*
 * Caches the server's list of vehicle skill activities and answers, for each vehicle, which skills
 * a running activity grants. RequestVehicleActivity sets no request fields and opens a loading
 * menu. On success, ResponseVehicleActivity replaces m_Activitys with the returned entries; on any
 * other result it keeps the previous list. GetVehicleActivityInfo reads that cache and copies the
 * first entry that matches and is currently running into a new VehicleActivityInfo.
 */
using System.Collections.Generic;
using Protocol;
/// <summary>
/// 技能活动信息
/// </summary>
public class ssVehicleActivityData
{
    /// <summary>
    /// 技能活动数据
    /// </summary>
    public class VehicleActivityInfo
    {
        /// <summary>
        /// 活动开始时间
        /// </summary>
        public uint m_BeginTime;
        /// <summary>
        /// 活动结束时间
        /// </summary>
        public uint m_EndTime;
        /// <summary>
        /// 技能ID
        /// </summary>
        public List<uint> m_SkillID = new List<uint>();
        /// <summary>
        /// 技能参数
        /// </summary>
        public List<int> m_SkillPara = new List<int>();
    }

    public static List<VehicleSkillActivityInfo> m_Activitys = new List<VehicleSkillActivityInfo>();

    /// <summary>
    /// 获取车辆技能活动数据
    /// </summary>
    /// <param name="ID">车辆ID</param>
    /// <returns>活动数据</returns>
    public static VehicleActivityInfo GetVehicleActivityInfo(uint ID)
    {
        // Activity entries are matched by native vehicle ID. GetNativeID returns 0 when no
        // commodity shares the ID's leading digits, and then only entries with vehicle ID 0 can
        // match.
        uint nativeID = ssVehicleInfo.GetNativeID(ID);
        for (int i = 0; i < m_Activitys.Count; i++)
        {
            VehicleSkillActivityInfo activityInfo = m_Activitys[i];
            for (int j = 0; j < activityInfo.bVehicleNum; j++)
            {
                ActivityVehicleSkillInfo vhicleActivityInfo = activityInfo.astActivityVehicleSkillInfo[j];

                // The window is exclusive at both ends: with begin 100 and end 200, server times
                // 101 to 199 match, but 100 and 200 do not.
                bool activityTime = (ssUtil.GetCurrentServerTime() > (long)activityInfo.dwBeginDateTime) 
                                    && (ssUtil.GetCurrentServerTime() < (long)activityInfo.dwEndDateTime);
                if (vhicleActivityInfo.dwVehicleID == nativeID && activityTime)
                {
                    // A fresh object is built on every call. Only the first parameter of each
                    // skill, iPara1, is copied alongside the skill ID, so both lists stay
                    // index-aligned.
                    VehicleActivityInfo ret = new VehicleActivityInfo();
                    ret.m_BeginTime = activityInfo.dwBeginDateTime;
                    ret.m_EndTime = activityInfo.dwEndDateTime;
                    for (int k = 0; k < vhicleActivityInfo.bSkillNum; k++)
                    {
                        ret.m_SkillID.Add(vhicleActivityInfo.astSkill[k].wID);
                        ret.m_SkillPara.Add(vhicleActivityInfo.astSkill[k].iPara1);
                    }

                    return ret;
                }
            }
        }
        // Returns null when no vehicle entry matches or no matching activity is running.
        return null;
    }
    /// <summary>
    /// 请求车辆技能活动
    /// </summary>
    public static void RequestVehicleActivity()
    {
        CSMsg request = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_VEHICLE_REQ_ACTIVITY_INFO);

        CSReqGetVehicleActivityInfoPara reqInfo = request.stMsgPara.stReqGetVehicleActivityInfoPara;
        Network.Instance.SendCSMsg(ref request, ResponseVehicleActivity);
        MenuLoading.Create("");
    }
    /// <summary>
    /// 请求车辆技能活动完成，处理返回信息
    /// </summary>
    /// <param name="result">消息返回结果</param>
    /// <param name="msg">返回的消息</param>
    public static void ResponseVehicleActivity(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        switch (result)
        {
            case CSMsgResult.Success:
                {
                    // The list is cleared only on success, so a failed reply keeps the previous
                    // activities.
                    m_Activitys.Clear();
                    CSResGetVehicleActivityInfoPara resInfo = msg.stMsgPara.stResGetVehicleActivityInfoPara;
                    for (int i = 0; i < resInfo.bActivityNum; i++)
                    {
                        m_Activitys.Add(resInfo.astActivityInfo[i]);
                    }
                }
                break;
            default:
                break;
        }
    }
}
