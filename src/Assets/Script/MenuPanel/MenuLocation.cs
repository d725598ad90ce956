/*
 * Nearby-players panel with two modes that share one grid: nearby players plus the local player,
 * or stranger messages taken from the mail store. RebuildWidget destroys the previous items, fills
 * the grid for the current mode, repositions it and updates the stranger-message badge.
 * AfterVisible starts a location fetch and a stranger-mail request when the shared timer is zero
 * or stale, and the responses update ssNearPlayerData and ssMailData. Clearing the position sends
 * a delete request and, on success, empties the grid and returns the garage to home.
 */
using System;
using System.Collections.Generic;
using Protocol;
using UnityEngine;
using Object = UnityEngine.Object;

public class MenuLocation : MenuComponent<MenuLocation>
{
    public UIGrid m_Grid;
    public GameObject mFewPeopleTip;
    public GameObject m_NearMessageNum;
    private int m_MsgNum = 0;
    /// <summary>
    /// Set by OnGetNearPlayerSuccess when no nearby player came back; it shows only on the next
    /// neighbour-mode rebuild.
    /// </summary>
    private bool bShowFew = false;
    
    /// <summary>
    /// Static, so every panel instance shares it. Awake resets it to zero, which makes the next
    /// AfterVisible request fresh data.
    /// </summary>
    public static float m_GetLocationTimer = 0;
    
    public enum DisplayType
    {
        NeighbourFriend = 0,
        StrangeMsg = 1,
    }
    private DisplayType mShowType = DisplayType.NeighbourFriend;
    /// <summary>
    /// Items now in the grid. Player items are keyed by UID and message items by their count in the
    /// message loop, so the two key sets can overlap. RebuildWidget clears it before each refill.
    /// </summary>
    private Dictionary<uint, GameObject> m_ItemList = new Dictionary<uint, GameObject>();
    public GameObject m_objBackPanel;
    public GameObject m_objNoMsgShow;
    
    public void SetDisplayType(DisplayType type)
    {
        mShowType = type;
    }
    
    protected override void Awake()
    {
        MenuLocation.m_GetLocationTimer = 0.0f;
    }
    
    void FillItem(LBSPlayerDetail item)
    {
        GameObject itemPrefab = (GameObject)Object.Instantiate(Resources.Load("UI/ItemNearPlayer"));
        itemPrefab.transform.parent = m_Grid.transform;
        itemPrefab.transform.localScale = Vector3.one;
        itemPrefab.transform.localPosition = Vector3.zero;
        itemPrefab.GetComponent<ItemNearPlayer>().Init(item);
        // Keyed by UID, so a second item with the same UID overwrites this entry.
        m_ItemList[item.stPlayerVisibleBaseInfoForLbsList.dwUID] = itemPrefab;
    }
    
    /// <summary>
    /// Counts down the remaining messages for every listed player with this UID, never below zero;
    /// no item is rebuilt here.
    /// </summary>
    public void ReduceSendCount(uint PlayerID)
    {
        foreach( LBSPlayerDetail item in ssNearPlayerData.m_NearPlayerList.Values)
        {
            if(item.stPlayerVisibleBaseInfoForLbsList.dwUID == PlayerID)
            {
                item.bRemainSendMsgNum--;
                if(item.bRemainSendMsgNum < 0)
                {
                    item.bRemainSendMsgNum = 0;
                }
            }
        }
    }
    void RebuildNearPlayerItem()
    {
       PlayerBaseInfo baseInfo = ssPlayerInfo.m_SelfPlayerBaseInfo;
       foreach( LBSPlayerDetail item in ssNearPlayerData.m_NearPlayerList.Values)
       {
            FillItem (item);
       }
       // The local player is added as one more item, built from its own base info, with a new
       // empty LBSPlayerPos for its position.
       LBSPlayerDetail selfInfo = new LBSPlayerDetail ();
       selfInfo.stLBSPlayerPos = new LBSPlayerPos ();
       selfInfo.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreThisWeek = baseInfo.stVisibleInfo.dwMaxSingleGameScoreThisWeek;
       selfInfo.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreVehicleThisWeek = baseInfo.stVisibleInfo.dwMaxSingleGameScoreVehicleThisWeek;
       selfInfo.stPlayerVisibleBaseInfoForLbsList.szName = baseInfo.stVisibleInfo.szName;
       selfInfo.stPlayerVisibleBaseInfoForLbsList.dwUID = baseInfo.stVisibleInfo.stID.dwUID;
       selfInfo.stPlayerVisibleBaseInfoForLbsList.bGender = baseInfo.stVisibleInfo.bGender;
       selfInfo.stPlayerVisibleBaseInfoForLbsList.bVipLevel = baseInfo.stVisibleInfo.bVipLevel;
       FillItem (selfInfo);
    }

    private void RebuildNearbyMsgItem()
    {
        uint index = 0;
        foreach(KeyValuePair<string,MailInfo> pair in  ssMailData.m_MailList)
        {
            if( pair.Value.stContent.bType == (byte)ENMMAILTYPE.EMT_STRANGER_MSG)
            {   
                GameObject itemPrefab = (GameObject)Object.Instantiate(Resources.Load("UI/ItemNearMsg")); 
                itemPrefab.transform.parent = m_Grid.transform;
                itemPrefab.transform.localScale = Vector3.one;
                itemPrefab.transform.localPosition = Vector3.zero;
                itemPrefab.name = ssUtil.GetServerSeconds(pair.Value.stHead.stVersion.dwMajor).ToString();
                itemPrefab.GetComponent<ItemNearMsg>().InitNeighbourMsg(pair.Value, this.m_Grid, index);
                // The index counts only stranger messages, so the third stranger message gets key
                // 2 whatever its place in the mail list.
                m_ItemList[index++] = itemPrefab;
            }
        }
    }
    public override void RebuildWidget()
    {
        foreach(GameObject go in m_ItemList.Values)
        {
            if(go )
            {
                // Unity defers Destroy to the end of the frame, so the item is detached first to
                // keep m_Grid.Reposition below from laying it out. The null check skips items
                // already destroyed.
                go.transform.parent = null;
                GameObject.Destroy(go);
            }
        }
        m_ItemList.Clear();
        
        // Neighbour mode shows the clear-and-exit and message buttons and the few-people tip.
        // Message mode hides them and shows the empty notice when no stranger message exists.
        if(mShowType == DisplayType.NeighbourFriend)
        {
            m_objNoMsgShow.SetActiveRecursively(false);
            m_objBackPanel.transform.FindChild("Title").GetComponent<UILabel>().text 
                = Localization.instance.Get("NearMan_NearManTitle");
            m_objBackPanel.transform.FindChild("NearPlayer").FindChild("NearBottom").FindChild("ClearAndExit").gameObject.SetActiveRecursively(true);
            m_objBackPanel.transform.FindChild("NearPlayer").FindChild("NearBottom").FindChild("NearMessage").gameObject.SetActiveRecursively(true);
            this.RebuildNearPlayerItem ();
            mFewPeopleTip.SetActiveRecursively(bShowFew);
        }
        else
        {
            mFewPeopleTip.SetActiveRecursively(false);
            m_objBackPanel.transform.FindChild("Title").GetComponent<UILabel>().text 
                = Localization.instance.Get("NearMan_MstToMeTitle");
                
            m_objBackPanel.transform.FindChild("NearPlayer").FindChild("NearBottom").FindChild("ClearAndExit").gameObject.SetActiveRecursively(false);
            m_objBackPanel.transform.FindChild("NearPlayer").FindChild("NearBottom").FindChild("NearMessage").gameObject.SetActiveRecursively(false);
                
            this.RebuildNearbyMsgItem();
            if(m_ItemList.Count == 0)
            {
                m_objNoMsgShow.SetActiveRecursively(true);
            }
            else
            {
                m_objNoMsgShow.SetActiveRecursively(false);
            }
        }
        
		m_Grid.Reposition();
        this.GetComponent<ClipPanelInitPos>().SetClipPanelInit();
        
        // The badge count is read from ssMailData on every rebuild, not from the grid, and it
        // shows only in neighbour mode.
        m_MsgNum = 0;
        foreach( MailInfo mail in ssMailData.m_MailList.Values)
        {
            if( mail.stContent.bType == (byte)ENMMAILTYPE.EMT_STRANGER_MSG)
            {
                m_MsgNum ++;
            }
        }
        
        if( m_MsgNum > 0 && mShowType == DisplayType.NeighbourFriend)
        {
            m_NearMessageNum.SetActiveRecursively(true);
            UILabel lb = m_NearMessageNum.GetComponentInChildren<UILabel>();
            UISprite sp = m_NearMessageNum.GetComponentInChildren<UISprite>();
            lb.text = m_MsgNum.ToString();
            // The badge grows ten units per digit: 12 messages give "12", so it is 30 + 2*10 = 50
            // wide and 40 high.
            sp.transform.localScale = new Vector3(30 + lb.text.Length*10, 40,0);
        }
        else
        {
            m_NearMessageNum.SetActiveRecursively(false);
        }
    }
    
    protected override void AfterVisible()
    {
        // The fetch runs when the timer is zero or when more than 600 seconds of real time have
        // passed since it; otherwise nothing is requested. Hiding the tip here keeps an old result
        // from showing while the new fetch runs.
        if(( MenuLocation.m_GetLocationTimer == 0.0f ) || (Time.realtimeSinceStartup - MenuLocation.m_GetLocationTimer) > 600.0f)
        {
            bShowFew = false;
            mFewPeopleTip.SetActiveRecursively(false);
            ssNearPlayerData.StartGetLocation();
            ssMailData.RequestGetMail(ENMMAILTYPE.EMT_STRANGER_MSG,ResponseGetStrangerMsg);
        }
    }
    
    public void StartGetLocation()
    {
        ssNearPlayerData.StartGetLocation();
    }
    
    public void OnGetNearPlayerSuccess()
    {
        // Success only records whether the list came back empty; no rebuild happens here.
        bShowFew = (ssNearPlayerData.m_NearPlayerList.Count == 0);
    }
    
    public void OnGetNearPlayerFailed()
    {
        
    }
    
    void Close()
    {
        //close from 陌生人消息, then dispaly myfriend 
        if(mShowType == DisplayType.StrangeMsg )
        {
            mShowType = DisplayType.NeighbourFriend;
            RebuildWidget();
        }
        else
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
        }
    }
    
    /// <summary>
    /// The spinner is created with no text and is released in OnResponseDelPlayerPosition, which
    /// runs for both network results.
    /// </summary>
    void OnClearAndExit()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_LBS_REQ_DEL_PLAYERPOSITION);
        
        Network.Instance.SendCSMsg(ref msg,this.OnResponseDelPlayerPosition);
        
        MenuLoading.Create(string.Empty);
    }
    
    void OnResponseDelPlayerPosition(CSMsgResult result,CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        
        if( result == CSMsgResult.Result_OK)
        {
            CSResDelPlayerPositionPara resPara = msg.stMsgPara.stResDelPlayerPositionPara;
            if(ssUtil.IsSuccessfulResponse(resPara.stResultInfo))
            {
                foreach(GameObject go in m_ItemList.Values)
                {
                    go.transform.parent = null;
                    GameObject.Destroy(go);
                }
                m_ItemList.Clear();
                // Setting the timer to zero makes the next AfterVisible request the location again
                // instead of treating the data as recent.
                MenuLocation.m_GetLocationTimer = 0;
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
                
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done,null, string.Empty,string.Empty, Localization.instance.Get("ClearLocationError"));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }
    
    void OnNearMessage()
    {
        this.mShowType = DisplayType.StrangeMsg;
        RebuildWidget();
    }
    
    /// <summary>
    /// Stores each returned mail under "major,minor", so major 7 and minor 3 give the key "7,3" and
    /// a mail already held is overwritten. It then records the current version for the mail type.
    /// The grid is not rebuilt here.
    /// </summary>
    public void ResponseGetStrangerMsg(CSMsgResult result , CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.Result_OK)
        {
            CSResGetMailPara para = msg.stMsgPara.stResGetMailPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                // Only the first wNum entries of astMailInfo are read.
                for (int i = 0; i < para.wNum; i++)
                {
                    ssMailData.m_MailList[ para.astMailInfo[i].stHead.stVersion.dwMajor.ToString()
                                          + ","+ 
                                          para.astMailInfo[i].stHead.stVersion.dwMinor.ToString()] = para.astMailInfo[i];
                }
                ssMailData.m_MailVersions[ para.bType] = para.stCurVersion;
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done,null,string.Empty,string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }
}
