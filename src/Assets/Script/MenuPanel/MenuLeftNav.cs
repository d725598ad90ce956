/*
 * Left navigation bar: the first four handlers switch the garage view state and then call Refresh,
 * and the fifth does nothing. SetLeftNavButtonState highlights one button by changing sprite
 * names.
 */
using System.Collections.Generic;
using Protocol;
using UnityEngine;

public class MenuLeftNav : MenuComponent<MenuLeftNav>
{
	public List<UISlicedSprite> m_LeftNavButton;
    public GameObject m_QuestCount;
    public GameObject m_ChallengeCount;
	protected override void Awake()
	{
	    base.Awake();
        
	}
    
	public override void RebuildWidget()
	{
		
	}
    /// <summary>
    /// Sprite names come from this component's object name, not the button's, so all buttons share
    /// one prefix. The default index 100 matches no button in a list shorter than 101, which leaves
    /// every button "_Normal".
    /// </summary>
    public  void SetLeftNavButtonState(int index = 100)
    {
        for(int i = 0;i < m_LeftNavButton.Count; i++)
        {
            m_LeftNavButton[i].spriteName = this.name + "_Normal";
            if( index == i)
            {
                m_LeftNavButton[i].spriteName = this.name + "_Hover";
            }
        }
    }
	void OnNav1()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
        MenuLeftNav.Refresh();
	}
	void OnNav2()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.QUEST);
        MenuLeftNav.Refresh();
	}
	void OnNav3()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
        MenuLeftNav.Refresh();
	}
	void OnNav4()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.RACER);
        MenuLeftNav.Refresh();
	}
    void OnNav5()
    {
    }
}
