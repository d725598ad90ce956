/*
 * Lists the player's mail in two tabs: gifts (content type 0, only from senders in
 * ssFriendData.m_FriendList) and system mail (content type 2). RebuildWidget creates one ItemMail
 * object per matching entry of ssMailData.m_MailList and sets count badges for both tabs. The tab
 * handlers set m_State and call Refresh. Collect-all sends one batch delete request for the listed
 * mails of the current type; its response grants the attachments, removes the same mails from the
 * local list and refreshes. Single mails go through OnSelect, and Sure followed by DelayRemoveItem
 * removes the selected object after a short delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuMail : MenuComponent<MenuMail>
{
    public enum MailType
    {
        GIFT = 0,
        SystemMail,
    }
    /// <summary>
    /// Current tab; RebuildWidget builds items only for this type.
    /// </summary>
    MailType m_State = MailType.GIFT;

    public UIGrid m_Grid;
    public UIToggleSwitch m_SwitchGift;
    public UIToggleSwitch m_SwitchSysMail;
    public GameObject mailTip;
    public UILabel m_MailTipsText;
    public GameObject m_ButtonGetAll;

    public AudioClip m_Swop;
    List<GameObject> m_ItemList = new List<GameObject>();
    public GameObject m_objGiftFlag;
    public GameObject m_objMailFlag;
    protected override void Start()
    {
        base.Start();
        m_State = MailType.GIFT;
        m_SwitchGift.SwitchOn = true;
        m_SwitchSysMail.SwitchOn = false;
    }
    /// <summary>
    /// Toggles and sound run on every click, but the list is refreshed only when the tab actually
    /// changes.
    /// </summary>
    void SelectGiftMail()
    {
        m_SwitchGift.SwitchOn = true;
        m_SwitchSysMail.SwitchOn = false;
        NGUITools.PlaySound(m_Swop);

        if (m_State == MailType.GIFT)
        {
            return;
        }

        m_State = MailType.GIFT;
        Refresh();
    }
    void SelectSysMail()
    {
        m_SwitchGift.SwitchOn = false;
        m_SwitchSysMail.SwitchOn = true;
        NGUITools.PlaySound(m_Swop);

        if (m_State == MailType.SystemMail)
        {
            return;
        }

        m_State = MailType.SystemMail;
        Refresh();
    }

    /// <summary>
    /// Rebuilds the item list for the current tab and the badges for both tabs, then releases the
    /// loading indicator.
    /// </summary>
    public override void RebuildWidget()
    {
		GameObject itemPrefab = null;
		// The prefab is loaded only when there is mail; with an empty list the loop below creates
		// nothing.
		if(ssMailData.m_MailList.Count > 0)
		{
			itemPrefab = ( Resources.Load( "UI/ItemMail" ) ) as GameObject;
		}
        foreach (GameObject obj in m_ItemList)
        {
            // Detached before the deferred Destroy so old items drop out of the grid at once.
            if (obj) obj.transform.parent = null;
            Object.Destroy(obj);
        }
        m_ItemList.Clear();

        int iGiftMailNum = 0;
        int iSystemMailNum = 0;

        GameObject go = null;
        foreach (Protocol.MailInfo info in ssMailData.m_MailList.Values)
        {
            uint srcid = info.stHead.dwSrcUID;
            go = null;

            // Gift mail from senders not in the friend list is skipped entirely, neither counted
            // nor shown; other content types are not counted at all.
            if (info.stContent.bType == 0)
            {
                if (!ssFriendData.m_FriendList.ContainsKey(srcid))
                {
                    continue;
                }
                iGiftMailNum++;
            }
            else if (info.stContent.bType == 2)
            {
                iSystemMailNum++; 
            }

            // Only mails of the current tab get an object, so go stays null for the rest.
            if (m_State == MailType.GIFT && info.stContent.bType == 0)
            {
                if (!ssFriendData.m_FriendList.ContainsKey(srcid))
                {
                    continue;
                }
                go = Instantiate(itemPrefab) as GameObject;
            }
            else if (m_State == MailType.SystemMail && info.stContent.bType == 2)
            {
                go = Instantiate(itemPrefab) as GameObject;
            }
            
            if (go)
            {
                

                go.transform.parent = m_Grid.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.GetComponent<ItemMail>().Init(info);

                // Routes the item's button messages to this menu, so handlers such as OnSelect
                // receive them.
                UIButtonMessage[] messages = go.GetComponentsInChildren<UIButtonMessage>();
                foreach (UIButtonMessage uibm in messages)
                {
                    uibm.target = gameObject;
                }

                m_ItemList.Add(go);
            }
        }

        // An empty tab shows its own empty text and hides the collect-all button.
        if (m_ItemList.Count <= 0)
        {
            mailTip.SetActiveRecursively(true);
            if (m_State == MailType.GIFT)
            {
                m_MailTipsText.text = Localization.instance.Get("NonPlayerGift");
            }
            else
            {
                m_MailTipsText.text = Localization.instance.Get("NonSystemMail");
            }
            m_ButtonGetAll.SetActiveRecursively(false);
        }
        else
        {
            mailTip.SetActiveRecursively(false);
            m_ButtonGetAll.SetActiveRecursively(true);
        }

        m_objGiftFlag.SetActiveRecursively(false);
        m_objMailFlag.SetActiveRecursively(false);

        // Badges count both tabs regardless of which one is shown.
        if (iSystemMailNum > 0)
        {
            m_objMailFlag.SetActiveRecursively(true);
            m_objMailFlag.transform.FindChild("count").GetComponent<UILabel>().text = iSystemMailNum.ToString();
        }

        if (iGiftMailNum > 0)
        {
            m_objGiftFlag.SetActiveRecursively(true);
            m_objGiftFlag.transform.FindChild("count").GetComponent<UILabel>().text = iGiftMailNum.ToString();
        }


        // Repositions on a later frame rather than right away.
        Invoke("RepositionGrid", 0.01f);

        if (!gameObject.active)
        {
            m_Grid.gameObject.SetActiveRecursively(false);
        }

        GetComponent<ClipPanelInitPos>().SetClipPanelInit();
        
        MenuLoading.ReleaseObject();
    }

    void RepositionGrid()
    {
        m_Grid.Reposition();
    }

    void OnClose()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
    }

    void OnGetAll()
    {
        if (m_State == MailType.GIFT)
        {
            OnGetCertainMail(Protocol.ENMMAILTYPE.EMT_TIRE_GIFT);
        }
        else
        {
            OnGetCertainMail(Protocol.ENMMAILTYPE.EMT_SYSTEM_MSG);
        }
    }

    /// <summary>
    /// Collects the versions of listed items of the given type that are not flagged
    /// m_GiftVersionError and sends them in one batch delete; nothing is sent when none qualify.
    /// </summary>
    void OnGetCertainMail(Protocol.ENMMAILTYPE mailtype)
    {
        Protocol.CSMsg cs = ssProtocolUtility.BuildCSMsg( Protocol.CSMSGIDS.CS_MSG_REQ_DELETE_MAIL_BATCH );
        Protocol.CSReqDeleteMailBatchPara wsPara = cs.stMsgPara.stReqDeleteMailBatchPara;
        
        wsPara.bType = (byte)mailtype;
        
        List<Protocol.DataVersion> errorVersions = new List<Protocol.DataVersion>();
        foreach (GameObject g in m_ItemList)
        {
            ItemMail mailItem = g.GetComponent<ItemMail>();
            if (mailItem.mailType == (Protocol.ENMMAILTYPE)wsPara.bType)
            {
                if (mailItem.m_GiftVersionError)
                {
                    // don't remove mail
                }
                else
                {
                    errorVersions.Add(mailItem.mailVersion);
                }
            }
        }

        wsPara.wNum = (System.UInt16)errorVersions.Count;
        if (wsPara.wNum > 0)
        {
            for (int i = 0; i < wsPara.wNum; ++i)
            {
                wsPara.astMailVersion[i] = errorVersions[i];
            }

            MenuLoading.Create(Localization.instance.Get("GetPresent"));
            Network.Instance.SendCSMsg(ref cs, ResponseDelMailBatch);
        }
    }

    /// <summary>
    /// Clears the loading indicator first, then applies the awards on success, shows the server's
    /// tip on a refused request, and uses the default handler on transport failure.
    /// </summary>
    void ResponseDelMailBatch(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.Succeed)
        {
            Protocol.CSResDeleteMailBatchPara wsInfo = msg.stMsgPara.stResDeleteMailBatchPara;
            if (ssUtil.IsSuccessfulResponse(wsInfo.stResultInfo))
            {
                for (int i = 0; i < wsInfo.bAttachAwardNum; i++)
                {
                    Protocol.AwardInfo awardInfo = wsInfo.astAttachAward[i];
                    ssMailData.AddAwardToMe(awardInfo);
                }

                List<string> deleteMailKeys = new List<string>();
                foreach (GameObject obj in m_ItemList)
                {
                    ItemMail itemMail = obj.GetComponent<ItemMail>();
                    // Uses the same filter as the request, so exactly the mails that were sent are
                    // removed from the "major,minor" keyed local list.
                    if ((int)itemMail.mailType == wsInfo.bType && !itemMail.m_GiftVersionError)
                    {
                        deleteMailKeys.Add(
                            string.Format("{0},{1}", itemMail.mailVersion.dwMajor, itemMail.mailVersion.dwMinor));
                    }
                }
                foreach (string key in deleteMailKeys)
                {
                    ssMailData.m_MailList.Remove(key);
                }

                Refresh();
                MenuComponent<MenuTopNav>.Refresh();
            }
            else
            {
                string tips = ssUtil.GetTipsString(wsInfo.stResultInfo);
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty,
                                 tips);
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    GameObject removeItem;
    /// <summary>
    /// Remembers the item for DelayRemoveItem; version-flagged mail is not deleted but triggers a
    /// prompt to update the client.
    /// </summary>
    void OnSelect(GameObject sender)
    {
        removeItem = sender.transform.gameObject;
        ItemMail itemMail = removeItem.GetComponent<ItemMail>();
        if (itemMail.m_GiftVersionError == false)
        {
            ssMailData.RequestDelMail(itemMail.mailVersion.dwMajor, itemMail.mailVersion.dwMinor,
                                        itemMail.mailType, null);
        }
        else
        {
            MenuPopUp.Create(MenuPopUp.eStyle.YesNo,
                             ssGame.Instance.gameObject, "UpdateGameVersion", 
                             null, string.Format(Localization.instance.Get("UpdateGameClient"),LoginInfo.Instance.m_LatestVer));
        }
    }

    /// <summary>
    /// Zeroes the drag scale while the item is removed 0.2 seconds later, and DelayRemoveItem
    /// restores vertical dragging.
    /// </summary>
    void Sure()
    {
        m_Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>().scale = Vector3.zero;
        Invoke("DelayRemoveItem", 0.2f);
    }

    void DelayRemoveItem()
    {
        NGUITools.Destroy(removeItem);
        m_Grid.Reposition();
        m_Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0f, 1f, 0f);
    }
}
