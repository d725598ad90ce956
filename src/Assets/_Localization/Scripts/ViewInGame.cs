/*
 * Manages the in-race UI. Awake keeps a weak reference to this view as Instance, sets the global
 * UI camera, shows the tutorial start menu when ssGame.bTutorial is set, and creates MenuInGame
 * and MenuPause hidden. SetUIState shows the menus listed in the state's m_UIState row and hides
 * the other registered ones, and Start applies GAME_PLAY. EventRetryEndGame opens a
 * retry-or-logout popup that calls DoRetry or DoLogout by name. ForceClear, which also runs on
 * destroy, clears the score and buffer helpers and empties the registry.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Internal;

using Protocol;
using HutongGames.PlayMaker;
using System.Collections.Generic;

public class ViewInGame : MonoBehaviour, IMenuComponentContainer
{
    public enum InGameState : int
    {
        GAME_PLAY,
        PAUSE,
    };

	public Camera m_UICamera;
    public static InGameState m_CurrentUIState;
    GameObject cachedGo;

    /// <summary>
    /// Rows follow InGameState order: GAME_PLAY shows only MenuInGame, and PAUSE shows MenuInGame
    /// and MenuPause.
    /// </summary>
    public string[,] m_UIState = new string[,]
    {
        {
            "MenuInGame",
            string.Empty,
        },
        {
            "MenuInGame",
            "MenuPause",
        },
    };

    private Dictionary<string, MenuComponentBase> m_Menu = new Dictionary<string, MenuComponentBase>();
	
    static ssWeakRef<ViewInGame> m_View = new ssWeakRef<ViewInGame>(null);

    public static ViewInGame Instance
    {
        get { return m_View.Target; }
    }
	
	public void SetMenuComponent<T>(T menuComp) where T : MenuComponent<T>
	{
		m_Menu[typeof(T).ToString()] = menuComp;
	}
	
    public void SetUIState(InGameState state)
    {
        m_CurrentUIState = state;
        int lineCount = m_UIState.GetLength(0);
        // Columns are total cells divided by rows, here 4 / 2 = 2. Every cell is added, empty
        // strings included, and an empty string matches no menu key.
        int columnCount = m_UIState.Length / lineCount;
        ArrayList displayMenu = new ArrayList();
        for (int i = 0; i < columnCount; i++)
        {
            displayMenu.Add(m_UIState[(int)m_CurrentUIState, i]);
        }

		List<string> m_MenuName = new List<string>();
        foreach (string menu in m_Menu.Keys)
        {
            m_MenuName.Add(menu);
        }

        foreach(string menu in m_MenuName)
        {
            if (displayMenu.Contains(menu))
            {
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
    }

    void Awake()
    {
        m_View.Target = this;
        cachedGo = gameObject;
        ssGame.UICamera = m_UICamera;		// 设定全局UICamera
        if (ssGame.bTutorial)
        {
            MenuComponent<MenuToturialStart>.Create(null, cachedGo, m_UICamera, "UI/MenuTutorialStart", true).Visable(true);
        }
        
		m_Menu[typeof(MenuInGame).ToString()] =
			MenuComponent<MenuInGame>.Create(this, cachedGo, m_UICamera, "UI/MenuInGame", false);

        m_Menu[typeof(MenuPause).ToString()] =
			MenuComponent<MenuPause>.Create(this, cachedGo, m_UICamera, "UI/MenuPause", false);
    }

    public void ForceClear()
    {
        ScoreAdded scoreAdded = GetComponent<ScoreAdded>() as ScoreAdded;
        if (scoreAdded != null)
        {
            scoreAdded.Clear();
        }
        BufferAdded buffAdded = GetComponent<BufferAdded>() as BufferAdded;
        if (buffAdded != null)
        {
            buffAdded.Clear();
        }
		m_Menu.Clear();
    }

    void OnDestroy()
    {
        ForceClear();
    }

    void Start()
    {
        m_UICamera.clearFlags = CameraClearFlags.Nothing;
        SetUIState(InGameState.GAME_PLAY);

        CoroutineManager.Init(Time.realtimeSinceStartup);


    }
	
    public void EventRetryEndGame()
    {
        // DoRetry and DoLogout are passed as strings, so renaming either method breaks the popup's
        // buttons.
        MenuPopUp.Create(MenuPopUp.eStyle.RetryCancel, gameObject,
        "DoRetry", "DoLogout", Localization.instance.Get("RetryGameEnd"));
    }
    
    void DoLogout()
    {
        // The pause is lifted before logging out.
        ssGame.Instance.SetPause(false);
        ssPlayerInfo.Instance.Logout();
    }

    void DoRetry()
    {
        // Retry ends the current game with the game-over reason.
        ssGameData.RequestEndGame(Protocol.CLIENTENDGAMEREASON.CEGR_GAMEOVER);
    }

    public void EventEnableLevelGame()
    {
    }
    public void EventShowEndGame()
    {
    }
}
