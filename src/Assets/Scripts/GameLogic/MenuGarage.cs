/*
 * Drives the garage screen for the car at Garage.Instance.m_CurrentIndex. RebuildWidget reads that
 * car's configuration and ownership, then shows either a locked view with purchase buttons and
 * prices (ShowCarLock) or an owned view with modify and upgrade controls (HideCarLock), and tweens
 * four stat bars. A 0.3 s Invoke runs DelayRefreshFun afterwards, which applies the prompt flag
 * computed during the rebuild and fills the rating bonus and weekly special panels. Button
 * handlers send buy or upgrade requests, paying in gold or trophies as IsPayGold or
 * IsUpgradePayGold decide, or switch ViewGarage states.
 */
using UnityEngine;
using System.Collections.Generic;
using SSRes;
using Protocol;

public class MenuGarage : MenuComponent<MenuGarage>
{
    public GameObject	m_CountPoint;
    public GameObject	m_CarLock;
    public GameObject	m_CarLockAnim;
	public GameObject	m_CarVipFlag;
	public GameObject 	m_BuyCarVIP;
    public GameObject	m_ButtonBuyCar;
    public GameObject	m_ButtonBuyOff;
    public GameObject	m_ButtonBuyLottery;
    public GameObject	m_ButtonBuyLottery2;
    public GameObject	m_ButtonModi;
    public GameObject	m_ButtonUpgrade;
    public GameObject	m_ButtonUpgradeMax;
    public GameObject	m_ButtonUpgradeClose;

    public UIFilledSprite m_Progress1;
    public UIFilledSprite m_Progress2;
    public UIFilledSprite m_Progress3;
    public UIFilledSprite m_Progress4;
    public UIFilledSprite[] m_ProgressInc;

    public UILabel      m_BuyCost;
    public UISprite     m_BuyFlagGold;
    public UISprite     m_BuyFlagTrophy;

    public UILabel      m_UpgradeCost;
    public UISprite     m_UpgradeFlagGold;
    public UISprite     m_UpgradeFlagTrophy;

    public UISprite     m_Logo;

    public GameObject	m_PayGoldPrompt2;
    public GameObject   m_UpgradeTips;
    public GameObject   m_UpgradeTips2;
    public AudioClip	m_AudioRefit;
    
	/// <summary>
	/// Page-indicator dots, one per shown car, all destroyed and recreated by RefreshCountPoint on
	/// every rebuild.
	/// </summary>
	List<GameObject> m_CountPointList = new List<GameObject>();

    /// <summary>
    /// Marker that sits over the current car's dot; created once in Awake and only moved
    /// afterwards.
    /// </summary>
    private GameObject m_CountPointMask;

	public UILabel		m_labExtrScoreCof;
	public GameObject	m_objExtrScore;
    public GameObject	m_WeekSpecialCar;
    public UILabel      m_WeekSpecialCarDisc;
    public UISprite m_CofIcon;

    /// <summary>
    /// Vehicle ID recorded by UnlockCar so the delayed GoToShareCar can tell whether the player has
    /// switched cars in the meantime.
    /// </summary>
    private uint m_iNeedShareCar;

    /// <summary>
    /// Set while RebuildWidget runs and read by DelayRefreshFun, which applies it to
    /// m_PayGoldPrompt2 after the delay.
    /// </summary>
    private bool isShowPayGoldPrompt2;

    /// <summary>
    /// Runs 0.3 s after RebuildWidget in the garage state. It therefore sees the final
    /// isShowPayGoldPrompt2 value, even though DelayRefresh is scheduled before the branches that
    /// set that flag.
    /// </summary>
    private void DelayRefreshFun()
    {
		m_PayGoldPrompt2.SetActiveRecursively(isShowPayGoldPrompt2);
		
		List<uint> VehicleIDs = Garage.Instance.m_CarsID;
		uint iVehicleID = VehicleIDs[Garage.Instance.m_CurrentIndex];
		
		if (VehicleIDs.Count > 0)
		{
			sbyte rate = ssGame.Instance.m_PlayerProfile.m_VehicleData[iVehicleID].chRate;
			if(rate <= 0)
			{
				m_objExtrScore.SetActiveRecursively(false);
			}
			else
			{
				m_objExtrScore.SetActiveRecursively(true);
				// Rate picks the bonus icon and value: 1 gives 4, 2 gives 10, 3 gives 15. Any
				// other positive rate keeps the default 4 and leaves the icon sprite as it was.
				int iExtrScore = 4;
				if( 1 == rate )
				{
					m_CofIcon.spriteName = "GarageBuffIcon3";
					iExtrScore = 4;
				}
				else if( 2 == rate )
				{
					m_CofIcon.spriteName = "GarageBuffIcon2";
					iExtrScore = 10;
				}
				else if( 3 == rate )
				{
					m_CofIcon.spriteName = "GarageBuffIcon";
					iExtrScore = 15;
				}
				
				m_labExtrScoreCof.text = string.Format(Localization.instance.Get("MenuGarage_ExtrScore"), iExtrScore);
			}
		}
        // The weekly special panel is hidden first and shown only while the activity end time is
        // still ahead of server time; e.g. end 1000 and now 940 leaves 60 seconds.
        m_WeekSpecialCar.SetActiveRecursively(false);
        ssVehicleActivityData.VehicleActivityInfo ActiInfo = ssVehicleActivityData.GetVehicleActivityInfo(iVehicleID);
        if (null != ActiInfo)
        {
            long diffTime = (long)ActiInfo.m_EndTime - ssUtil.GetCurrentServerTime();
            if (diffTime > 0)
            {
                m_WeekSpecialCar.SetActiveRecursively(true);
                // Only the first skill ID and parameter are used. The localization key is built
                // from the skill ID, and the seconds left are formatted by ssUtil.GetTimeDesc.
                m_WeekSpecialCarDisc.text = string.Format(Localization.instance.Get("VehicleSkill" + ActiInfo.m_SkillID[0].ToString()), ActiInfo.m_SkillPara[0], ssUtil.GetTimeDesc((int)diffTime));
            }
        }
}

public void DelayRefresh()
{
	// Unity's Invoke finds the method by name, so renaming DelayRefreshFun silently stops this
	// call from doing anything.
	Invoke("DelayRefreshFun", 0.3f);
}


    private void OnModi()
    {
        SwitchModi();
    }

    /// <summary>
    /// Switches to the garage view when the MenuModi object exists and is active, and to the modify
    /// view otherwise.
    /// </summary>
    public void SwitchModi()
    {
        if (MenuModi.HasInstance && MenuModi.Instance.gameObject.active)
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
        else
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.MODI);
    }

    private void OnBuyLottery()
    {
        MenuLottery.OnLotteryBtnClick();   
    }
    

    /// <summary>
    /// Pay type follows IsPayGold. Only players with VIP level above 0 can buy VIP-exclusive cars;
    /// others get a yes/no popup whose yes action opens the VIP panel. The commodity lookup uses
    /// the native ID of the selected car, while the request is sent for ssPlayerInfo.CurVehicleID.
    /// </summary>
    private void OnBuyCar()
    {
        Protocol.ENMPAYTYPE payType;
        if (IsPayGold()) payType = Protocol.ENMPAYTYPE.EPT_PAY_GOLD;
        else             payType = Protocol.ENMPAYTYPE.EPT_PAY_TROPHY;

        uint nativeIndex = ssVehicleInfo.GetNativeID(Garage.Instance.m_CurrentSelectedCarID);

        if (ssUtil.CompareSaileTag( ssPlayerProfile.Instance.m_CommodityData[nativeIndex], SSRes.SaleTagType.ESTT_VIP_EXCLUSIVE))
        {
            if (ssVipData.m_VipLevel > 0)
            {
                ssItemData.RequestBuyCommodity(ssPlayerInfo.CurVehicleID, payType);
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.YesNo, OpenVipPanel, null, Localization.instance.Get("BuyCarVipOnly"));
            }
            return;
        }

        ssItemData.RequestBuyCommodity(ssPlayerInfo.CurVehicleID, payType);
    }
    private void OpenVipPanel()
    {
        MenuBuyVIP.m_From = ViewGarage.UIState.GARAGE;
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.BUYVIP);
    }

    private void OnBuyVIP()
    {
        MenuBuyVIP.m_From = ViewGarage.UIState.GARAGE;
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.BUYVIP);
    }

    /// <summary>
    /// Activates the menu and plays the unlock animation. If sharing is enabled, it remembers the
    /// current car and schedules GoToShareCar 1.3 s later.
    /// </summary>
    public void UnlockCar()
    {
        gameObject.SetActiveRecursively(true);
        m_CarLockAnim.SendMessage("Play");

        if (ssPlayerInfo.Instance.CanOpenShareLogic())
        {
            m_iNeedShareCar = ssPlayerInfo.CurVehicleID;

            Invoke("GoToShareCar", 1.3f);
        }
    }

    private void GoToShareCar()
    {
        // Skips the share if the player selected another car during the 1.3 s delay.
        if (ssPlayerInfo.CurVehicleID == m_iNeedShareCar)
        {
            MenuComponent<MenuViewCar>.Instance.OnShareCar();
        }
    }
    

    private void OnUpgrade()
    {
        Protocol.ENMPAYTYPE payType;
        if (IsUpgradePayGold()) payType = Protocol.ENMPAYTYPE.EPT_PAY_GOLD;
        else                    payType = Protocol.ENMPAYTYPE.EPT_PAY_TROPHY;

        bool buywithdiamond = false;
        // buywithdiamond is passed by ref only to fit the call; its value afterwards isn't read
        // here.
        ssVehicleData.RequestUpgradeVehicle(ref buywithdiamond, ssPlayerInfo.CurVehicleID, payType);
    }

    public void UpgradeDone()
    {
        NGUITools.PlaySound(m_AudioRefit);
    }

    protected override void Awake()
    {
        base.Awake();

        //记录点
        m_CountPointMask = Instantiate(Resources.Load("UI/CountPointMask")) as GameObject;
        m_CountPointMask.transform.parent = m_CountPoint.transform;
        UISprite spr = m_CountPointMask.GetComponent<UISprite>();
        m_CountPointMask.transform.localScale = new Vector3(spr.sprite.outer.width, spr.sprite.outer.height, 1);

        //升级TIPS
        Vector3 vDst = new Vector3(m_UpgradeTips.transform.localPosition.x, m_UpgradeTips.transform.localPosition.y + 10, m_UpgradeTips.transform.localPosition.z);
        TweenPosition tp = TweenPosition.Begin(m_UpgradeTips, 0.2f, vDst);
        tp.style = UITweener.Style.PingPong;

        // Increment bars start hidden; RebuildWidget shows them only while the modify menu is
        // active.
        ShowModiInc(false);
    }
    
    /// <summary>
    /// Destroys the old dots and builds one per shown car: gray when the car isn't in the owned
    /// vehicle list, white otherwise. It then moves the mask onto the current car's dot.
    /// </summary>
    public void RefreshCountPoint()
    {
        //清除
        foreach (GameObject o in m_CountPointList)
        {
            Destroy(o);
        }
        m_CountPointList.Clear();

        //创建
        float offset        = 20;
        int count           = Garage.Instance.ShowCarCount;
        // Dots sit 20 units apart, starting at minus half the count (integer division) times 20.
        // With 5 cars, startOff is -40 and the dots land at -40, -20, 0, 20, 40.
        float startOff      = - (count / 2) * offset;
        for (int i = 0; i < count; ++i)
        {
            GameObject clone = Instantiate(Resources.Load("UI/CountPoint")) as GameObject;
            clone.transform.parent = m_CountPoint.transform;
            clone.transform.localPosition = new Vector3(startOff + offset * i, 0, 0);

            UISprite spr = clone.GetComponent<UISprite>();
            clone.transform.localScale = new Vector3(spr.sprite.outer.width, spr.sprite.outer.height, 1);

            // Indexes m_CarsID by dot position, so the list needs at least ShowCarCount entries.
            if (!ssVehicleData.m_VehicleList.ContainsKey(Garage.Instance.m_CarsID[i]))
            {
                clone.GetComponent<UISprite>().color = Color.gray;
            }
            else
            {
                clone.GetComponent<UISprite>().color = Color.white;
            }
            m_CountPointList.Add(clone);
        }

        //位移掩码
        m_CountPointMask.transform.localPosition = m_CountPointList[Garage.Instance.m_CurrentIndex].transform.localPosition;
    }

    private void ShowModiInc(bool bShow)
    {
        for (int i = 0, count = m_ProgressInc.Length; i < count; i++)
        {
            m_ProgressInc[i].gameObject.SetActiveRecursively(bShow);
        }
    }

    /// <summary>
    /// Gold is allowed in three cases, tested in order: the player's level meets a nonzero
    /// iGoldLevelLimit; the achievement at iGoldAchievementID has reached iGoldAchievementLevel (-1
    /// skips this test); or the trophy price is 0. A car missing from the commodity data returns
    /// false, meaning trophies. Example: a limit of 10 with player level 12 gives gold without
    /// checking the other rules.
    /// </summary>
    public bool IsPayGold()
    {
        uint iVehicleId   = Garage.Instance.m_CurrentSelectedCarID;
        if (!ssPlayerProfile.Instance.m_CommodityData.ContainsKey(iVehicleId)) return false;

        SSRes.Commodity vehicleData = ssPlayerProfile.Instance.m_CommodityData[iVehicleId];

        bool bPayGold = false;
        
        if (vehicleData.iGoldLevelLimit != 0 && ssPlayerInfo.Level >= vehicleData.iGoldLevelLimit)
        {
            bPayGold = true;
        }
        else if (vehicleData.iGoldAchievementLevel != -1 &&
            ssAchievementData.m_AchievementList[(uint)vehicleData.iGoldAchievementID].bLevel >= vehicleData.iGoldAchievementLevel)
        {
            bPayGold = true;
        }
        else if (vehicleData.iTrophyPrice == 0)
        {
            bPayGold = true;
        }

        return bPayGold;
    }

    /// <summary>
    /// Same rule as IsPayGold, applied to the vehicle's upgrade parameters, with iUpgradeTrophy of
    /// 0 as the last fallback to gold.
    /// </summary>
    public bool IsUpgradePayGold()
    {
        uint iVehicleId = Garage.Instance.m_CurrentSelectedCarID;
        if (!ssPlayerProfile.Instance.m_VehicleData.ContainsKey(iVehicleId)) return false;

        SSRes.VehicleParam vehicleParam = ssPlayerProfile.Instance.m_VehicleData[iVehicleId];

        bool bPayGold = false;

        if (vehicleParam.iGoldLevelLimit != 0 && ssPlayerInfo.Level >= vehicleParam.iGoldLevelLimit)
        {
            bPayGold = true;
        }
        else if (vehicleParam.iGoldAchievementLevel != -1 &&
            ssAchievementData.m_AchievementList[(uint)vehicleParam.iGoldAchievementID].bLevel >= vehicleParam.iGoldAchievementLevel)
        {
            bPayGold = true;
        }
        else if (vehicleParam.iUpgradeTrophy == 0)
        {
            bPayGold = true;
        }

        return bPayGold;
    }

    /// <summary>
    /// Maps achievement level 0 to 3 onto the default value and the bronze, silver and gold
    /// thresholds of that achievement; any other level returns 0.
    /// </summary>
    private uint GetAchievementLevelValue(uint id, int level)
    {
        uint retn = 0;

        switch(level)
        {
            case 0:
                retn = ssPlayerProfile.Instance.GetAchievement(id).dwDefaultValue;
                break;
            case 1:
                retn = ssPlayerProfile.Instance.GetAchievement(id).dwBronceThreshold;
                break;
            case 2:
                retn = ssPlayerProfile.Instance.GetAchievement(id).dwSilverThreshold;
                break;
            case 3:
                retn = ssPlayerProfile.Instance.GetAchievement(id).dwGoldThreshold;
                break;
            default:
                break;
        }

        return retn;
    }

    /// <summary>
    /// Resets every conditional widget to hidden, then shows the lock or owned controls for the car
    /// at m_CurrentIndex. Returns with nothing drawn when the garage list is empty. Also returns,
    /// after logging a warning, when the car has no VehicleParam; by then the count dots are
    /// already rebuilt and the logo stays disabled.
    /// </summary>
    public override void RebuildWidget()
    {
        if (Garage.Instance.m_CarsID.Count == 0)
            return;

        m_CarVipFlag.SetActiveRecursively(false);
		
		m_objExtrScore.SetActiveRecursively(false);
        m_WeekSpecialCar.SetActiveRecursively(false);

		m_PayGoldPrompt2.SetActiveRecursively(false);
		isShowPayGoldPrompt2 = false;
		
        // Only the garage state schedules the deferred refresh, so in other states the prompt
        // stays hidden by the reset above.
        if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE)
            DelayRefresh();


        RefreshCountPoint();
			
        List<uint> VehicleIDs       = Garage.Instance.m_CarsID;

        m_UpgradeTips.SetActiveRecursively(false);
        m_UpgradeTips2.SetActiveRecursively(false);
        m_ButtonModi.SetActiveRecursively(false);
        m_ButtonUpgrade.SetActiveRecursively(false);
        m_ButtonUpgradeMax.SetActiveRecursively(false);
        m_ButtonUpgradeClose.SetActiveRecursively(false);

        UILabel tips = m_PayGoldPrompt2.transform.FindChild("Label").GetComponent<UILabel>();

        int c0level = 0;
        int c1level = 0;
        int c2level = 0;
        ssVehicleInfo objVehicleInfo;
        // Cleared in the locked branch, so it stays true only for cars the player owns; the
        // increment bars below depend on it.
        bool hasNotOwn = true;

        uint iCurrectVehicle = VehicleIDs[Garage.Instance.m_CurrentIndex];
        SSRes.VehicleParam vehicleParams = ssPlayerProfile.Instance.GetVehicleParam(iCurrectVehicle);

        m_Logo.enabled = false;
        if (null == vehicleParams)
        {
            ssLogger.LogWarning("Vehicle " + iCurrectVehicle + " Do Not Exist!!!");
            return;
        }

        // 车标资源
        if (vehicleParams.szLogo[0] != 0 && ViewGarage.m_CurrentUIState != ViewGarage.UIState.MODI)
        {
            m_Logo.enabled = true;
            m_Logo.spriteName = StringUtility.UTF8BytesToString(ref vehicleParams.szLogo);
            m_Logo.MakeSizePerfect();
        }
        else
        {
            m_Logo.enabled = false;
        }

        //未解锁
        if (!ssVehicleData.m_VehicleList.ContainsKey(iCurrectVehicle))
        {
            // Direct indexing assumes every unowned car in the garage list has an entry in
            // m_CommodityData.
            SSRes.Commodity vehicleData = ssPlayerProfile.Instance.m_CommodityData[iCurrectVehicle];

            bool enablePayGold = IsPayGold();
            ShowCarLock(enablePayGold);

            // 折扣模块显示
            if (m_ButtonBuyCar.active && ssItemData.m_DiscountItemList.ContainsKey(iCurrectVehicle))
            {
                GameObject discount = m_ButtonBuyCar.transform.FindChild("Discount").gameObject;
                discount.SetActiveRecursively(true);
                discount.transform.FindChild("Count").gameObject.GetComponent<UILabel>().text = ssItemData.GetDiscountString(iCurrectVehicle);
            }

            // 购车基础价格与车主金牌VIP折扣价格
            int tempBuyCarPrice = enablePayGold ? vehicleData.iGoldPrice : vehicleData.iTrophyPrice;
            if (ssItemData.m_DiscountItemList.ContainsKey(iCurrectVehicle))
            {
                tempBuyCarPrice = (int)(tempBuyCarPrice * ssItemData.m_DiscountItemList[iCurrectVehicle].bCutoffRate / 100.0f);
            }
            float tempBuyCarVIPPrice = tempBuyCarPrice * ssVipData.m_VipDiscount / 1000.0f;

            // 赋值
            m_BuyCost.text = ssUtil.FmtNum(tempBuyCarPrice);
            m_BuyCarVIP.transform.Find("Label").GetComponent<UILabel>().text = ssUtil.FmtNum((int)tempBuyCarVIPPrice);
            // When trophies are required, the prompt shows what unlocks gold payment. The level
            // limit comes first; otherwise it shows the achievement target against the player's
            // current achievement value.
            if (!enablePayGold)
            {
                //显示提示
                if (vehicleData.iGoldLevelLimit != 0)
                {
                    tips.text = string.Format(Localization.instance.Get("LevelUnLock"), vehicleData.iGoldLevelLimit, ssPlayerInfo.Level);
                    isShowPayGoldPrompt2 = true;
                }
                else if (vehicleData.iGoldAchievementLevel != -1)
                {
                    tips.text = string.Format(Localization.instance.Get("AchievementTitle_" + vehicleData.iGoldAchievementID.ToString() + "_Unlock"), ssUtil.FmtNum((int)GetAchievementLevelValue((uint)vehicleData.iGoldAchievementID, vehicleData.iGoldAchievementLevel)), ssUtil.FmtNum((int)ssAchievementData.m_AchievementList[(uint)vehicleData.iGoldAchievementID].dwValue));
                    isShowPayGoldPrompt2 = true;
                }
            }

            // Forces the current dot gray, matching how RefreshCountPoint colors unowned cars.
            m_CountPointList[Garage.Instance.m_CurrentIndex].GetComponent<UISprite>().color = Color.gray;

            hasNotOwn = false;
        }
        else
        {
            HideCarLock();

            // Period-type cars with a positive validity show their remaining time in the same
            // prompt label instead of a gold hint.
            if ( ssVehicleData.m_VehicleList[iCurrectVehicle].m_ItemType == Protocol.ItemDBType.EIDBT_PERIOD
                && ssVehicleData.m_VehicleList[iCurrectVehicle].m_ValidTime > 0 )
            {
                // 限时车辆显示
                isShowPayGoldPrompt2 = true;
                tips.text = ssUtil.GetRestTime(ssVehicleData.m_VehicleList[iCurrectVehicle].m_ObtainTime, ssVehicleData.m_VehicleList[iCurrectVehicle].m_ValidTime);
            }

            m_CountPointList[Garage.Instance.m_CurrentIndex].GetComponent<UISprite>().color = Color.white;

            objVehicleInfo = ssVehicleData.m_VehicleList[iCurrectVehicle];
            c0level = objVehicleInfo.EnhanceLvl[0].Value;
            c1level = objVehicleInfo.EnhanceLvl[1].Value;
            c2level = objVehicleInfo.EnhanceLvl[2].Value;

            // Level 4 is the cap for each of the three enhancement slots. The bar arrays are
            // indexed by these levels, so they need entries 0 through 4.
            bool bUpgradeMax = c0level == 4 && c1level == 4 && c2level == 4;
            if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.MODI)
            {
                m_CountPoint.SetActiveRecursively(false);
            }
            else
            {
                m_CountPoint.SetActiveRecursively(true);

                if (!bUpgradeMax)
                {
                    m_ButtonModi.SetActiveRecursively(true);
                }

                // The lowest of the three levels selects the next enhancement cost. The tip shows
                // if either gold or trophies times 80 covers it; e.g. cost 400, gold 300 and 5
                // trophies gives 400 ≤ 400, so it shows.
                int indexNotMax = Mathf.Min(Mathf.Min(c0level, c1level), c2level);
                if (!isShowPayGoldPrompt2 && !bUpgradeMax)
                {
                    if (vehicleParams.EnhanceGold[indexNotMax] <= ssPlayerInfo.Gold || vehicleParams.EnhanceGold[indexNotMax] <= ssPlayerInfo.Trophy * 80)
                    {
                        m_UpgradeTips2.SetActiveRecursively(true);
                    }
                }
            }

            // With every slot at 4, the car is either fully upgraded or can upgrade to a new
            // model. When fully upgraded, the close button shows if ID + 1 has vehicle data;
            // otherwise the max button shows.
            if (bUpgradeMax)
            {
                //车辆属性全部满级
                if (ssVehicleInfo.IsUpgradeDone(objVehicleInfo.ID) )
                {
                    //车辆升级到最高级
                    if (ssPlayerProfile.Instance.m_VehicleData.ContainsKey(objVehicleInfo.ID + 1))
                    {
                        m_ButtonUpgradeClose.SetActiveRecursively(true);
                    }
                    else
                    {
                        m_ButtonUpgradeMax.SetActiveRecursively(true);
                    }
                    m_ButtonUpgrade.SetActiveRecursively(false);
                }
                else
                {
                    m_ButtonUpgrade.active = true;
                    m_ButtonUpgrade.SetActiveRecursively(true);

                    //未升级满
                    bool bUpgradePayGold = IsUpgradePayGold();
                    // The cost label and currency flag follow IsUpgradePayGold. In the trophy
                    // case, the prompt label gets the same unlock hint as the purchase path, taken
                    // from the vehicle parameters.
                    if (bUpgradePayGold)
                    {
                        m_UpgradeCost.text = ssUtil.FmtNum(vehicleParams.iUpgradeGold);
                        m_UpgradeFlagGold.gameObject.active = true;
                        m_UpgradeFlagTrophy.gameObject.active = false;
                    }
                    else
                    {
                        m_UpgradeCost.text = ssUtil.FmtNum(vehicleParams.iUpgradeTrophy);
                        m_UpgradeFlagGold.gameObject.active = false;
                        m_UpgradeFlagTrophy.gameObject.active = true;

                        if (vehicleParams.iGoldLevelLimit != 0)
                        {
                            tips.text = string.Format(Localization.instance.Get("LevelUnLock"), vehicleParams.iGoldLevelLimit, ssPlayerInfo.Level);
                            isShowPayGoldPrompt2 = true;
                        }
                        else if (vehicleParams.iGoldAchievementLevel != -1)
                        {
                            tips.text = string.Format(Localization.instance.Get("AchievementTitle_" + vehicleParams.iGoldAchievementID.ToString() + "_Unlock"), ssUtil.FmtNum((int)GetAchievementLevelValue((uint)vehicleParams.iGoldAchievementID, vehicleParams.iGoldAchievementLevel)), ssUtil.FmtNum((int)ssAchievementData.m_AchievementList[(uint)vehicleParams.iGoldAchievementID].dwValue));
                            isShowPayGoldPrompt2 = true;
                        }
                    }

                    m_UpgradeTips.SetActiveRecursively(true);
                    // The tip sprite is named after the next vehicle ID; e.g. car 12 uses sprite
                    // "13".
                    m_UpgradeTips.transform.FindChild("Tips").gameObject.GetComponent<UISprite>().spriteName = (iCurrectVehicle + 1).ToString();
                    m_UpgradeTips.transform.FindChild("Tips").gameObject.GetComponent<UISprite>().MakePixelPerfect();

                }
            }
            else
            {
                m_ButtonUpgrade.SetActiveRecursively(false);
            }
        }


        //对比条
        bool[] vBarsChanged = new bool[3];
        if (Mathf.Abs(m_Progress1.fillAmount - vehicleParams.AccelCoefBar[c0level] / 100.0f) > 0.005)
        {
            TweenFillAmount.Begin(m_Progress1.gameObject, .3f, vehicleParams.AccelCoefBar[c0level] / 100.0f);
            vBarsChanged[0] = true;
        }
        if (Mathf.Abs(m_Progress2.fillAmount - vehicleParams.MaxSpeedBar[c1level] / 100.0f) > 0.005)
        {
            TweenFillAmount.Begin(m_Progress2.gameObject, .3f, vehicleParams.MaxSpeedBar[c1level] / 100.0f);
            vBarsChanged[1] = true;
        }
        if (Mathf.Abs(m_Progress3.fillAmount - vehicleParams.GasConsumSpeedBar[c2level] / 100.0f) > 0.005)
        {
            TweenFillAmount.Begin(m_Progress3.gameObject, .3f, vehicleParams.GasConsumSpeedBar[c2level] / 100.0f);
            vBarsChanged[2] = true;
        }
        if (Mathf.Abs(m_Progress4.fillAmount - vehicleParams.fMassBar / 100.0f) > 0.005)
        {
            TweenFillAmount.Begin(m_Progress4.gameObject, .3f, vehicleParams.fMassBar / 100.0f);
        }

        //增幅
        if (hasNotOwn)
        {
            m_ProgressInc[0].fillAmount = vehicleParams.AccelCoefBar[c0level] / 100.0f;
            m_ProgressInc[1].fillAmount = vehicleParams.MaxSpeedBar[c1level] / 100.0f;
            m_ProgressInc[2].fillAmount = vehicleParams.GasConsumSpeedBar[c2level] / 100.0f;
        }

        //显示增加属性条
        if (MenuModi.HasInstance && MenuModi.Instance.gameObject.active && hasNotOwn)
        {
            ShowModiInc(true);

            if (c0level < 4)
            {
                if (vBarsChanged[0]) TweenFillAmount.Begin(m_ProgressInc[0].gameObject, .3f, vehicleParams.AccelCoefBar[c0level + 1] / 100.0f);
                else m_ProgressInc[0].fillAmount = vehicleParams.AccelCoefBar[c0level + 1] / 100.0f;
            }

            if (c1level < 4)
            {
                if (vBarsChanged[1]) TweenFillAmount.Begin(m_ProgressInc[1].gameObject, .3f, vehicleParams.MaxSpeedBar[c1level + 1] / 100.0f);
                else m_ProgressInc[1].fillAmount = vehicleParams.MaxSpeedBar[c1level + 1] / 100.0f;
            }

            if (c2level < 4)
            {
                if (vBarsChanged[2]) TweenFillAmount.Begin(m_ProgressInc[2].gameObject, .3f, vehicleParams.GasConsumSpeedBar[c2level + 1] / 100.0f);
                else m_ProgressInc[2].fillAmount = vehicleParams.GasConsumSpeedBar[c2level + 1] / 100.0f;
            }
        }
        else
        {
            ShowModiInc(false);
        }
    }

    /// <summary>
    /// Hides all purchase buttons, then picks one set from the sale tags, checked in order:
    /// lottery-only, buy or lottery, not for sale, VIP discount with VIP level above 0, VIP
    /// exclusive, or plain buy. The first match wins, so a car tagged both not-for-sale and lottery
    /// never reaches the not-for-sale branch.
    /// </summary>
    private void ShowCarLock(bool bGoldBuy)
    {
        m_CarLock.SetActiveRecursively(true);
        m_CarLockAnim.SetActiveRecursively(false);

        m_BuyCarVIP.SetActiveRecursively(false);
        m_ButtonBuyCar.SetActiveRecursively(false);
        m_ButtonBuyOff.SetActiveRecursively(false);
        m_ButtonBuyLottery.SetActiveRecursively(false);
        m_ButtonBuyLottery2.SetActiveRecursively(false);

        //买车方式
        uint iVehicleId = ssVehicleInfo.GetNativeID(Garage.Instance.m_CurrentSelectedCarID);

        // 抽奖车
        if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[iVehicleId], SSRes.SaleTagType.ESTT_NOT_FOR_SALE) &&
            ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[iVehicleId], SSRes.SaleTagType.ESTT_DRAWLOTTERY))
        {
            m_ButtonBuyLottery.SetActiveRecursively(true);
        }
            // 既可以进行抽奖,也可以进行购买的车辆
        else if (!ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[iVehicleId], SSRes.SaleTagType.ESTT_NOT_FOR_SALE) &&
            ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[iVehicleId], SSRes.SaleTagType.ESTT_DRAWLOTTERY))
        {
            m_ButtonBuyCar.SetActiveRecursively(true);
            m_ButtonBuyLottery2.SetActiveRecursively(true);
        }
            // 真正意义下的非卖品
        else if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[iVehicleId], SSRes.SaleTagType.ESTT_NOT_FOR_SALE))
        {
            m_ButtonBuyOff.SetActiveRecursively(true);
        }   // 车辆可以进行VIP折扣的车辆 并且自身VIP等级大于0
        else if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[iVehicleId], SSRes.SaleTagType.ESTT_VIP_DISCOUNT) && ssVipData.m_VipLevel > 0)
        {
            m_BuyCarVIP.SetActiveRecursively(true);
            m_ButtonBuyCar.SetActiveRecursively(true);
        }   // 车辆只有VIP车主才能购买
        else if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[iVehicleId], SSRes.SaleTagType.ESTT_VIP_EXCLUSIVE))
        {
            m_CarVipFlag.SetActiveRecursively(true);
            m_ButtonBuyCar.SetActiveRecursively(true);
        }   // 其它优惠车或者冠军车
        else
        {
            m_ButtonBuyCar.SetActiveRecursively(true);
        }

        // The currency flag is set from bGoldBuy only when the buy button ended up visible.
        if (m_ButtonBuyCar.active)
        {
            if (!bGoldBuy)
            {
                m_BuyFlagGold.gameObject.active = false;
                m_BuyFlagTrophy.gameObject.active = true;
            }
            else
            {
                m_BuyFlagGold.gameObject.active = true;
                m_BuyFlagTrophy.gameObject.active = false;
            }
        }

        m_ButtonModi.SetActiveRecursively(false);
        m_ButtonUpgrade.SetActiveRecursively(false);

        // The discount badge is always hidden here; RebuildWidget enables it again afterwards when
        // a discount applies.
        GameObject discount = m_ButtonBuyCar.transform.FindChild("Discount").gameObject;
        discount.SetActiveRecursively(false);
    }

    /// <summary>
    /// Owned view: clears every purchase control and shows only the VIP flag when the car carries
    /// the VIP-exclusive tag.
    /// </summary>
    private void HideCarLock()
    {
        m_CarLock.SetActiveRecursively(false);
        m_BuyCarVIP.SetActiveRecursively(false);
        m_ButtonBuyCar.SetActiveRecursively(false);
        m_ButtonBuyOff.SetActiveRecursively(false);
        m_ButtonBuyLottery.SetActiveRecursively(false);
        m_ButtonBuyLottery2.SetActiveRecursively(false);

        //买车方式
        uint iVehicleId = ssVehicleInfo.GetNativeID(Garage.Instance.m_CurrentSelectedCarID);
        if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[iVehicleId], SSRes.SaleTagType.ESTT_VIP_EXCLUSIVE))
        {
            m_CarVipFlag.SetActiveRecursively(true);
        }
    }

    protected override void AfterVisible()
    {
        // The lock animation is hidden whenever the menu becomes visible; UnlockCar activates it
        // explicitly when playing.
        m_CarLockAnim.SetActiveRecursively(false);
    }

    protected override void AfterInvisible()
    {
    }

    private void OnQuickStart()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHOP);
    }
}
