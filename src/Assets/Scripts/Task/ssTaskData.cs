/*
 * Keeps the client's task cache as two static lists, m_TaskList and m_TaskIDList, which must stay
 * index-aligned, and syncs that cache with the server. RequestGetTaskList sends the cached IDs and
 * display versions. ResponseGetTaskList then merges the returned tasks into both lists, reusing
 * the slots of tasks the reply no longer contains, and refreshes the quest menus.
 * RequestGetTaskAward claims one task's award; its response marks the cached task as status 2 and
 * credits gold, tire and items to the player. Each request opens a loading menu, and its response
 * releases it first.
 */
using System;
using System.Collections.Generic;
using Protocol;
using UnityEngine;

/// <summary>
/// 任务数据
/// </summary>
public class ssTaskData
{
    /// <summary>
    /// 请求任务列表协议结构体
    /// </summary>
    public static List<TaskInfoForClient> m_TaskList = new List<TaskInfoForClient>();
    /// <summary>
    /// 任务ID列表，用于快速检索，与任务列表保持同步
    /// </summary>
    public static List<uint> m_TaskIDList = new List<uint>();
    /// <summary>
    /// 游戏结束后可提交的任务
    /// </summary>
    public static List<TaskInfo> m_EndGameTaskList = new List<TaskInfo>();
    /// <summary>
    /// 是否等待获取任务列表协议返回
    /// </summary>
    static bool m_WaitResponseTaskList = false;
    /// <summary>
    /// 请求任务信息
    /// </summary>
    public static void RequestGetTaskList()
    {
        // 发送请求
        CSMsg request = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_TASK_REQ_GET_TASK_LIST);


        CSReqGetTaskListPara reqInfo = request.stMsgPara.stReqGetTaskListPara;
        // Sets the number of cached tasks; when it is zero, no array is allocated and the loop
        // below does not run.
        reqInfo.bClientTaskInfoNum = (byte)m_TaskList.Count;

        if (reqInfo.bClientTaskInfoNum > 0)
        {
            reqInfo.astClientTaskInfo = new ClientTaskInfo[reqInfo.bClientTaskInfoNum];
        }

        for (int i = 0; i < m_TaskList.Count; i++)
        {
            reqInfo.astClientTaskInfo[i] = new ClientTaskInfo();
            // Each entry carries the cached task's ID and the display version of its cached
            // description.
            reqInfo.astClientTaskInfo[i].dwID = m_TaskList[i].stTaskInfo.dwID;
            reqInfo.astClientTaskInfo[i].dwDisplayVersion = m_TaskList[i].stDescInfo.dwDisplayVersion;
        }

        // ResponseGetTaskList receives the transport result and the reply.
        Network.Instance.SendCSMsg(ref request, ResponseGetTaskList);
        MenuLoading.Create("");
    }

    /// <summary>
    /// 获取任务列表回调处理
    /// </summary>
    /// <param name="result">消息返回结果</param>
    /// <param name="msg">返回的消息</param>
    public static void ResponseGetTaskList(CSMsgResult result, CSMsg msg)
    {
        // Releases the loading menu before any early return below.
        MenuLoading.ReleaseObject();
        // A transport failure goes to the default handler, and the cache is left unchanged.
        if (result != CSMsgResult.Success)
        {
            Network.Instance.DefaultErrorHandler(true);
            return;
        }

        CSResGetTaskListPara resInfo = msg.stMsgPara.stResGetTaskListPara;
        // A server-side failure shows the tip text in a popup and also leaves the cache unchanged.
        if (!ssUtil.IsSuccessfulResponse(resInfo.stResultInfo)) 
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty,
                            ssUtil.GetTipsString(resInfo.stResultInfo));
            return;
        }

        #region -- 处理返回结果继续 --

        // 记录所有返回的ID
        List<uint> messageRetIDList = new List<uint>();
        for (int i = 0; i < resInfo.bTaskNum; ++i)
        {
            messageRetIDList.Add(resInfo.astTaskInfoForClient[i].stTaskInfo.dwID);
        }

        // 把没有用的ID记下来，后面用来直接替换
        List<int> unusedClientTask = new List<int>();
        // Collects, in ascending order, the indices of cached tasks that are absent from the
        // reply; new tasks overwrite these slots first. Slots still unused after the merge keep
        // their old tasks.
        for (int i = 0; i < m_TaskIDList.Count; ++i)
        {
            if (false == messageRetIDList.Contains(m_TaskIDList[i]))
            {
                unusedClientTask.Add(i);
            }
        }

        // updateIndexs collects slots overwritten by new tasks, which later get an update
        // animation; reflashTaskDisplay is set only by in-place updates and appends.
        List<int> updateIndexs = new List<int>();
        bool reflashTaskDisplay = false;

        // 开始检测解析任务列表
        for (int i = 0; i < resInfo.bTaskNum; ++i)
        {
            uint taskID = (uint)resInfo.astTaskInfoForClient[i].stTaskInfo.dwID;

            // 如果此ID在客户端列表中并存在 ==> 更新
            if (m_TaskIDList.Contains(taskID))
            {
                int pos = m_TaskIDList.IndexOf(taskID);
                // When bHasDescInfo is 1, the reply carries a description and the whole record is
                // replaced; otherwise only stTaskInfo is copied and the cached description is
                // kept.
                if (resInfo.astTaskInfoForClient[i].bHasDescInfo == 1)
                {
                    m_TaskList[pos] = resInfo.astTaskInfoForClient[i];
                }
                else
                {
                    m_TaskList[pos].stTaskInfo = resInfo.astTaskInfoForClient[i].stTaskInfo;
                }

                reflashTaskDisplay = true;
            }
            // 否则，如果 存在没有使用的任务，替换掉一个
            else if (unusedClientTask.Count > 0)
            {
                // Example: with cache [10,20,30] and reply [20,40], the unused slots are 0 and 2.
                // Task 20 is updated at slot 1 and task 40 takes slot 0, giving [40,20,30]; task
                // 30 stays at slot 2.
                int pos = unusedClientTask[0];
                unusedClientTask.RemoveAt(0);

                // 替换数据
                m_TaskList.RemoveAt(pos);
                m_TaskList.Insert(pos, resInfo.astTaskInfoForClient[i]);
                m_TaskIDList.RemoveAt(pos);
                m_TaskIDList.Insert(pos, taskID);

                updateIndexs.Add(pos);
            }
            // 最后，添加一个新的任务
            else 
            {
                m_TaskList.Add(resInfo.astTaskInfoForClient[i]);
                m_TaskIDList.Add(taskID);

                reflashTaskDisplay = true;
            }
        }

        // 刷新任务面板
        if (reflashTaskDisplay)
        {
            // Menus are refreshed only after an in-place update or an append; a reply that only
            // replaced slots triggers just the animations below.
            MenuQuickStart.Refresh();
            MenuQuest.Refresh();
        }

        for (int i = 0; i < updateIndexs.Count; ++i)
        {
            // Runs after the refresh, once for each slot index whose task was replaced.
            MenuQuest.Instance.ShowQuestUpdateAnim(updateIndexs[i]);
        }
        
        #endregion
    }

    /// <summary>
    /// 发送任务奖励
    /// </summary>
    /// <param name="taskID">任务ID</param>
    public static void RequestGetTaskAward(uint taskID)
    {
        // The loading menu opens before sending; ResponseGetTaskAward releases it.
        MenuLoading.Create("");
        // 发送请求
        CSMsg request = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_TASK_REQ_GET_TASK_AWARD);
        CSReqGetTaskAwardPara reqInfo = request.stMsgPara.stReqGetTaskAwardPara;
        reqInfo.dwTaskID = taskID;
        Network.Instance.SendCSMsg(ref request, ResponseGetTaskAward);
    }

    /// <summary>
    /// 获取任务奖励
    /// </summary>
    /// <param name="result">消息返回结果</param>
    /// <param name="msg">返回的消息</param>
    private static void ResponseGetTaskAward(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        switch (result)
        {
            case CSMsgResult.Success:
                {
                    CSResGetTaskAwardPara resInfo = msg.stMsgPara.stResGetTaskAwardPara;
                    if (ssUtil.IsSuccessfulResponse(resInfo.stResultInfo))
                    {
                        // Finds the cached slot from the task ID echoed in the reply.
                        int pos = m_TaskIDList.IndexOf(resInfo.dwTaskID);

                        // 改变状态，等待下次获取任务列表的时候进行表现；
                        m_TaskList[pos].stTaskInfo.bStatus = 2;

                        // 给玩家发金币、铀、物品
                        for (int i = 0; i < resInfo.bAwardNum; ++i)
                        {
                            // Award entries with bContentType 4 are skipped and add nothing.
                            if (resInfo.astAwardInfo[i].bContentType == 4)
                            {
                                continue;
                            }

                            AwardContent awardInfo = resInfo.astAwardInfo[i].stContent;

                            // Gold and tire are added per entry. An item goes to
                            // ssMailData.AddThing only when stItemValue is non-null.
                            ssPlayerInfo.Gold += (int)awardInfo.dwGoldNum;
                            ssPlayerInfo.Tire += (int)awardInfo.dwTireNum;

                            if (awardInfo.stItemValue != null)
                            {
                                ssMailData.AddThing(awardInfo.stItemValue);
                            }
                        }

                        m_WaitResponseTaskList = true;

                        // Redraws only the claimed task's item in the quest menu, then the top bar
                        // so the new totals show.
                        MenuComponent<MenuQuest>.Instance.ReflashItem(resInfo.dwTaskID);
                        MenuComponent<MenuTopNav>.Refresh();
                    }
                    else
                    {
                        MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, 
                                        ssUtil.GetTipsString(resInfo.stResultInfo));
                    }
                }
                break;
            default:
                // Any result other than Success goes to the default error handler.
                Network.Instance.DefaultErrorHandler(true);
                break;
        }
    }
}
