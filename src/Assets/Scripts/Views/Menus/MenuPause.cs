/*
 * Pause menu that shows either the normal or the tutorial button set, then resumes play or leaves
 * the game for home or the shop. Guest sessions take separate paths that do not send the quit
 * request.
 */
using Protocol;

public class MenuPause : MenuComponent<MenuPause>
{
    public UnityEngine.GameObject[] m_normalBtns;
    public UnityEngine.GameObject[] m_tutBtns;

    public MenuPause()
    {
    }

    public override void RebuildWidget()
    {
        // Each mode hides the other mode's buttons, so only the matching set stays active.
        if (ssGame.bTutorial)
        {
            for (int i = 0; i < m_normalBtns.Length; i++)
            {
                m_normalBtns[i].SetActiveRecursively(false);
            }
        }
        else
        {
            for (int i = 0; i < m_tutBtns.Length; i++)
            {
                m_tutBtns[i].SetActiveRecursively(false);
            }
        }
        if (ssGame.bGuest)
        {
            // For guests, the third normal button is disabled rather than hidden.
            if (m_normalBtns[2] != null)
            {
                m_normalBtns[2].GetComponent<UIButton>().isEnabled = false;
            }
        }
    }

    public void OnContinue()
    {
        // Clears the in-game panel's pause flag before switching back to play and starting the
        // countdown.
        if (MenuInGame.HasInstance) MenuInGame.Instance.GetComponent<UIPanel>().disableUpdateWhenPause = false;

        ViewInGame.Instance.SetUIState(ViewInGame.InGameState.GAME_PLAY);
        MenuInGame.Instance.ShowCountDown3S();
    }

    public void OnBreakGameToHome()
    {
        if (ssGame.bGuest)
        {
            ssSceneLoader.LoadEntryScene(null, null);
        }
        else
        {
            if (MenuInGame.HasInstance) MenuInGame.Instance.GetComponent<UIPanel>().disableUpdateWhenPause = false;
            ssGameData.RequestQuitGame();
            // Sets the garage state ViewGarage will use after quitting: HOME here and GARAGE on
            // the shop path.
            ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
        }
    }

    public void OnBreakGameToShop()
    {
        if (ssGame.bGuest)
        {
            ssGameData.StartGuestGame();
        }
        else
        {
            ssGameData.RequestQuitGame();
            ViewGarage.m_CurrentUIState = ViewGarage.UIState.GARAGE;
        }
    }
}
