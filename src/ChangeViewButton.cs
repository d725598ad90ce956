/*
 * Help button that stays hidden for EnablePressTime seconds, then shows its sprites and tip and
 * pauses the game. A press after that unpauses the game and, 0.1 s later, asks the help manager to
 * dismiss this help by object name.
 */
using UnityEngine;

public class ChangeViewButton : UIButtonMessage 
{
	public UISlicedSprite[] sprte;
	public UILabel tips;
	bool bEnablePress = false;
	
	public	float	EnablePressTime = 4.0f;
	
	void Awake()
	{
		if (MenuInGame.HasInstance)
		{
			target = MenuInGame.Instance.gameObject;
		}
		
		tips.enabled = false;
		for(int i=0;i<sprte.Length;++i)
		{
			sprte[i].enabled = false;
		}
		
		// Until this fires, OnPress ignores every press.
		Invoke("EnablePress",EnablePressTime);
	}
	
	void EnablePress()
	{
		bEnablePress = true;
		
		for(int i=0;i<sprte.Length;++i)
		{
			sprte[i].enabled = true;
		}
		
		tips.enabled = true;
		
		ssGame.Instance.PauseImmediatelly(true);
	}
	
	protected override void OnPress (bool isPressed)
	{
		if (!bEnablePress)
		{
			return;
		}
		
		if(target==null && MenuInGame.HasInstance)
		{
			target = MenuInGame.Instance.gameObject;
		}
		ssGame.Instance.PauseImmediatelly(false);
		Invoke("killSelf",0.1f);
	}
	
	void killSelf()
	{
		ssHelpManager.HelpRootCom.HelpNoPause(name);
	}
}
