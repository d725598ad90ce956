/*
 * Shows the share screen for a chosen team after star selection, with its layout set by
 * MenuStarSelect.isInGame. Create destroys any earlier screen, stores the team ID statically and
 * instantiates the prefab. Init then looks up the team info, the last game result (in game only)
 * and the portrait, and hides the WeChat sprite on some logins. Sharing runs in steps: hide the
 * buttons, switch the description to share wording, capture the screen to a fresh .bin file, pass
 * that file to Share.ShareToTimeline and bring the buttons back. Share.bShareSuccess, reset in
 * Create, chooses between the share button and its disabled copy, and it stops OnShareClick from
 * repeating a share.
 */
using UnityEngine;
using Protocol;
using System;

public class MenuStarShare : MonoBehaviour
{
    public GameObject m_ButtonOK;
    public GameObject m_ButtonShare;
    public GameObject m_ButtonShareDisabled;
    public GameObject m_ButtonFBConnect;
    public GameObject m_ShareTips;
    public GameObject m_BlackBG;
    public GameObject m_JoinStarShare;
    public GameObject m_SpriteTks;
    public GameObject m_SpriteShare;
    public GameObject m_SpriteWeChat;
    public GameObject m_DescScore;
    public GameObject m_ShareLines;
    public GameObject m_StarsBottom;
    public GameObject m_ColoredRibbon;
    public GameObject m_ShareDesc;
    public UITexture m_uiPortrait;
    public UISprite m_ShareToFriendBG;

    /// <summary>
    /// Set in Init. ShowShareDesc and SnapSharePicDone use the score wording only in game and when
    /// both this field and m_TeamInfo are non-null.
    /// </summary>
    public static CSResEndGamePara m_GameResult = null;
    public static STClientTeamInfo m_TeamInfo = null;
    /// <summary>
    /// Create writes this before Init runs, and Init reads it to fetch the team info and the
    /// portrait.
    /// </summary>
    static ushort m_Teamid;
    private string mSavedFilePath;

    private static MenuStarShare m_Current = null;
    public static MenuStarShare Create(ushort teamid)
    {
        ReleaseObject(0);
        m_Teamid = teamid;
        GameObject pNP = Instantiate(Resources.Load("UI/MenuStarShare")) as GameObject;
        GameObject uiCamera = ssGame.UICamera.gameObject;
        if (uiCamera != null)
        {
            pNP.transform.parent = uiCamera.transform;
            pNP.transform.localRotation = Quaternion.identity;
            pNP.transform.localScale = Vector3.one;
        }
        MenuStarShare pScript = pNP.GetComponent<MenuStarShare>();
        // Must come before Init, because Init passes m_Current.m_uiPortrait by ref and would fail
        // on a null m_Current.
        m_Current = pScript;
        pScript.Init();
        // Cleared after Init, so each new screen starts with sharing enabled.
        Share.bShareSuccess = false;
        return pScript;
    }

    public static MenuStarShare getInstance()
    {
        return m_Current;
    }

    public static void ReleaseObject(float delay = 0)
    {
        if (m_Current != null)
        {
            Destroy(m_Current.gameObject, delay);
            m_Current = null;
        }
    }

    public void Init()
    {
        m_TeamInfo = ssStarRaceData.GetTeamInfoByTeamID(m_Teamid);
        // Outside a game the result is null, so the score label is never filled.
        m_GameResult = MenuStarSelect.isInGame ? ssGameData.m_SingleEndGameResult : null;
        if (!MenuStarSelect.isInGame)
        {
            // Outside a game, the black background and the score are hidden; the ribbon moves to y
            // -75 and the description to y -32, keeping x and setting z to 0.
            m_BlackBG.SetActiveRecursively(false);
            m_DescScore.SetActiveRecursively(false);
            m_ColoredRibbon.transform.localPosition = new Vector3(m_ColoredRibbon.transform.localPosition.x, -75.0f, 0.0f);
            m_ShareDesc.transform.localPosition = new Vector3(m_ShareDesc.transform.localPosition.x, -32.0f, 0.0f);
        }

	    ssNetTextureMgr.Instance.GetStarPortrait(m_Teamid, ssStarRaceData.PicType.CircleLarge, ref m_Current.m_uiPortrait);

        // The screen opens with tips hidden and the thank-you (Tks) sprite showing, not the share
        // sprite.
        HideTips();
	    ShowShareDesc(false);

        // The WeChat sprite is hidden for the FB platform or a quick login.
        if(WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID || ssGame.IsQuickLogin)
        {
            m_SpriteWeChat.SetActiveRecursively(false);
        }
    }

    public void OnOKClick()
    {
        if(!MenuStarSelect.isInGame)
        {
            // Outside a game, the top nav's origin state is cleared before the garage returns to
            // HOME.
            MenuTopNav.m_StateFrom = ViewGarage.UIState.STATE_NULL;
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
        }
        ReleaseObject(0);
    }

    public void OnShareClick()
    {
        // After a successful share this button does nothing; OnEndShareClick runs the same steps
        // without this check.
        if(Share.bShareSuccess)
            return;
        HideButton();
        ShowShare();
    }

    public void OnEndShareClick()
    {
        HideButton();
        ShowShare();
    }

    void OnFBConnect()
    {
        SystemUtil.MTAButtonReport("btn_fbconnect_starshare");
        FBConnectMgr.Instance.OnFBConnect(FBConnectMgr.eType.Immediate, null);
    }

    /// <summary>
    /// Shows the award text formatted with the trophy count and schedules HideTips 3 seconds later.
    /// </summary>
    public void ShowTips(uint trophyNum)
    {
        m_ShareTips.SetActiveRecursively(true);
        m_ShareTips.transform.Find("Label").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("StarShareAward"), (int)trophyNum);
        Invoke("HideTips", 3.0f);
    }

    public void HideTips()
    {
        m_ShareTips.SetActiveRecursively(false);
    }

    public void ShowShareDesc(bool isShare)
    {
        // false shows the Tks sprite and LableScoreTks text, and true shows the Share sprite and
        // LableScoreShare text; both texts take the formatted final score and the team name.
        m_SpriteTks.SetActiveRecursively(!isShare);
        m_SpriteShare.SetActiveRecursively(isShare);
        if (MenuStarSelect.isInGame && m_GameResult != null && m_TeamInfo != null)
        {
            if (isShare)
            {
                ((UILabel)m_DescScore.transform.Find("LabelScore").GetComponent<UILabel>()).text = string.Format(Localization.instance.Get("LableScoreShare"),
                 ssUtil.FmtNum(m_GameResult.dwFinalScore), StringUtility.UTF8BytesToString(ref m_TeamInfo.szName));
            }
            else
            {
                ((UILabel)m_DescScore.transform.Find("LabelScore").GetComponent<UILabel>()).text = string.Format(Localization.instance.Get("LableScoreTks"),
                 ssUtil.FmtNum(m_GameResult.dwFinalScore), StringUtility.UTF8BytesToString(ref m_TeamInfo.szName));
            }
        }
    }

    public void ShowShareButton()
    {
        // On quick login only the FB connect button shows; otherwise exactly one of share and
        // disabled-share shows, chosen by bShareSuccess.
        m_ButtonFBConnect.SetActiveRecursively(ssGame.IsQuickLogin);
        if (ssGame.IsQuickLogin)
        {
            m_ButtonShare.SetActiveRecursively(false);
            m_ButtonShareDisabled.SetActiveRecursively(false);
        }
        else
        {
            m_ButtonShare.SetActiveRecursively(!Share.bShareSuccess);
            m_ButtonShareDisabled.SetActiveRecursively(Share.bShareSuccess);
        }
    }

    public void ShowButton()
    {
        m_ButtonOK.SetActiveRecursively(true);
        m_ShareLines.SetActiveRecursively(true);
        if (ssGame.IsQuickLogin)
        {
            // On quick login the OK button moves to x 245, keeping y and z.
            m_ButtonOK.transform.localPosition = new Vector3(245, m_ButtonOK.transform.localPosition.y, m_ButtonOK.transform.localPosition.z);
        }
        ShowShareButton();
    }

    public void HideButton()
    {
        // The FB connect button is left as it is, so it can stay visible while the others are
        // hidden.
        m_ButtonOK.SetActiveRecursively(false);
        m_ButtonShare.SetActiveRecursively(false);
        m_ButtonShareDisabled.SetActiveRecursively(false);
        m_ShareLines.SetActiveRecursively(false);
    }

    public void ShowShare()
    {
        ShowShareDesc(true);
	    // Invoke with a zero delay runs StartSnap after this call returns rather than inline.
	    Invoke("StartSnap", 0.0f);
    }

    public void FinishShare()
    {
        ShowButton();
        ShowShareButton();
    }

    void StartSnap()
    {
        mSavedFilePath = Utility.streamingAssetsPath + "/tmp.bin";
        // Every .bin file in streamingAssetsPath is deleted first, and the new name uses
        // DateTime.Now.Ticks, so each capture writes a new path.
        ssUtil.DeleteFiles(Utility.streamingAssetsPath, "*.bin");
        mSavedFilePath = Utility.streamingAssetsPath + "/" + System.DateTime.Now.Ticks.ToString() + ".bin";
        // SnapSharePicDone is the callback that receives control once the capture to
        // mSavedFilePath is done.
        ScreenCapture.Instance.StartScreenShoot(SnapSharePicDone, mSavedFilePath);
    }

    void SnapSharePicDone()
    {
        // Both branches take the title and content from the same share-data entry, index 10.
        uint index = 10;
        // In game with data, the content is formatted with the score and team name; otherwise it
        // is passed as stored.
        if (MenuStarSelect.isInGame && m_GameResult != null && m_TeamInfo != null)
        {
            Share.ShareToTimeline(ENMOPENPLATTIPSTYPE.EOPTT_MATCH_JOINTEAM_SHARE,
                ssPlayerProfile.Instance.GetShareDataTitle(index),
                string.Format(ssPlayerProfile.Instance.GetShareDataContent(index), ssUtil.FmtNum(m_GameResult.dwFinalScore), StringUtility.UTF8BytesToString(ref m_TeamInfo.szName)),
                mSavedFilePath);
        }
        else
        {
            Share.ShareToTimeline(ENMOPENPLATTIPSTYPE.EOPTT_MATCH_JOINTEAM_SHARE,
                ssPlayerProfile.Instance.GetShareDataTitle(index),
                ssPlayerProfile.Instance.GetShareDataContent(index),
                mSavedFilePath);
        }

        // Brings the buttons back, so the screen is usable again after the share call.
        FinishShare();
    }
}
