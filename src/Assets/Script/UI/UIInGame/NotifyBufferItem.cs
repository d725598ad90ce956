/*
 * Drives one buffer notice widget and offers static show and hide helpers. SetData sets the icon
 * sprite and localized text for each of four buffer types; any other type leaves the widget
 * unchanged. ShowObjEx either toggles an object at once or fades it with MultiTweenAlpha. After a
 * fade-out, OnHideOver deactivates the object. SetAlphaImm sets alpha on the object's widgets, and
 * LerpGo slides the widget to the right.
 */
using UnityEngine;

public class NotifyBufferItem : MonoBehaviour 
{
#region ---- pub
	public UISprite m_objIcon;
	
	public GameObject m_objStr;
	
	public void SetData( EBufferType type)
	{
		if( type == EBufferType.EBT_RADAR )
		{
			m_objIcon.spriteName = "Big17";
			m_objStr.GetComponent<UILabel>().text = Localization.instance.Get("NotifyBuffer_RADAR");
		}
		else if( type == EBufferType.EBT_SCORE_ENHANCER )
		{
			m_objIcon.spriteName = "Big18";
			m_objStr.GetComponent<UILabel>().text = Localization.instance.Get("NotifyBuffer_SCORE_ENHANCER");
		}
		else if( type == EBufferType.EBT_MASS_ENLARGER )
		{
			m_objIcon.spriteName = "Big16";
			m_objStr.GetComponent<UILabel>().text = Localization.instance.Get("NotifyBuffer_MASS_ENLARGER");
		}
		else if( type == EBufferType.EBT_EFFICIENT_GAS )
		{
			m_objIcon.spriteName = "Big19";
			m_objStr.GetComponent<UILabel>().text = Localization.instance.Get("NotifyBuffer_EFFICIENT_GAS");
		}
	}
	
	static void OnHideOver( UITweener tween )
	{	
		// The tween's object may already be gone when the fade finishes.
		if( tween.gameObject )
			tween.gameObject.SetActiveRecursively(false);
	}
	
	public static void ShowObjEx( GameObject obj, bool bShow, bool bLerpProc = false, float fLerpPara = 0.5f )
	{
		// Without a fade, activation state changes at once and alpha is untouched.
		if( ! bLerpProc )
		{
			obj.SetActiveRecursively( bShow );
			return;
		}
		
		if( bShow )
		{
			// The object is activated and set to alpha 0 before the fade-in, so it starts
			// invisible.
			obj.SetActiveRecursively( true );
			SetAlphaImm( obj, 0f );
			MultiTweenAlpha mt = MultiTweenAlpha.Begin( obj, fLerpPara, 1f, -1f );
		}
		else
		{
			// A fade-out starts from full alpha whatever the current value is.
			SetAlphaImm( obj, 1f);
			MultiTweenAlpha mt = MultiTweenAlpha.Begin( obj, fLerpPara, 0f, 1f );
			// Deactivation waits until the fade-out has finished.
			mt.onFinished = OnHideOver;
		}
	}
	
	public static void SetAlphaImm( GameObject objSet, float fAlpha )
	{
		var widget = objSet.GetComponent<UIWidget>();
		if (widget != null) 
			widget.alpha = fAlpha; 
		// GetComponentsInChildren also returns components on objSet itself, so the root widget is
		// set again here.
		var widgets = objSet.GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < widgets.Length; ++i) 
			widgets[i].alpha = fAlpha; 
	}
	
	public void LerpGo()
	{
		// The move is relative to the current position, so a second call moves another 1000 units.
		TweenPosition tp = TweenPosition.Begin(gameObject,0.5f, gameObject.transform.localPosition +
			new Vector3(1000f,0,0));
		tp.method = UITweener.Method.EaseInOut;
	}
#endregion
	
}
