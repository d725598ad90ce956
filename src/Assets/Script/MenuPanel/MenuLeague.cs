/*
 * Two-step league panel: a rebuild shows step one, entering the league swaps to step two, and
 * starting the league puts the garage view in its garage state.
 */
using UnityEngine;
using Protocol;

public class MenuLeague : MenuComponent<MenuLeague>
{
    public GameObject m_Step1;
    public GameObject m_Step2;
    public override void RebuildWidget()
    {
        m_Step1.active = true;
        m_Step1.SetActiveRecursively(true);
        m_Step2.SetActiveRecursively(false);
    }
    void OnEnterLeague()
    {
        m_Step2.active = true;
        m_Step2.SetActiveRecursively(true);
        m_Step1.SetActiveRecursively(false);
    }
    void OnStartLeague()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
    }
}
