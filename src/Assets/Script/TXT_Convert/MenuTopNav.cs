/*
 * Runs the top navigation bar of the garage screens. Awake builds the class stars and tire icons
 * once. RebuildWidget then fills trophy, gold, tire and car-class values from static player state
 * and picks which panels to show from ViewGarage.m_CurrentUIState. While fewer than MaxTireCount
 * tires are held, Update rewrites the refill countdown about once a second. OnBackHome maps the
 * current UI state, or a saved m_StateFrom, to the state to return to. Awake must run first,
 * because RebuildWidget, GetCurrentHeartWorldPos and onNotifyIntegral index the lists it fills.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Protocol;

public class MenuTopNav : MenuComponent<MenuTopNav> {

	/// <summary>
	/// Sets the number of tire icons. RebuildWidget and ChangeClass also use it as the star loop
	/// bound, so it must not exceed the five stars Awake creates.
	/// </summary>
	const int MaxTireCount	= 5;

	/// <summary>
	/// Time.time of the last countdown write. It starts at 0, so the first write happens once play
	/// time passes one second.
	/// </summary>
	float mLastRefillTimeUpdateTime;
    /// <summary>
    /// When not STATE_NULL, OnBackHome returns to this state and clears it, ahead of every
    /// per-state rule.
    /// </summary>
    public static ViewGarage.UIState m_StateFrom = ViewGarage.UIState.STATE_NULL;

	public GameObject	m_TopBackButton;
	public GameObject	m_HomeButton;
	public GameObject	m_ShowClass;
	public GameObject	m_ShowTire;
	public GameObject	m_ShowDiamend ;
    public UILabel      m_LabelTrophy;
	public UILabel		m_LabelTrophy2;
	public UILabel		m_LabelGold;
	public UILabel		m_LabelGold2 ;
	public UILabel		m_LabelTime ;
    public GameObject   m_ClassRoot;
    public UISprite     m_ClassFlag;
	public UISprite		m_Class ;
    public UILabel      m_CarName;
    public GameObject   m_ClassTitle;
    public GameObject[] m_Effects;
    /// <summary>
    /// Read only in Awake, so changing it later does not move stars already placed.
    /// </summary>
    public int          m_StarSpacing = 30;
	List<UIFilledSprite>	m_TireIcons = new List<UIFilledSprite>();
	List<GameObject>	m_Stars	= new List<GameObject>();
    
    public GameObject m_Effect1;
    //play the awardAni when child ui show
    public GameObject m_LoginAwordAnim;
    private UIItemFly uiItemFly;
    //for quest anim
    public Transform m_HeartGroup;

    #region lifecycle
    protected override void Awake()
    {
        // m_LoginAwordAnim must be assigned, since GetComponent is called on it here with no null
        // check.
        uiItemFly = m_LoginAwordAnim.GetComponent<UIItemFly>();
        base.Awake();
        // Each slot gets a background star and a depth-2 foreground star at the same spot, but
        // only the foreground goes into m_Stars. Hiding a star therefore leaves its background as
        // an empty slot. For index 2 the x is 30*2 + flag x + 154.
        for (int index = 0; index < 5; ++index) 
		{
			GameObject starBG = new GameObject("StarBG" + index.ToString());
            starBG.layer = m_ClassRoot.layer;
            UISprite bg = starBG.AddComponent< UISprite >();
            starBG.transform.parent = m_ClassRoot.transform;

            bg.atlas = m_Class.atlas;
            bg.spriteName = "TopStarBG";
            bg.MakePixelPerfect();
            starBG.transform.localPosition = new Vector3(m_StarSpacing * index + m_ClassFlag.transform.localPosition.x + 154, m_ClassFlag.transform.localPosition.y + 2, 0);


            GameObject go = new GameObject("Star" + index.ToString());
            go.layer = m_ClassRoot.layer;
            UISprite sprite = go.AddComponent<UISprite>();
            go.transform.parent = m_ClassRoot.transform;

            sprite.atlas = m_Class.atlas;
            sprite.spriteName = "TopStar" ;
            sprite.depth = 2;
            sprite.MakePixelPerfect();
            go.transform.localPosition = new Vector3(m_StarSpacing * index + m_ClassFlag.transform.localPosition.x + 154, m_ClassFlag.transform.localPosition.y + 2, 0);

			m_Stars.Add(go);
        }

		float		posX = m_HeartGroup.localPosition.x;
		float		posY = m_HeartGroup.localPosition.y;
		// The prefab is loaded once and cloned MaxTireCount times, each 50 units to the right of
		// the last, starting at m_HeartGroup's local position.
		UnityEngine.Object	asset = Resources.Load("UI/ItemTire");
		for (int index = 0; index < MaxTireCount; ++index)
		{
			GameObject go = GameObject.Instantiate(asset) as GameObject;
			go.transform.parent = m_ShowTire.transform;
			go.transform.localPosition	= new Vector3(posX + index * 50, posY, 0);

			UISprite	l_UISprite	= go.GetComponent<UISprite>();
			// Scale is set to the sprite's outer pixel size so the widget draws at its native
			// size.
			go.transform.localScale	= new Vector3(l_UISprite.sprite.outer.width, l_UISprite.sprite.outer.height, 1);
			// RebuildWidget disables this TweenFillAmount or restarts it through
			// TweenFillAmount.Begin.
			go.AddComponent<TweenFillAmount>();
			m_TireIcons.Add(go.GetComponent<UIFilledSprite>());
		}
    }
    public void PlayGetLoginAwordAnim(Vector3 worldPos)
    {
        if (m_LoginAwordAnim != null)
        {
            // The particle flies from the given world position to the second gold label. LastTime
            // records the start time.
            m_LoginAwordAnim.SetActiveRecursively(true);
            uiItemFly.StartPos = worldPos;
            uiItemFly.EndPos = m_LabelGold2.transform.position;
            uiItemFly.LastTime = Time.time;
            uiItemFly.IsFinished = false;
            m_LoginAwordAnim.GetComponent<ParticleSystem>().Play();
        }
    }
    void PlayGetLoginAwordAnimFinish(UITweener t)
    {
        // After this destroy, Unity's null comparison makes PlayGetLoginAwordAnim skip its body.
        Destroy(m_LoginAwordAnim);
    }
    //for quest anim
    public Vector3 GetCurrentHeartWorldPos()
    {
        // Clamps to the last icon, e.g. Tire 7 gives index 4, while Tire 2 gives index 2, the icon
        // now refilling.
        int current = ssPlayerInfo.Tire > MenuTopNav.MaxTireCount - 1 ? MenuTopNav.MaxTireCount - 1 : ssPlayerInfo.Tire;
        return m_TireIcons[current].transform.position;
    }
    void RefreshTireCount()
    {
        // Writes the label only at or above the cap, since Update owns it below the cap. Tire 5
        // shows a yellow "Max"; Tire 8 shows "+3".
        if (ssPlayerInfo.Tire >= MenuTopNav.MaxTireCount)
        {
            if (ssPlayerInfo.Tire == MenuTopNav.MaxTireCount)
            {
                m_LabelTime.text = "Max";
                m_LabelTime.color = Color.yellow;
            }
            else
            {
                uint count = (uint)(ssPlayerInfo.Tire - MenuTopNav.MaxTireCount);
                m_LabelTime.text = "+" + count.ToString();
                m_LabelTime.color = Color.white;
            }
        }
    }
	void	Update()
	{
		// The one-second check limits string rebuilding. A zero refill time leaves the last text
		// in place.
		if (ssPlayerInfo.Tire < MenuTopNav.MaxTireCount && 
			ssHeartData.NextRefillTireTime > 0 &&
			Time.time - mLastRefillTimeUpdateTime > 1)
		{
            m_LabelTime.text = GetTimeString(ssHeartData.NextRefillTireTime);
			m_LabelTime.color = Color.white;
			mLastRefillTimeUpdateTime	= Time.time;
		}
	}
	string	GetTimeString(float time)
	{
		// For example, 125.7 seconds gives "2:05". Minutes are capped at 59, so 4000 seconds shows
		// "59:40".
		uint min = (uint)(time / 60);
		min = (uint)(min > 59 ? 59 : min);
		uint sec = ((uint)time % 60);

		return min.ToString() + ":" + sec.ToString("d2");
	}
    public void RefreshTopBackButton()
    {
        // Nothing changes while this object is inactive. Only HOME on the Friend panel without PVP
        // swaps the back button for the home button.
        if (gameObject.active)
        {
            if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.HOME)
            {
                if (MenuFriend.m_PanelType == MenuFriend.PanelType.Friend && !MenuFriend.m_IsShowPVP)
                {
                    m_TopBackButton.SetActiveRecursively(false);
                    m_HomeButton.SetActiveRecursively(true);
                }
                else
                {
                    m_TopBackButton.SetActiveRecursively(true);
                    m_HomeButton.SetActiveRecursively(false);
                }
            }
            else
            {
                m_TopBackButton.SetActiveRecursively(true);
                m_HomeButton.SetActiveRecursively(false);
            }
        }
    }

    public override void RebuildWidget()
    {
        // RefreshTopBackButton and ChangeClass run first, then labels and icons. RefreshTireCount
        // runs last, so "Max" or "+n" wins over the countdown.
        RefreshTopBackButton();
        ChangeClass();
		
		m_LabelTrophy.text		= ssUtil.FmtNum(ssPlayerInfo.Trophy);
        m_LabelTrophy2.text		= ssUtil.FmtNum(ssPlayerInfo.Trophy);
		m_LabelGold.text		= ssUtil.FmtNum(ssPlayerInfo.Gold);
		m_LabelGold2.text		= ssUtil.FmtNum(ssPlayerInfo.Gold);

		for (int index = 0; index < MenuTopNav.MaxTireCount; ++index)
		{
			// Every tween is stopped first so a tween from an earlier rebuild cannot keep filling
			// an icon that is now full or empty.
			m_TireIcons[index].gameObject.GetComponent<TweenFillAmount>().enabled	= false;
			if (index < ssPlayerInfo.Tire)
			{
				m_TireIcons[index].fillAmount	= 1;
			}
			else if (index == ssPlayerInfo.Tire)
			{
				// Fill is the elapsed part of the refill. With RefillTime 300 and 120 seconds left
				// it starts at 0.6, then tweens to 1 over the remaining 120 seconds.
				m_TireIcons[index].fillAmount	= (ssHeartData.RefillTime - ssHeartData.NextRefillTireTime) / ssHeartData.RefillTime;
				TweenFillAmount.Begin(m_TireIcons[index].gameObject, ssHeartData.NextRefillTireTime, 1f, null);
			}
			else 
			{
				m_TireIcons[index].fillAmount	= 0;
			}
		}

        // CAR_VIEW leaves all three panels as they were. Other unlisted states show tires but
        // leave the diamond panel unchanged.
        if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE ||
			ViewGarage.m_CurrentUIState == ViewGarage.UIState.MODI)
        {
            m_ShowClass.SetActiveRecursively(true);
            m_ShowTire.SetActiveRecursively(false);
            m_ShowDiamend.SetActiveRecursively(false);
            if (Garage.Instance.m_CarsID.Count > 0)
            {
                sbyte chRate = ssGame.Instance.m_PlayerProfile.m_VehicleData[Garage.Instance.m_CarsID[Garage.Instance.m_CurrentIndex]].chRate;

                for (int index = 0; index < MenuTopNav.MaxTireCount; ++index)
                {
                    // Stars 0 through chRate are shown, so chRate 2 lights three stars and a
                    // chRate of 4 or more lights all five.
                    if (index <= chRate)
                    {
                        m_Stars[index].active = true;
                    }
                    else
                    {
                        m_Stars[index].active = false;
                    }
                }
            }
        }
		else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.FRIEND_BONUS ||
				 ViewGarage.m_CurrentUIState == ViewGarage.UIState.RACER)
		{
			m_ShowClass.SetActiveRecursively(false);
			m_ShowTire.SetActiveRecursively(true);
			m_ShowDiamend.SetActiveRecursively(true);
		}
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.HOME ||
				 ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHOP ||
			     ViewGarage.m_CurrentUIState == ViewGarage.UIState.POWERUP)
        {
            m_ShowClass.SetActiveRecursively(false);
            m_ShowTire.SetActiveRecursively(true);
            m_ShowDiamend.SetActiveRecursively(true);
        }
        else if (ViewGarage.m_CurrentUIState != ViewGarage.UIState.CAR_VIEW)
        {
            m_ShowClass.SetActiveRecursively(false);
            m_ShowTire.SetActiveRecursively(true);
        }
		
		RefreshTireCount();
    }

    public void PlayEffect()
    {
        // Clearing the pending call first means repeated calls within half a second play the
        // effect once, 0.5 s after the last call.
        CoroutineManager.RemoveInvoke(this, "DelayPlayEffect");
        CoroutineManager.Invoke(this, "DelayPlayEffect", 0.5f);
    }

    void DelayPlayEffect()
    {
        m_Effect1.SetActiveRecursively(true);
        // The effect object is switched on before Play is sent, so a receiver on an inactive
        // object still gets the message.
        m_Effect1.SendMessage("Play");
    }
    void ChangeClass()
    {
        if (Garage.Instance.m_CarsID.Count > 0)
        {
            sbyte chRate = ssGame.Instance.m_PlayerProfile.m_VehicleData[Garage.Instance.m_CarsID[Garage.Instance.m_CurrentIndex]].chRate;
            // Sprite names come from the class number, e.g. chRate 3 gives "Class3" and
            // "ClassFlag3". The flag is hidden but still anchors star positions.
            m_Class.spriteName  = "Class" + chRate.ToString();
            m_ClassFlag.spriteName = "ClassFlag" + chRate.ToString();
            m_ClassFlag.enabled = false;
            // The name is read from the same vehicle entry, looked up through the selected index
            // in the garage list.
            m_CarName.text = StringUtility.UTF8BytesToString(ref ssGame.Instance.m_PlayerProfile.m_VehicleData[Garage.Instance.m_CarsID[Garage.Instance.m_CurrentIndex]].szName);
            for (int index = 0; index < MenuTopNav.MaxTireCount; ++index)
            {
                if (index <= chRate)
                {
                    m_Stars[index].active = true;
                }
                else
                {
                    m_Stars[index].active = false;
                }
            }

        }
     
    }
    void OnChangeClassFinish(UITweener tween)
    {
       
    }
    #endregion

    #region action
    protected void OnBackHome()
    {
        // A stored origin state wins and is used once, then reset.
        if (m_StateFrom != ViewGarage.UIState.STATE_NULL)
        {
            ViewGarage.Instance.SetUIState(m_StateFrom);
            m_StateFrom = ViewGarage.UIState.STATE_NULL;
        }
		else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.QUEST ||
			     ViewGarage.m_CurrentUIState == ViewGarage.UIState.MAIL  ||
				 ViewGarage.m_CurrentUIState == ViewGarage.UIState.LOCATION || 
				 ViewGarage.m_CurrentUIState == ViewGarage.UIState.SETTING ||
				 ViewGarage.m_CurrentUIState == ViewGarage.UIState.RACER ||
				 ViewGarage.m_CurrentUIState == ViewGarage.UIState.PLAYER_INFO ||
                 ViewGarage.m_CurrentUIState == ViewGarage.UIState.PVP || 
				 ViewGarage.m_CurrentUIState == ViewGarage.UIState.FRIEND_BONUS ||
                 ViewGarage.m_CurrentUIState == ViewGarage.UIState.BUYVIP ||
                ViewGarage.m_CurrentUIState == ViewGarage.UIState.STARINFO ||
                ViewGarage.m_CurrentUIState == ViewGarage.UIState.STARQUEST
			   )
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.POWERUP)
        {
			ViewGarage.Instance.SetUIState(ViewGarage.UIState.RACER);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.MEDAL)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.PLAYER_INFO);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHOP)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
        }
		else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.MODI)
		{
			ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
		}
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE)
        {
            // Leaving the garage also puts the race mode back to endless.
            ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_ENDLESS;
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.HOME)
        {
            // On HOME, back first closes PVP, then returns a non-Friend panel to Friend. On the
            // Friend panel without PVP nothing happens, and the home button is shown instead.
            if (MenuFriend.m_PanelType == MenuFriend.PanelType.Friend && MenuFriend.m_IsShowPVP)
            {
                MenuFriend.m_IsShowPVP = false;
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
            }
            else if (MenuFriend.m_PanelType != MenuFriend.PanelType.Friend)
            {
                MenuFriend.m_PanelType = MenuFriend.PanelType.Friend;
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
            }
        } 
		else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.FLOW)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.SETTING);
        }
    }
    public void OnAddTire()
    {
        // Each shop entry point opens the same gold shop and picks a section by the message name
        // Select1, Select2 or Select3.
        MenuShopGold menu = MenuShopGold.Create();
        menu.SendMessage("Select1");
    }
    public void OnAddGold()
    {
        MenuShopGold menu = MenuShopGold.Create();
        menu.SendMessage("Select2");
    }
    public void OnAddTrophy()
    {
        // Only the trophy entry reports a click before opening the shop.
        SystemUtil.MTAButtonReport("add_diamond_click");
        MenuShopGold menu = MenuShopGold.Create();
        menu.SendMessage("Select3");
    }
    public void OnSetting()
    {
        MenuSetting.Instance.Visable(true);
    }
    void OnMessage()
    {
        // MenuLeftNav is refreshed after the state change so it reflects the mail view.
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.MAIL);
        MenuLeftNav.Refresh();
    }
    #endregion

    #region notify
    /// <summary>
    /// A finished tire starts the cooldown on the next icon. The last index returns early because
    /// no icon follows it; for example, index 3 starts icon 4.
    /// </summary>
    void onNotifyIntegral(int tireIndex)
    {
        //refill the tire
        if (tireIndex >= MenuTopNav.MaxTireCount - 1)
        {
            return;
        }

		m_TireIcons[tireIndex + 1].GetComponent<TireController>().BeginCD(0);
    }

    void OnNotifyUpdateCDTime(float time)
    {

    }
    #endregion

    public void ScrollMoney(int newValue)
    {
        // The old value is parsed back from the label with its commas removed, so the label must
        // hold a plain formatted integer.
        string temp = m_LabelGold.text.Replace(",", string.Empty);
        int oldValue = int.Parse(temp);;
        // For example, going from 1,000 to 1,200 gives 1 - 200/1000*0.8 = 0.84. Float division
        // keeps the fraction.
        float progress = 1.0f - (float)(newValue - oldValue) / oldValue * 0.8f;
        // Both gold labels get the same start, end, 1.5-second duration and progress, so they stay
        // in step.
        m_LabelGold.BeginSmoothNumber(oldValue, newValue, true, 1.5f, progress);
        m_LabelGold2.BeginSmoothNumber(oldValue, newValue, true, 1.5f, progress);
    }
}
