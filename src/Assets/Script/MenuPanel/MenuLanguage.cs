/*
 * Shows a language picker with one selection marker per language and holds the pending choice in
 * language until it is confirmed. Create destroys any earlier picker, attaches a new one under the
 * UI camera and seeds the choice from the current localization language. The select handlers only
 * move the marker. OnConfirm applies a changed language and calls a relogin, while an unchanged
 * choice or a cancel just closes the picker.
 */
using System;
using Protocol;
using UnityEngine;
public class MenuLanguage : MenuComponent<MenuLanguage>
{
	public GameObject m_EnglishSelected;
    public GameObject m_ChineseSelected;
	public string language = string.Empty;
	/// <summary>
	/// The single live picker; Create and ReleaseObject keep it pointing at the one instance or at
	/// null.
	/// </summary>
	static MenuLanguage m_Current = null;
	public static MenuLanguage Create()
	{
			ReleaseObject(0.0f);
			GameObject prefab = UnityEngine.Object.Instantiate(Resources.Load("UI/MenuLanguage")) as GameObject; 
			
			GameObject camera = ssGame.UICamera.gameObject;
			if(camera != null)
			{
				prefab.transform.parent = camera.transform;
				prefab.transform.localRotation = Quaternion.identity;
				prefab.transform.localScale = Vector3.one;
			}
			
			MenuLanguage menuBase = prefab.GetComponent<MenuLanguage>();
			m_Current = menuBase;
			m_Current.language = Localization.instance.currentLanguage;
			m_Current.UpdateLanguageSelect();
			return menuBase;
	}

	public override void RebuildWidget()
	{
		this.language = Localization.instance.currentLanguage;
		this.UpdateLanguageSelect();
	}
	void OnSelectEnglish()
	{
		language = "English";
		this.UpdateLanguageSelect();
	}
	void OnSelectChinese()
	{
		language = "Chinese";
		this.UpdateLanguageSelect();
	}
	void OnCancel()
	{
		ReleaseObject(0.0f);
	}
	
	/// <summary>
	/// When the language has changed, this branch does not release the picker; only the unchanged
	/// case closes it here.
	/// </summary>
	void OnConfirm()
	{	
		if(Localization.instance.currentLanguage != language)
		{
			Localization.instance.currentLanguage = language;
			ssPlayerInfo.AutoRelogin();
			
		}
		else
		{
			ReleaseObject(0.0f);
		}
		
		
	}
	
	public static void ReleaseObject(float delay = 0.0f)
	{
		if(m_Current != null)
		{
		    GameObject.Destroy(m_Current.gameObject, delay);
			m_Current = null;
		}
		
	}

	/// <summary>
	/// Any value other than "Chinese", including an empty string, marks English.
	/// </summary>
	void UpdateLanguageSelect()
	{
		if(language == "Chinese")
		{
			m_EnglishSelected.SetActiveRecursively(false);
            m_ChineseSelected.SetActiveRecursively(true);
		}
		else
		{
			m_EnglishSelected.SetActiveRecursively(true);
            m_ChineseSelected.SetActiveRecursively(false);
		}
		
	}
}
