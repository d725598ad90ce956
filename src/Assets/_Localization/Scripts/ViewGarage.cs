/*
 * Drives the garage scene's menus by UI state. Awake sets Instance, creates an ssGame object when
 * none exists, and creates each menu hidden under this object, keyed by type name in m_Menu; menus
 * can also register later through SetMenuComponent. SetUIState reads the state's row in m_UIState,
 * shows every registered menu named there, hides the rest, and moves the garage camera to suit the
 * state. Start resets pause, music and coroutines, then applies the static m_CurrentUIState, so a
 * state set before this view starts is the one shown. OnDestroy empties the registry and clears
 * Instance.
 */
using UnityEngine;
using System.Collections;

using HutongGames.PlayMaker;
using System.Collections.Generic;

public class ViewGarage : MonoBehaviour, IMenuComponentContainer
{
    #region UI 切换参数

    /// <summary>
    /// SetUIState indexes the m_UIState table by (int)state, so these values must stay in the same
    /// order as its rows, with HOME as row 0; STATE_NULL is -1 and has no row.
    /// </summary>
    public enum UIState
    {
        STATE_NULL = -1,
        HOME,
        SHOP,
        GARAGE,
        RACER,
        PVP,
        MODI,
        CAR_VIEW,
		QUEST,
        MAIL,
        PLAYER_INFO,
		MEDAL,
        FRIEND_BONUS,
		SHOP_GOLD,
        SETTING,
        FLOW,
        LOCATION,
        HELP,
        POWERUP,
		FEEDBACK,
        SHARE_CAR,
        LOTTERY,
        BUYVIP,
        STARINFO,
        STARQUEST,
		ONLY_BACKGROUND,
    };

    /// <summary>
    /// Each row lists the type names of the menus to show for one state, read left to right up to
    /// the first empty entry. A row of only empty strings, as for SHOP_GOLD and ONLY_BACKGROUND,
    /// hides every registered menu. A name with no m_Menu key has no effect, because SetUIState
    /// walks the keys, not the row.
    /// </summary>
    public string[,] m_UIState = new string[,]
    {
        // HOME
        { "MenuTopNav", "AnchorReady", "MenuFriend", "MenuQuickStart", "MenuCarClick", string.Empty, string.Empty },
        // SHOP
        { "MenuTopNav", "MenuShop", "MenuQuickStart", string.Empty, string.Empty, string.Empty, string.Empty },
        // GARAGE
        { "MenuTopNav", "MenuGarage", "MenuArrow", "MenuQuickStart", string.Empty, string.Empty, string.Empty },
        // RACER
        { "MenuTopNav", "MenuRacer", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // PVP
        { "MenuTopNav", "MenuPVP", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // MODI
        { "MenuTopNav", "MenuGarage", "MenuModi", "MenuQuickStart", string.Empty, string.Empty, string.Empty },
        // CAR_VIEW
        { "MenuViewCar", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // QUEST
        { "MenuTopNav", "MenuQuest", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // MAIL
        { "MenuTopNav", "MenuMail", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // PLAYER_INFO
        { "MenuTopNav", "MenuPlayerInfo", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // MEDAL
        { "MenuTopNav", "MenuMedal", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // FRIEND_BONUS
        { "MenuTopNav", "MenuFriendBonus", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // SHOP_GOLD
        { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // SETTING
        { "MenuTopNav", "MenuSetting", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // FLOW
        { "MenuTopNav", "MenuFlow", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // LOCATION
        { "MenuTopNav", "MenuLocation", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // HELP
        { "MenuHelp", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // POWERUP
        { "MenuPowerUp", "MenuTopNav", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // FEEDBACK
        { "MenuFeedBack", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // SHARE_CAR
        { "MenuShareCar", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // LOTTERY
        { "MenuLottery", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // BUYVIP
        { "MenuTopNav", "MenuBuyVIP", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // STARINFO
        { "MenuTopNav", "MenuStarInfo", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // STARQUEST
        { "MenuTopNav", "MenuStarQuest", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        // ONLY_BACKGROUND
        { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
    };

    #endregion


    public Camera m_UICamera;
    /// <summary>
    /// Static, so the last state set outlives this component, and Start reapplies it when a new
    /// instance starts.
    /// </summary>
    public static UIState m_CurrentUIState = UIState.HOME;
    GameObject cachedGo;

    /// <summary>
    /// Keyed by the menu type's ToString() name, the same strings the m_UIState rows use.
    /// SetUIState and HideAllUI both allow for null values.
    /// </summary>
    private Dictionary<string, MenuComponentBase> m_Menu = new Dictionary<string, MenuComponentBase>();
    
    private static ViewGarage m_View = null;

    public static ViewGarage Instance
    {
        get { return m_View; }
    }

    void OnDestroy()
    {
        m_Menu.Clear();
        m_View = null;
    }
	
	/// <summary>
	/// Adds or replaces the entry for T under its type name, so a menu created elsewhere takes part
	/// in SetUIState.
	/// </summary>
	public void SetMenuComponent<T>(T menuComp) where T : MenuComponent<T>
	{
		m_Menu[typeof(T).ToString()] = menuComp;
	}
	
    void Awake()
    {
        m_View = this;
        cachedGo = gameObject;
        m_UICamera.clearFlags = CameraClearFlags.Nothing;				// 为了3D的特效
        ssGame.UICamera = m_UICamera;
        
        // 判断是否进入了游戏，没有的话就进入游戏
        if (ssGame.Instance == null)
        {
            GameObject gameObj = new GameObject("ssGame");
            gameObj.AddComponent<ssGame>();
        }
        
        // The key is the type name, not the resource path, so MenuShop loads from UI/MenuShop2 and
        // MenuCarClick from UI/MenuVehicleView while being keyed as MenuShop and MenuCarClick.
        m_Menu[typeof(MenuQuest).ToString()] =
			MenuComponent<MenuQuest>.Create(this, cachedGo, m_UICamera, "UI/MenuQuest", false);

        m_Menu[typeof(MenuPVP).ToString()] =
			MenuComponent<MenuPVP>.Create(this, cachedGo, m_UICamera, "UI/MenuPVP", false);

        m_Menu[typeof(MenuViewCar).ToString()] =
			MenuComponent<MenuViewCar>.Create(this, cachedGo, m_UICamera, "UI/MenuViewCar", false);

        m_Menu[typeof(MenuLeftNav).ToString()] =
			MenuComponent<MenuLeftNav>.Create(this, cachedGo, m_UICamera, "UI/MenuLeftNav", false);

        m_Menu[typeof(MenuQuickStart).ToString()] =
			MenuComponent<MenuQuickStart>.Create(this, cachedGo, m_UICamera, "UI/MenuQuickStart", false);

        m_Menu[typeof(MenuTopNav).ToString()] =
			MenuComponent<MenuTopNav>.Create(this, cachedGo, m_UICamera, "UI/MenuTopNav", false);

        m_Menu[typeof(MenuShop).ToString()] =
			MenuComponent<MenuShop>.Create(this, cachedGo, m_UICamera, "UI/MenuShop2", false);

        m_Menu[typeof(MenuModi).ToString()] =
			MenuComponent<MenuModi>.Create(this, cachedGo, m_UICamera, "UI/MenuModi", false);

        m_Menu[typeof(MenuGarage).ToString()] =
			MenuComponent<MenuGarage>.Create(this, cachedGo, m_UICamera, "UI/MenuGarage", false);

        m_Menu[typeof(MenuFriend).ToString()] =
			MenuComponent<MenuFriend>.Create(this, cachedGo, m_UICamera, "UI/MenuFriend", false);

        m_Menu[typeof(MenuRacer).ToString()] =
			MenuComponent<MenuRacer>.Create(this, cachedGo, m_UICamera, "UI/MenuRacer", false);

        m_Menu[typeof(MenuArrow).ToString()] =
			MenuComponent<MenuArrow>.Create(this, cachedGo, m_UICamera, "UI/MenuArrow", false);

        m_Menu[typeof(MenuSetting).ToString()] =
			MenuComponent<MenuSetting>.Create(this, cachedGo, m_UICamera, "UI/MenuSetting", false);

        m_Menu[typeof(MenuMail).ToString()] =
			MenuComponent<MenuMail>.Create(this, cachedGo, m_UICamera, "UI/MenuMail", false);

        m_Menu[typeof(MenuWebView).ToString()] =
			MenuComponent<MenuWebView>.Create(this, cachedGo, m_UICamera, "UI/MenuWebView", false);

        m_Menu[typeof(MenuPlayerInfo).ToString()] =
			MenuComponent<MenuPlayerInfo>.Create(this, cachedGo, m_UICamera, "UI/MenuPlayerInfo", false);

        m_Menu[typeof(MenuMedal).ToString()] =
			MenuComponent<MenuMedal>.Create(this, cachedGo, m_UICamera, "UI/MenuMedal", false);

        m_Menu[typeof(MenuCarClick).ToString()] =
			MenuComponent<MenuCarClick>.Create(this, cachedGo, m_UICamera, "UI/MenuVehicleView", false);

        m_Menu[typeof(MenuAchievementInfo).ToString()] =
			MenuComponent<MenuAchievementInfo>.Create(this, cachedGo, m_UICamera, "UI/MenuAchievementInfo", false);

        m_Menu[typeof(MenuFriendBonus).ToString()] =
			MenuComponent<MenuFriendBonus>.Create(this, cachedGo, m_UICamera, "UI/MenuFriendBonus", false);

        m_Menu[typeof(MenuSetting).ToString()] =
			MenuComponent<MenuSetting>.Create(this, cachedGo, m_UICamera, "UI/MenuSetting", false);

        m_Menu[typeof(MenuFlow).ToString()] =
			MenuComponent<MenuFlow>.Create(this, cachedGo, m_UICamera, "UI/MenuFlow", false);

        m_Menu[typeof(MenuLocation).ToString()] =
			MenuComponent<MenuLocation>.Create(this, cachedGo, m_UICamera, "UI/MenuLocation", false);

        m_Menu[typeof(MenuHelp).ToString()] =
			MenuComponent<MenuHelp>.Create(this, cachedGo, m_UICamera, "UI/MenuHelp", false);

        m_Menu[typeof(MenuPowerUp).ToString()] =
			MenuComponent<MenuPowerUp>.Create(this, cachedGo, m_UICamera, "UI/MenuPowerUp", false);

        m_Menu[typeof(MenuFeedBack).ToString()] =
			MenuComponent<MenuFeedBack>.Create(this, cachedGo, m_UICamera, "UI/MenuFeedBack", false);

        m_Menu[typeof(MenuShareCar).ToString()] =
			MenuComponent<MenuShareCar>.Create(this, cachedGo, m_UICamera, "UI/MenuShareCar", false);

        m_Menu[typeof(MenuLottery).ToString()] =
            MenuComponent<MenuLottery>.Create(this, cachedGo, m_UICamera, "UI/MenuLottery", false);

        m_Menu[typeof(MenuBuyVIP).ToString()] =
            MenuComponent<MenuBuyVIP>.Create(this, cachedGo, m_UICamera, "UI/MenuBuyVIP", false);

        m_Menu[typeof(MenuStarInfo).ToString()] =
            MenuComponent<MenuStarInfo>.Create(this, cachedGo, m_UICamera, "UI/MenuStarInfo", false);

        m_Menu[typeof(MenuStarQuest).ToString()] =
            MenuComponent<MenuStarQuest>.Create(this, cachedGo, m_UICamera, "UI/MenuStarQuest", false);

        RechargeManager.Instance.Init();
    }

    // Use this for initialization
    void Start()
    {
        // The game is unpaused and the garage music started before any menu is shown.
        ssGame.Instance.SetPause(false);
        ssAudioManager.PlayBGM(BGStatus.BGS_GARAGE, true);

        // Coroutines left from before are dropped, then the manager is started again from the
        // current real time.
        CoroutineManager.Clear();

        CoroutineManager.Init(Time.realtimeSinceStartup);

        // This applies whatever state was last stored, HOME by default.
        SetUIState(m_CurrentUIState);

        ssPlayerInfo.Instance.RequestGetPlayerInfo();

        // The race mode goes back to endless every time this view starts.
        ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_ENDLESS;
    }

    void ChangeUIState()
    {
    }

    public void SetUIState(UIState state)
    {
        m_CurrentUIState = state;
        // For GARAGE the row yields MenuTopNav, MenuGarage, MenuArrow and MenuQuickStart, and
        // reading stops at the fifth cell, which is empty.
        ArrayList displayMenu = new ArrayList();

        string menuName;
        for (int i = 0; (menuName = m_UIState[(int)m_CurrentUIState, i]) != null && menuName != string.Empty; i++)
        {
            displayMenu.Add(menuName);
        }
        
        // Looping over a copy of the keys keeps the loop valid even if m_Menu changes while menus
        // are created or shown; enumerating the dictionary directly would throw in that case.
        List<string> m_MenuName = new List<string>();
        foreach (string menu in m_Menu.Keys)
        {
            m_MenuName.Add(menu);
        }

        foreach(string menu in m_MenuName)
        {
            if (displayMenu.Contains(menu))
            {
                // A null entry is recreated by type name first, and Visable is then called on
                // whatever m_Menu holds for that key.
                if (m_Menu[menu] == null)
                {
                    MenuComponentBase.CreateInstanceByName(menu);
                }
                m_Menu[menu].Visable(true);
            }
            else if (m_Menu[menu] != null)
            {
                m_Menu[menu].Visable(false);
            }
        }
        
        // CAR_VIEW and SHARE_CAR put the garage into view mode with the VIEW camera. GARAGE leaves
        // view mode with the GARAGE camera. Every other state leaves view mode with the SHOP
        // camera.
        if (Garage.Instance)
        {
			switch (m_CurrentUIState)
			{
				case ViewGarage.UIState.CAR_VIEW:
				case ViewGarage.UIState.SHARE_CAR:
					Garage.Instance.InView();
					Garage.Instance.MoveCamera(Garage.CameraType.VIEW);
					break;
				case ViewGarage.UIState.GARAGE:
					Garage.Instance.OutView();
					Garage.Instance.MoveCamera(Garage.CameraType.GARAGE);
					break;
				default:
					Garage.Instance.OutView();
					Garage.Instance.MoveCamera(Garage.CameraType.SHOP);
					break;
			}
        }

        // 需要刷新TopNav，用于刷新返回按钮状态
        MenuComponent<MenuTopNav>.Instance.RefreshTopBackButton();
    }

    /// <summary>
    /// Sets the flag on this object and then recurses depth first into each child, so the whole
    /// hierarchy ends in the same state.
    /// </summary>
    public static void SetActive(GameObject o, bool active)
    {
        o.active = active;
        Transform trans = o.transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            SetActive(trans.GetChild(i).gameObject, active);
        }
    }

    /// <summary>
    /// Hides every non-null registered menu and leaves m_CurrentUIState unchanged.
    /// </summary>
    private void HideAllUI()
    {
        foreach (string key in m_Menu.Keys)
        {
            if (m_Menu[key] != null)
            {
                m_Menu[key].Visable(false);
            }
        }
    }
    
    /// <summary>
    /// The garage menus are hidden first. The weekly result menu is then created with no container
    /// rather than this view and is given the previous rank.
    /// </summary>
    public void ShowWeekResult(int lastRank)
    {
        HideAllUI();
        
        MenuComponent<MenuWeekResult>.Create(null, cachedGo, m_UICamera, "UI/MenuWeekResult", true).ShowWeekResult(lastRank);
    }
  
    /// <summary>
    /// Handles a finished config task. For commodity, the shop and racer menus run Init when they
    /// exist, and Refresh is called for both either way. For androidadaptcfg, graphics quality is
    /// reinitialized. Any other task type does nothing.
    /// </summary>
    private void ConfigUpdate(ssPlayerProfile.NetTaskType type)
    {
		if(type == ssPlayerProfile.NetTaskType.commodity)
		{
			if(MenuComponent<MenuShop>.Instance != null)
			{
				MenuComponent<MenuShop>.Instance.Init();
			}
        	MenuComponent<MenuShop>.Refresh();
			if(MenuComponent<MenuRacer>.Instance != null)
			{
				MenuComponent<MenuRacer>.Instance.Init();
			}
        	MenuComponent<MenuRacer>.Refresh();
		}
		else if(type == ssPlayerProfile.NetTaskType.androidadaptcfg)
		{
			ssGFXQuality.Instance.ReInitialize();
		}
    }
}
