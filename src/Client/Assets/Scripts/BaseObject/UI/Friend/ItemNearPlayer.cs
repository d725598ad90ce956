/*
 * Fills one row of the nearby-players list from an LBS player record: weekly best score, name,
 * portrait, gender, distance, best-score vehicle and class, and VIP flag. Awake caches the
 * portrait's starting texture so each Init can show it again before a new portrait loads, which
 * matters when a row is filled more than once. The row keeps the player's UID and remaining
 * message quota. ReduceSendCount lowers the quota, and OnPlayerInfo passes it on when the profile
 * is opened. OnOrderChange rewrites the rank label from a zero-based position.
 */
using Protocol;
using UnityEngine;

public class ItemNearPlayer : MonoBehaviour {

    public GameObject m_VipFlag;

    public UITexture portrait;

    private Texture defaultPortrait;

    public UILabel  nameLabel;
    public UISprite sex;
    public UILabel  score;
    public UILabel  noScore;
    public UILabel  distance;
	public UISprite carIcon;
    public UILabel  rank;
    public Color    FriendColor;
    public UISprite m_BG;

    private uint	id;
    private int     remainSendMsgCount;

	void Awake()
    {
        defaultPortrait = portrait.mainTexture;
    }
	
	public void Init(Protocol.LBSPlayerDetail item)
    {
        id = item.stPlayerVisibleBaseInfoForLbsList.dwUID;
        // A weekly best of 0 shows the no-score label instead of a number.
        if (item.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreThisWeek > 0)
        {
            score.enabled = true;
            noScore.enabled = false;
            score.text = ssUtil.FmtNum((int)item.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreThisWeek);
        }
        else
        {
            score.enabled = false;
            noScore.enabled = true;
        }

        nameLabel.text = StringUtility.UTF8BytesToString(ref item.stPlayerVisibleBaseInfoForLbsList.szName);
        string tmp = StringUtility.UTF8BytesToString(ref item.stPlayerVisibleBaseInfoForLbsList.szPlayerPotraitURL);
        portrait.mainTexture = defaultPortrait;
        transform.FindChild("Friend").gameObject.SetActiveRecursively(false); 
        // Friends and the local player get their portrait by UID, everyone else by the URL in the
        // record. Only friends, not the player, get the second background and the Friend marker,
        // which is switched off first so a reused row does not keep it.
        if (ssFriendData.m_FriendList.ContainsKey(id) ||
            id == ssPlayerInfo.ID)
        {
            ssNetTextureMgr.Instance.GetPortraitByID(id, ref portrait);
            if (id == ssPlayerInfo.ID)
            {
                m_BG.spriteName = "InsidePanelBG1";
            }
            else
            {
                m_BG.spriteName = "InsidePanelBG2";
                transform.FindChild("Friend").gameObject.SetActiveRecursively(true); 
            }
        }
        else
        {
            ssNetTextureMgr.Instance.GetPortraitByUrl(tmp, id, ref portrait);
        }
        // The object name is the weekly best score as text.
        name = item.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreThisWeek.ToString();
        if (item.stPlayerVisibleBaseInfoForLbsList.bGender == 1)
        {
            sex.spriteName = "IconMale";
        }
        else if (item.stPlayerVisibleBaseInfoForLbsList.bGender == 2)
        {
            sex.spriteName = "IconFemale";
        }
        else
        {
            sex.spriteName = "IconUnknown";
        }
        FillDistance(item.stLBSPlayerPos.iDistance);

        // If the vehicle is not in the thing data, the icon keeps whatever sprite it had before.
        if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(item.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreVehicleThisWeek))
        {
            carIcon.spriteName = item.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreVehicleThisWeek.ToString();
            carIcon.MakePixelPerfect();
        }

        sbyte level = ssGame.Instance.m_PlayerProfile.m_VehicleData[item.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreVehicleThisWeek].chRate;
        transform.FindChild("Class").GetComponent<UISprite>().spriteName = "FriendClass" + level.ToString();

        rank.text = rank.ToString();

        remainSendMsgCount = item.bRemainSendMsgNum;

        if (item.stPlayerVisibleBaseInfoForLbsList.bVipLevel > 0)
        {
        }
        else
        {
            m_VipFlag.SetActiveRecursively(false);
        }
	}

    public void ReduceSendCount()
    {
        remainSendMsgCount--;
        // Clamps at zero so repeated calls never take the count negative.
        if(remainSendMsgCount < 0)
        {
            remainSendMsgCount = 0;
        }
    }

    void OnOrderChange(int newOrder)
    {
        // Order is zero-based, so position 0 shows rank 1.
        rank.text = (newOrder + 1).ToString();
    }

    void FillDistance(int dist)
    {
        // Distance is rounded up to the next 100 and shown in meters. 250 gives 3 * 100 = 300, 100
        // gives 200, and exactly 0 shows 0.
        int disShow= dist / 100 + 1;
        if (dist == 0)
            disShow = 0;
        distance.text = string.Format(Localization.instance.Get("MeterAway"), disShow * 100);
    }

    void OnPlayerInfo()
    {
        MenuComponent<MenuPlayerInfo>.Instance.Open(id, ViewGarage.UIState.LOCATION, remainSendMsgCount);
    }
}
