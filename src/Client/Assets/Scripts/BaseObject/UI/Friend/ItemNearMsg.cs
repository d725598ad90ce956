/*
 * Fills one row of the neighbour-message list from a stranger-message mail and lets the player
 * open the sender's profile or delete the message. InitNeighbourMsg must run first. It stores the
 * grid, the row index, the mail's version and type, and the sender UID, which the click handlers
 * use later. Deleting sends a request whose reply arrives in OnResDelMsg. On success the row
 * slides off to the left, and DelayRemoveItem then destroys it and re-lays out the grid.
 */
using UnityEngine;
using Protocol;

public class ItemNearMsg : MonoBehaviour {
    public UITexture portrait;
    public UILabel  nameLabel;
    public UILabel  saidLabel;
    public UISprite sex;
    public UILabel  msg;

    private ENMMAILTYPE msgType;
    private DataVersion msgVersion;

    private UIGrid m_Grid;
    private uint index = 0;
    private uint m_dwSrcUID;

    public void InitNeighbourMsg(MailInfo mail, UIGrid grid, uint _index)
    {
        m_Grid = grid;
        index = _index;

        int tmp;
        string timeAgo = ssUtil.GetTimeDescAgo(mail.stHead.stVersion.dwMajor, out tmp);
        // The row's object name becomes the numeric elapsed-time value returned with the text, not
        // the sender's name.
        gameObject.name = tmp.ToString();

        Protocol.PlayerVisibleBaseInfoForLbsList info = mail.stContent.stData.stSTStrangerMsgInfo.stPlayerVisibleBaseInfoForLbsList;
        string urlStr = StringUtility.UTF8BytesToString(ref info.szPlayerPotraitURL);
        ssNetTextureMgr.Instance.GetPortraitByUrl(urlStr, info.dwUID, ref portrait);

        nameLabel.text = StringUtility.UTF8BytesToString(ref info.szName);
        saidLabel.text = string.Format(Localization.instance.Get("SaidTimeAgo"), timeAgo);
        // Gender 1 maps to the male icon, 2 to the female icon, and any other value to the unknown
        // icon.
        if (info.bGender == 1)
        {
            sex.spriteName = "IconMale";
        }
        else if (info.bGender == 2)
        {
            sex.spriteName = "IconFemale";
        }
        else
        {
            sex.spriteName = "IconUnknown";
        }
        msg.text = StringUtility.UTF8BytesToString(ref mail.stContent.stData.stSTStrangerMsgInfo.szContent);
        msgVersion = mail.stHead.stVersion;
        msgType = (ENMMAILTYPE)mail.stContent.bType;

        m_dwSrcUID = mail.stHead.dwSrcUID;
    }

    void OnViewPlayer()
    {
        MenuComponent<MenuPlayerInfo>.Instance.Open(m_dwSrcUID, ViewGarage.m_CurrentUIState, 1);
    }

    void OnDelMsg()
    {
        // The server identifies the mail by its major and minor version plus its type; the answer
        // comes back in OnResDelMsg.
        ssMailData.RequestDelMail(msgVersion.dwMajor, msgVersion.dwMinor, msgType, OnResDelMsg);
    }

    void OnResDelMsg(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.kSucceed)
        {
            CSResDeleteMailPara resAddRoomPara = msg.stMsgPara.stResDeleteMailPara;
            if (ssUtil.IsSuccessfulResponse(resAddRoomPara.stResultInfo))
            {
                // Local mail cache keys are "major,minor", so version 1700 and 3 gives the key
                // "1700,3".
                ssMailData.m_MailList.Remove(resAddRoomPara.stMailVersion.dwMajor.ToString() + "," + resAddRoomPara.stMailVersion.dwMinor.ToString());

                // Zeroing the parent panel's drag scale stops the list from being dragged while
                // the row animates out; DelayRemoveItem restores it.
                m_Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>().scale = Vector3.zero;
                // 立即移动 会出现闪烁
                TweenPosition.Begin(gameObject, 0.2f, new Vector3(-600, transform.localPosition.y, 0));
                // The delay matches the 0.2 second tween, so the row is removed only after it has
                // slid to x = -600.
                Invoke("DelayRemoveItem", 0.2f);
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(resAddRoomPara.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    private void DelayRemoveItem()
    {
        MenuComponent<MenuFriend>.Instance.NotifyDelItem(index);
        NGUITools.Destroy(gameObject);
        m_Grid.Reposition();
        // Drag scale is restored on the y axis only, which leaves the list draggable vertically.
        m_Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0f, 1f, 0f);
    }
}
