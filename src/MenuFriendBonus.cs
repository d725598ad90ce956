/*
 * Rebuilds the friend invitation reward list from the cached invitation info, with one
 * ItemFriendBonus row per award placed under a grid.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class MenuFriendBonus : MenuComponent<MenuFriendBonus>
{
    public UIGrid m_Grid;
    List<GameObject> mBounses = new List<GameObject>();
    public override void RebuildWidget()
    {
        CSResFriendGetInvitationInfoPara info = ssPlayerInfo.Instance.m_stFriendInvitationInfo;
        // Rows from the previous rebuild are destroyed first, so repeated calls never stack
        // duplicates. With null info the grid ends up empty.
        for(int i=0;i<mBounses.Count;i++)
        {
            NGUITools.Destroy(mBounses[i]);
        }
        mBounses.Clear();

        if (info != null)
        {
            // bInfoNum sets how many entries of astFriendInvitationAwardInfo are read.
            for (int i = 0; i < info.bInfoNum; i++)
            {
                GameObject go = GameObject.Instantiate(Resources.Load("UI/ItemFriendBonus")) as GameObject;
                go.GetComponent<ItemFriendBonus>().Init(info.astFriendInvitationAwardInfo[i]);
                go.transform.parent = m_Grid.transform;
                go.transform.localPosition = ssUtil.ZeroVect;
                go.transform.localScale = Vector3.one;
                mBounses.Add(go);
            }
        }
        m_Grid.Reposition();
    }

    void OnClose()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
    }

}
