/*
 * Runs the car show-off share screen. A platform button records the share type, and OnShareClick
 * checks Share.IsCarCanShare. It then swaps the normal UI for an overlay showing the car stats,
 * the owner name and the portrait, and after m_fStartSnapDelayTime it captures a screenshot to a
 * .bin file. SnapSharePicDone restores the UI and hands that file to Share.SNSShareInfo.
 * m_bSharingProc blocks overlapping shares until OnShareSuccess, OnShareFailure or RebuildWidget
 * clears it. After a success the matching buttons turn grey and stay locked until
 * _SetNormalObjsActive resets them.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;
using System;

public class MenuShareCar : MenuComponent<MenuShareCar> {

    /// <summary>
    /// The One types reach SNSShareInfo with true as the second argument, and the All types with
    /// false. Unknown is the default and matches no case in _SendToPlat, so nothing is sent for it.
    /// </summary>
    enum ShareType{
        Unknown = 0,
        ShareQQOne,
        ShareQQAll,
        ShareWXOne,
        ShareWXAll,
        ShareFBAll
    }

	/// <summary>
	/// Set when a share starts and cleared by OnShareSuccess, OnShareFailure or RebuildWidget;
	/// while it is true, OnShareClick returns early.
	/// </summary>
	private bool		m_bSharingProc = false;

    public AudioClip	m_snapSound;
	/// <summary>
	/// Replaced by a tick-based name for each capture; RebuildWidget resets it to tmp.bin.
	/// </summary>
	private	string		mSavedFilePath;
	private ShareType	m_shareType = ShareType.Unknown; // 不同平台的分享方式不尽一致

	// 一些特效
	public GameObject m_ShowBottom;
	public GameObject m_ShowBottomL;
	public GameObject m_ShowBottomR;
	public GameObject m_ShowTop;
	public GameObject m_Back;

	// 根据具体的平台决定显示哪个按钮
	public GameObject  m_WXPanel;
	public GameObject  m_QQPanel; 
	public GameObject  m_FBPanel;
    public GameObject  m_FBConnectPanel;
   
	public GameObject  m_SnapEff;
    /// <summary>
    /// Set by OnShareSuccess to block the QQOne and WXOne handlers; _SetNormalObjsActive clears it.
    /// </summary>
    private bool bIsShareToFriend = false;
    /// <summary>
    /// Blocks the QQAll, WXAll and FBAll handlers once a share succeeds; _SetNormalObjsActive
    /// clears it.
    /// </summary>
    private bool bIsShareToTimeline = false;
    public UISprite  m_ShareToFriendBG = null;
    public UISprite m_ShareToTimelineBG = null;
    public UISprite m_FBShareToAllBG = null;
    
	public GameObject m_VipFlag;
	public UISprite m_ClassFlag;
	public UISprite m_Class;
	public UILabel	m_CarName;
	public UIFilledSprite m_Progress1;
	public UIFilledSprite m_Progress2;
	public UIFilledSprite m_Progress3;
	public UIFilledSprite m_Progress4;
	public GameObject m_objShowBottomL;

	/// <summary>
	/// Seconds between the click and StartSnap, so the overlay is already shown when the screen is
	/// captured.
	/// </summary>
	public float m_fStartSnapDelayTime = 1.5f;

	public void OnBackHome() {
		ViewGarage.Instance.SetUIState (ViewGarage.UIState.GARAGE);
	}

	void OnShareClick() {
        // 检查下最后一刻赞的玩家名下有没有这辆车，如果有就不要发了。
        uint iCarTypeID = GetThisCarID();
        bool bCanShare = Share.IsCarCanShare(iCarTypeID);
        if (!bCanShare)
        {
            // 有这车了
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, "", "", Localization.instance.Get("ShareCar_Shared"));
            return;
        }

		// This runs after the ownership check, so the "already shared" popup can still appear
		// while a share is in progress.
		if (m_bSharingProc)
			return;

		m_bSharingProc = true;
		// 显示其他东西
		_SetShareObjsActive (true);
		_SetNormalObjsActive (false);
		m_SnapEff.SetActiveRecursively (true);
        ssAudioManager.PlaySfx(m_snapSound, false);

		// Touch rotation stays off through the capture so the car does not move;
		// OnResponseSeverShare turns it back on.
		Garage.Instance.EnableTouchRot (false);

		// 避免出现要显示的东西不在，所以需要等用户操作的话再Snap
		this.Invoke("StartSnap", m_fStartSnapDelayTime);
	}

	void StartSnap() {
		// Removes earlier captures first, so old .bin files do not pile up in the folder.
		ssUtil.DeleteFiles (Utility.streamingAssetsPath, "*.bin");
        mSavedFilePath = Utility.streamingAssetsPath + "/" + DateTime.Now.Ticks.ToString() + ".bin";
		// SnapSharePicDone is passed as the completion callback, with the path the image is
		// written to.
		ScreenCapture.Instance.StartScreenShoot (SnapSharePicDone, mSavedFilePath);
	}

	void SnapSharePicDone() {
		_SetShareObjsActive (false);
		_SetNormalObjsActive (true);

		// True marks this send as carrying the screenshot at mSavedFilePath.
		_SendToPlat (true);
    }

	/// <summary>
	/// 服务器同意分享了， 更新服务器那边的擦亮列表
	/// </summary>
	public void OnResponseSeverShare(bool bCanShare)
	{
        if (bCanShare)
        {
            List<uint> arrCars = Garage.Instance.m_CarsID;
            uint iCarTypeID = arrCars[Garage.Instance.m_CurrentIndex];

            ShowOffCarIDArray showOffArr = ssPlayerInfo.m_SelfPlayerBaseInfo.stShowOffCarIDArray;
            showOffArr.CarID[showOffArr.wCarNum] = iCarTypeID;
            showOffArr.wCarNum++;
        }

		Garage.Instance.EnableTouchRot(true);
	}

	public void OnWakeUp() {
		if( ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHARE_CAR ) {
			ViewGarage.Instance.SetUIState (ViewGarage.UIState.GARAGE);
		}
	}

	/// <summary>
	/// Returns false only when the last selected platform is QQ.
	/// </summary>
	bool NeedAskServerBeforeSend() {
		// 安卓QQ分享的时候服务器没有机会获知，特殊处理
		if(IsAndroidQQ())
			return false;
		else 
			return true;
	}

	bool IsAndroidQQ() {
        if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Resets the share state and path, fills in the car info, and shows the normal UI with the
	/// snap effect hidden.
	/// </summary>
	public override void RebuildWidget() {
		m_bSharingProc = false;
		mSavedFilePath = Utility.streamingAssetsPath + "/tmp.bin";
		_SetCarInfo ();

		_SetShareObjsActive (false);
		_SetNormalObjsActive (true);

		m_SnapEff.SetActiveRecursively (false);
	}

	/// <summary>
	/// True for the three All share types.
	/// </summary>
	bool IsSendToGroup() {
		if (m_shareType == ShareType.ShareQQAll ||
		    m_shareType == ShareType.ShareWXAll ||
            m_shareType == ShareType.ShareFBAll) {
			return true;
		}else
			return false;
	}

	/// <summary>
	/// Reads the car under Garage's current index; this assumes the index is within m_CarsID.
	/// </summary>
	uint GetThisCarID() {
		List<uint> arrCars = Garage.Instance.m_CarsID;
		uint iCarTypeID = arrCars [Garage.Instance.m_CurrentIndex];

		return iCarTypeID;
	}

	void _SendToPlat(bool bScreenShot) {
		uint iCarTypeID = GetThisCarID();
		switch (m_shareType) {
		    case ShareType.ShareQQOne:
		    case ShareType.ShareWXOne:
			    Share.SNSShareInfo(ENMOPENPLATTIPSTYPE.EOPTT_CAR_SHOW_OFF, true, bScreenShot, mSavedFilePath, iCarTypeID);
			    break;
		    case ShareType.ShareQQAll:
		    case ShareType.ShareWXAll:
            case ShareType.ShareFBAll:
			    Share.SNSShareInfo(ENMOPENPLATTIPSTYPE.EOPTT_CAR_SHOW_OFF, false, bScreenShot, mSavedFilePath, iCarTypeID);
			    break;
        }
	}

	/// <summary>
	/// Each share handler returns early if its audience is already locked, otherwise records its
	/// type and starts the share.
	/// </summary>
	public void OnShareQQOne() {
        if (bIsShareToFriend)
            return;
		m_shareType = ShareType.ShareQQOne;
		OnShareClick ();
	}

	public void OnShareQQAll() {
        if (bIsShareToTimeline)
            return;

        m_shareType = ShareType.ShareQQAll;
		OnShareClick ();
	}

	public void OnShareWXOne() {
        if (bIsShareToFriend)
            return;

		m_shareType = ShareType.ShareWXOne;
		OnShareClick ();
	}

	public void OnShareWXAll() {
        if (bIsShareToTimeline)
            return;
		
        m_shareType = ShareType.ShareWXAll;
		OnShareClick ();
	}

    public void OnShareFBAll()
    {
        if (bIsShareToTimeline)
            return;

        m_shareType = ShareType.ShareFBAll;
        OnShareClick();
    }

    /// <summary>
    /// Logs the button press, then starts an immediate Facebook connect.
    /// </summary>
    void OnFBConnect()
    {
        SystemUtil.MTAButtonReport("btn_fbconnect_carshare");
        FBConnectMgr.Instance.OnFBConnect(FBConnectMgr.eType.Immediate);
    }

	void _SetShareObjsActive( bool bAct) {
		m_ShowBottom.SetActiveRecursively(bAct);
		m_ShowBottomL.SetActiveRecursively(bAct);
		m_ShowBottomR.SetActiveRecursively(bAct);
		m_ShowTop.SetActiveRecursively (bAct);
		
        // The VIP flag is hidden for players below level 1 whatever bAct is, and nothing here
        // turns it back on.
        if ( ssVipData.m_VipLevel < 1 )	
		    m_VipFlag.SetActiveRecursively(false);
	}

	void _SetNormalObjsActive( bool bAct) {
		m_Back.SetActiveRecursively (bAct);

		// All four platform panels are hidden first, so at most the one matching LastSelectedPlat
		// reappears, and only when bAct is true; platforms not listed show none.
		m_WXPanel.SetActiveRecursively (false);
		m_QQPanel.SetActiveRecursively (false);
        m_FBPanel.SetActiveRecursively(false);
        m_FBConnectPanel.SetActiveRecursively(false);
		if (bAct) {
			switch (WGPlatform.LastSelectedPlat) {
			case WGPlatform.ePlat.WXPLATID:
				m_WXPanel.SetActiveRecursively (true);
				break;
			case WGPlatform.ePlat.QQPLATID:
				m_QQPanel.SetActiveRecursively (true);
				break;
            case WGPlatform.ePlat.FBPLATID:
                m_FBPanel.SetActiveRecursively(true);
                break;
            case WGPlatform.ePlat.QKPLATID:
                m_FBConnectPanel.SetActiveRecursively(true);
                break;
			}
		}

        // Runs whatever bAct is, so each call unlocks every share button and restores its normal
        // sprite.
        bIsShareToFriend = false;
        bIsShareToTimeline = false;
        m_ShareToFriendBG.spriteName = "ButtonCommonGreen";
        m_ShareToTimelineBG.spriteName = "ButtonCommonGreen";
        m_FBShareToAllBG.spriteName = "FBShareBtn";

		ViewBroadcast.SetVisibleState (bAct);
	}
	
	void _SetCarInfo() {

		List<uint> arrCars = Garage.Instance.m_CarsID;
        if (arrCars.Count > 0)
        {
            sbyte chRate = ssGame.Instance.m_PlayerProfile.m_VehicleData[arrCars[Garage.Instance.m_CurrentIndex]].chRate;
            // The class sprites come from chRate; for example, chRate 3 gives "Class3" and
            // "ClassFlag3".
            m_Class.spriteName = "Class" + chRate.ToString();
            m_ClassFlag.spriteName = "ClassFlag" + chRate.ToString();
            m_ClassFlag.enabled = false;
            m_CarName.text = StringUtility.UTF8BytesToString(ref ssGame.Instance.m_PlayerProfile.m_VehicleData[arrCars[Garage.Instance.m_CurrentIndex]].szName);
        }

		uint iCarTypeID = arrCars[Garage.Instance.m_CurrentIndex];
		SSRes.VehicleParam vehicleParam = ssPlayerProfile.Instance.m_VehicleData[iCarTypeID];

        int iAccelValue = 0;
        int iMaxSpeedValue = 0;
        int iGasConsumeValue = 0;
        ssVehicleInfo vehicleInfo = ssVehicleData.m_VehicleList[iCarTypeID];
        // The three enhance levels, in the order accel, max speed, gas, are used as indexes into
        // the matching bar arrays.
        iAccelValue = vehicleInfo.EnhanceLvl[0].Value; 
        iMaxSpeedValue = vehicleInfo.EnhanceLvl[1].Value; 
        iGasConsumeValue = vehicleInfo.EnhanceLvl[2].Value;

		// Bar values are percentages scaled to a fill of 0 to 1; for example, 75 gives 0.75.
		m_Progress1.fillAmount = (vehicleParam.AccelCoefBar[iAccelValue] / 100.0f);
		m_Progress2.fillAmount = (vehicleParam.MaxSpeedBar [iMaxSpeedValue] / 100.0f);
		m_Progress3.fillAmount = (vehicleParam.GasConsumSpeedBar[iGasConsumeValue] / 100.0f);
		m_Progress4.fillAmount = (vehicleParam.fMassBar / 100.0f);

		// 填写是谁秀的车
		PlayerVisibleBaseInfo playerInfo = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo;

		string szName = StringUtility.UTF8BytesToString(ref playerInfo.szName);
		m_objShowBottomL.transform.FindChild("Name").GetComponent<UILabel> ().text = szName;

		UITexture hTex = m_objShowBottomL.transform.FindChild("Portrait").GetComponent<UITexture> ();
		// Loads the portrait for the player's own UID into the Portrait texture of the bottom-left
		// panel.
		ssNetTextureMgr.Instance.GetPortraitByID (playerInfo.stID.dwUID, ref hTex, false); 

		if ( ssVipData.m_VipLevel < 1 )	
			m_VipFlag.SetActiveRecursively (false);
	}

    public void OnShareSuccess(WGPlatform.eFlag eFlag, bool isBoradCast)
    {
        // On non-Facebook platforms both the friend and timeline buttons lock and turn grey; on
        // Facebook only the timeline lock and the Facebook button change.
        if (WGPlatform.LastSelectedPlat != WGPlatform.ePlat.FBPLATID)
        {
            bIsShareToFriend = true;
            m_ShareToFriendBG.spriteName = "ButtonCommonGrey";
            m_ShareToFriendBG.MakePixelPerfect();

            bIsShareToTimeline = true;
            m_ShareToTimelineBG.spriteName = "ButtonCommonGrey";
            m_ShareToTimelineBG.MakePixelPerfect();
        }
        else
        {
            bIsShareToTimeline = true;
            m_FBShareToAllBG.spriteName = "FBShareBtn_Grey";
            m_FBShareToAllBG.MakePixelPerfect();
        }

        // Adds the car to the show-off list and turns rotation back on before the guard is
        // cleared.
        OnResponseSeverShare(true);
        m_bSharingProc = false;
    }

    public void OnShareFailure()
    {
        // Clears only the guard; the share buttons stay as they were.
        m_bSharingProc = false;
    }
}
