/*
 * Drives the tutorial dialog panels. OnPanelShow saves and hides the three control buttons, then
 * shows one step panel and the backdrop. For every panel but the last, it also starts a coroutine
 * that walks the player through tapping each gold tip in turn. The OnDlg handlers record which tip
 * was tapped, and the coroutine polls that field to move on. Closing a panel, by its button or the
 * backdrop, marks it done, restores the saved button states and resets the current index, which
 * the tutorial states read through GetCurDlgIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorPanelProc : SimpMonoSingleton<TutorPanelProc>
{
	/// <summary>
	/// Last tip tapped, as 0, 1 or 2 from OnDlg1..OnDlg3; -1 means no tap yet. The coroutine resets
	/// it on start and waits for it to match the tip it is on.
	/// </summary>
	int m_iButtonIndexClick = -1;

	[Serializable]
	public class ClickCoinProc
	{
		public GameObject m_objGold;
		public GameObject m_objMsg;
		public GameObject m_objLabelTip;
	}

	[Serializable]
	public class PanelObjsCfg
	{
		public ClickCoinProc[] m_clickCoinProc;
		public GameObject m_objLastShowBtn;
		public UILabel m_labContent;
	}

	public AudioClip[] m_tutorVoices;
	public PanelObjsCfg[] m_panelCfgsEnglish;
	public UILabel m_lab1stPanelTip;

	public GameObject step1GetCoin;
	public GameObject step2GetPass;
	public GameObject step3Combo;
	public GameObject step4Capture;
	public GameObject step5Oil;
	public GameObject step6Static;
	public GameObject BK;

	public UILabel m_labCoinStatic;
	public GameObject m_objCoinIcon;
	public GameObject m_objFinalUpStr;
	public GameObject m_objFinalDownStr;

	/// <summary>
	/// Sized for panels 0 to 4, the ones whose close handlers run OnPanelHide.
	/// </summary>
	private bool[] m_fPanelDone = new bool[5];

	/// <summary>
	/// Panel now shown, or -1 when none; DlgOver treats any negative value as the dialog being
	/// closed.
	/// </summary>
	private int m_iProcPanelIndex = -1;

	//Save current control btns' state
	private MenuToturialStart.ETutBtnState[] m_saveBtnState = new MenuToturialStart.ETutBtnState[]
	{
		MenuToturialStart.ETutBtnState.ETS_Normal,
		MenuToturialStart.ETutBtnState.ETS_Normal,
		MenuToturialStart.ETutBtnState.ETS_Normal
	};

#region Monobehaviour methods
	void Awake()
	{
		SetStPointer(this);

		// Four clips, one each for panels 0 to 3, which is all PlayDlgVoice accepts, so panel 4
		// plays no voice. Only "Chinese" picks the Chinese folder; every other language uses
		// English.
		m_tutorVoices = new AudioClip[4];
		string strVoicePathPrefix = string.Empty;
		if (Localization.instance.currentLanguage == "Chinese")
		{
			strVoicePathPrefix = "Sounds/Voice/Chinese";
		}
		else
		{
			strVoicePathPrefix = "Sounds/Voice/English";
		}
		m_tutorVoices[0] = Resources.Load(strVoicePathPrefix + "/1") as AudioClip;
		m_tutorVoices[1] = Resources.Load(strVoicePathPrefix + "/2") as AudioClip;
		m_tutorVoices[2] = Resources.Load(strVoicePathPrefix + "/3") as AudioClip;
		m_tutorVoices[3] = Resources.Load(strVoicePathPrefix + "/4") as AudioClip;
	}

	void OnDestroy()
	{
		SetStPointer(null);
	}
#endregion

#region Panel anim methods
	public void OnPanelRebuild()
	{
		// Hides every step panel and the backdrop without touching button states or done flags.
		step1GetCoin.SetActiveRecursively(false);		
		step2GetPass.SetActiveRecursively(false);		
		step3Combo.SetActiveRecursively(false);		
		step4Capture.SetActiveRecursively(false);		
		step5Oil.SetActiveRecursively(false);		
		step6Static.SetActiveRecursively(false);		
		BK.SetActiveRecursively(false);
	}

	public void OnDlg1()
	{
		m_iButtonIndexClick = (int)(0);
	}
	public void OnDlg2()
	{
		m_iButtonIndexClick = (int)(1);
	}
	public void OnDlg3()
	{
		m_iButtonIndexClick = (int)(2);
	}

	public bool IsPanelDone(int iPanelIndex)
	{
		// No bounds check: valid indexes are 0 to 4.
		return m_fPanelDone[iPanelIndex];
	}

	/// <summary>
	/// Must run while m_iProcPanelIndex holds a panel from 0 to 4, because it indexes m_fPanelDone
	/// before resetting to -1. It undoes OnPanelShow step for step, including the pause button
	/// under the same NeedProcPause condition.
	/// </summary>
	void OnPanelHide()
	{
		BK.SetActiveRecursively(false);
		
		_RecoverBtnStates();

		//Recover pause btn
		if (MenuComponent<MenuInGame>.HasInstance)
		{
			MenuComponent<MenuInGame>.Instance.SetMileGoldShowNoEff(true);
			if (MenuComponent<MenuToturialStart>.Instance.NeedProcPause())
			{
				MenuComponent<MenuInGame>.Instance.SetPauseBtnShow(true);
			}
		}

		m_fPanelDone[m_iProcPanelIndex] = true;
		m_iProcPanelIndex = -1;
	}

	void PlayDlgVoice(int iProcPanelIndex)
	{
		if (iProcPanelIndex >= 0 && iProcPanelIndex <= 3)
		{
			ssAudioManager.PlaySfx(m_tutorVoices[iProcPanelIndex], false, 1f);
		}
	}

	/// <summary>
	/// The backdrop acts as the close button for panels 0 to 4; for panel 5 or when nothing is
	/// shown, it does nothing.
	/// </summary>
	void OnTotalBackMaskClk()
	{
		switch (m_iProcPanelIndex)
		{
		case 0:
			OnGetCoinBtn();
			break;
		case 1:
			OnPassBtn();
			break;
		case 2:
			OnComboTutorBtn();
			break;
		case 3:
			OnCaptureTutBtn();
			break;
		case 4:
			OnOilTutBtn();
			break;
		default:
			break;
		}
	}

	void OnGetCoinBtn()
	{
		step1GetCoin.SetActiveRecursively(false);		
		OnPanelHide();
	}	
	void OnPassBtn()
	{
		step2GetPass.SetActiveRecursively(false);		
		OnPanelHide();
	}	
	void OnComboTutorBtn()
	{
		step3Combo.SetActiveRecursively(false);		
		OnPanelHide();
	}	
	void OnCaptureTutBtn()
	{
		step4Capture.SetActiveRecursively(false);		
		OnPanelHide();
	}	
	void OnOilTutBtn()
	{
		step5Oil.SetActiveRecursively(false);		
		OnPanelHide();

		// Closing the fifth panel also ends the tutorial.
		MenuComponent<MenuToturialStart>.Instance.OnToturEnd();
	}	
	void OnStaticBtn()
	{
		// The final panel's button does not hide anything here; it hands off to the tutorial menu.
		MenuComponent<MenuToturialStart>.Instance.OnLastPanelClick();
	}

	PanelObjsCfg[] GetCurrentPanelObjsCfg()
	{
		// Returns the English config whatever the language.
		return m_panelCfgsEnglish;
	}

	int _GetClickProcNum(int iPanelIndex)
	{
		return GetCurrentPanelObjsCfg()[iPanelIndex].m_clickCoinProc.Length;
	}

	int _GetClickEvent(int iPanelIndex, int iCoinProcIndex)
	{
		// The event index equals the tip index, so tip 0 waits for OnDlg1, tip 1 for OnDlg2 and
		// tip 2 for OnDlg3.
		return iCoinProcIndex;
	}

	void _GetCoinProcObjs(int iPanelIndex, int iCoinProcIndex, ref GameObject objGold, ref GameObject objMsg, ref GameObject objLabelTip)
	{
		ClickCoinProc cur = GetCurrentPanelObjsCfg()[iPanelIndex].m_clickCoinProc[iCoinProcIndex];
		objGold = cur.m_objGold;
		objMsg = cur.m_objMsg;
		objLabelTip = cur.m_objLabelTip;
	}

	/// <summary>
	/// Replaces only the first "e8e8e8" with "a70000" and leaves later ones alone. For example,
	/// "[e8e8e8]A[-][e8e8e8]B[-]" becomes "[a70000]A[-][e8e8e8]B[-]". Input without the marker
	/// comes back unchanged.
	/// </summary>
	string ShowFirstHideString(string strPre)
	{
		int iStart = strPre.IndexOf("e8e8e8");

		if (iStart < 0)
		{
			return strPre;
		}

		string strPreFix = strPre.Substring(0, iStart);
		// +6 skips exactly the six marker characters.
		string strPostFix = strPre.Substring(iStart + 6);

		string ret = strPreFix + "a70000" + strPostFix;
		
		return ret;
	}

	public int GetCurDlgIndex()
	{
		return m_iProcPanelIndex;
	}

	IEnumerator PanelCoroutinePostProc()
	{
		// Drops any tap recorded before this panel opened.
		m_iButtonIndexClick = -1;

		// Kept in a local so the remaining steps act on this panel even if m_iProcPanelIndex
		// changes while the coroutine waits.
		int iPanelIndex = m_iProcPanelIndex;
		PanelObjsCfg thisPanelBtns = GetCurrentPanelObjsCfg()[iPanelIndex];

		//Show only first btn and hide all later
		thisPanelBtns.m_objLastShowBtn.SetActiveRecursively(false);

		//Play panel voice
		PlayDlgVoice(m_iProcPanelIndex);
		
		// Starts at 1, so the first tip's message keeps the state it has in the scene; each
		// message is turned on again when its turn comes.
		for (int i = 1; i < thisPanelBtns.m_clickCoinProc.Length; ++i)
		{
			thisPanelBtns.m_clickCoinProc[i].m_objMsg.SetActiveRecursively(false);
		}

		// When the tutorial gold-tips close tag is set, the else branch skips all taps: it hides
		// every tip, rewrites one marker per tip at once, then waits 0.1 s.
		bool bDisableGoldTip = ssUtil.CheckCloseTag(Protocol.ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_TUTORIAL_GOLD_TIPS);
		if (false == bDisableGoldTip)
		{
			int iClickProcNum = _GetClickProcNum(iPanelIndex);

			for (int i = 0; i < iClickProcNum; ++i)
			{
				GameObject objGold = null;
				GameObject objMsg = null;
				GameObject objLabelTip = null;
				_GetCoinProcObjs(iPanelIndex, i, ref objGold, ref objMsg, ref objLabelTip);

				objMsg.SetActiveRecursively(true);
				objMsg.animation.Play();
				// The gold sprite is the first child; alpha goes back to 1 because the previous
				// run faded it to 0.
				UISprite spriteGold = objGold.transform.GetChild(0).GetComponent<UISprite>();
				spriteGold.alpha = 1f;

				//Wait util proc button press down
				int iClickEvent = _GetClickEvent(iPanelIndex, i);
				// Polls once per frame with no timeout; the tip waits here until its matching
				// OnDlg handler runs.
				while (iClickEvent != m_iButtonIndexClick)
				{
					yield return 0;
				}

				objGold.animation.Play();

				//	and wait some tiem
				yield return new WaitForSeconds(0.1f);
				objMsg.SetActiveRecursively(false);

				//Change alpha anim after msg frame anim
				TweenAlpha.Begin(objGold, 0.8f, 0f);
				// After the tap: gold animation, 0.1 s pause, message hidden, gold fading to alpha
				// 0 over 0.8 s, then 0.5 s before the text changes.
				yield return new WaitForSeconds(0.5f);

				//Hide clicked gold tip
				if (iPanelIndex == 0 && i == 2)
				{
					string strContent = m_lab1stPanelTip.text;
					m_lab1stPanelTip.text = ShowFirstHideString(strContent);
				}
				else
				{
					string strContent = thisPanelBtns.m_labContent.text;
					thisPanelBtns.m_labContent.text = ShowFirstHideString(strContent);
				}

				//	and give 0.1s to encounter rehash
				yield return new WaitForSeconds(0.1f);
			}
		}
		else
		{
			int iClickProcNum = _GetClickProcNum(iPanelIndex);

			for (int i = 0; i < iClickProcNum; ++i)
			{
				GameObject objGold = null;
				GameObject objMsg = null;
				GameObject objLabelTip = null;
				_GetCoinProcObjs(iPanelIndex, i, ref objGold, ref objMsg, ref objLabelTip);

				objMsg.SetActiveRecursively(false);
				objGold.SetActiveRecursively(false);

				//Hide clicked gold tip
				if (iPanelIndex == 0 && i == 2)
				{
					string strContent = m_lab1stPanelTip.text;
					m_lab1stPanelTip.text = ShowFirstHideString(strContent);
				}
				else
				{
					string strContent = thisPanelBtns.m_labContent.text;
					thisPanelBtns.m_labContent.text = ShowFirstHideString(strContent);
				}
			}

			yield return new WaitForSeconds(0.1f);
		}

		//	and show any way button
		GetCurrentPanelObjsCfg()[iPanelIndex].m_objLastShowBtn.SetActiveRecursively(true);
	}
#endregion

#region Panel show, control btn methods
	public void OnPanelShow(int iPanelIndex)
	{
		// Saving must come before hiding so OnPanelHide restores the states from before the panel.
		// Two shows without a hide in between would save the hidden states.
		_SaveBtnStates();
		_HideAllBtns();

		if (MenuComponent<MenuInGame>.HasInstance)
		{
			MenuComponent<MenuInGame>.Instance.SetMileGoldShowNoEff(false);
			if (MenuComponent<MenuToturialStart>.Instance.NeedProcPause())
			{
				MenuComponent<MenuInGame>.Instance.SetPauseBtnShow(false);
			}
		}

		switch (iPanelIndex)
		{
		case 0:
			step1GetCoin.SetActiveRecursively(true);		
			break;
		case 1:
			step2GetPass.SetActiveRecursively(true);		
			break;
		case 2:
			step3Combo.SetActiveRecursively(true);		
			break;
		case 3:
			step4Capture.SetActiveRecursively(true);		
			break;
		case 4:
			step5Oil.SetActiveRecursively(true);		
			break;
		case 5:
			step6Static.SetActiveRecursively(true);		
			break;
		default:
			break;
		}

		m_iProcPanelIndex = iPanelIndex;
		BK.SetActiveRecursively(true);
		// Panel 5 is static: no tips and no coroutine.
		if (m_iProcPanelIndex != 5)
		{
			StartCoroutine(PanelCoroutinePostProc());
		}
	}

	public void OnLastPanelShow(int iShowGoldNum)
	{
#region Always present other ui
		SimpMonoSingleton<TutorPanelProc>.Instance.OnPanelShow(5);
#endregion

#region Sometimes give penny noti tip
		// When the tutorial came from source 2, the coin label and icon are hidden and the upper
		// string is shown. Otherwise the formatted gold count goes into the label with the lower
		// string.
		if (ssGame.ms_iTutorialFrom == 2)
		{
			m_labCoinStatic.gameObject.SetActiveRecursively(false);
			m_objCoinIcon.SetActiveRecursively(false);
			m_objFinalUpStr.SetActiveRecursively(true);
			m_objFinalDownStr.SetActiveRecursively(false);
		}
		else
		{
			m_labCoinStatic.text = ssUtil.FmtNum(iShowGoldNum);
			m_objFinalUpStr.SetActiveRecursively(false);
			m_objFinalDownStr.SetActiveRecursively(true);
		}
#endregion
	}

	void _SaveBtnStates()
	{
		MenuToturialStart tutor = MenuComponent<MenuToturialStart>.Instance;
		int iBtnNum = 3;
		// Relies on ETutCtrlBtn values 0, 1 and 2 covering the three control buttons.
		for (int i = 0; i < iBtnNum; ++i)
		{
			m_saveBtnState[i] = tutor.GetBtnState((MenuToturialStart.ETutCtrlBtn)i);
		}
	}
	void _HideAllBtns()
	{
		MenuToturialStart tutor = MenuComponent<MenuToturialStart>.Instance;
		// Each button is first set, then presented, the same pair the rest of the tutorial uses.
		tutor.SetBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Left, MenuToturialStart.ETutBtnState.ETS_Hide);
		tutor.SetBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Right, MenuToturialStart.ETutBtnState.ETS_Hide);
		tutor.SetBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Jump, MenuToturialStart.ETutBtnState.ETS_Hide);

		tutor.PresentBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Left);
		tutor.PresentBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Right);
		tutor.PresentBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Jump);
	}
	void _RecoverBtnStates()
	{
		MenuToturialStart tutor = MenuComponent<MenuToturialStart>.Instance;
		int iBtnNum = 3;
		for (int i = 0; i < iBtnNum; ++i)
		{
			MenuToturialStart.ETutCtrlBtn eBtn = (MenuToturialStart.ETutCtrlBtn)i;
			MenuToturialStart.ETutBtnState eState = m_saveBtnState[i];

			tutor.SetBtnState(eBtn, eState);
			tutor.PresentBtnState(eBtn);
		}
	}
#endregion
}
