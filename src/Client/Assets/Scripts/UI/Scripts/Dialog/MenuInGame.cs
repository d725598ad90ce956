/*
 * Drives the in-game race HUD. Awake parks the racer and enemy portraits offscreen, reads the gas
 * prices and resets the static emergent-gas flags. RebuildWidget then matches the NO2, turbo and
 * emergent-gas widgets to the game world's timeline state and the player's item counts. Using
 * emergent gas sends a server request with the game paused, and the reply either applies the gas
 * through RealUseEmergentGas or offers a retry. Trophy and gold purchases go through
 * ssEmergentGasData.RequestBuyEmergentGas. The static emergentGasCountDownTimer is shared between
 * the nested EmergentGas panel and Update, which drains the panel's countdown over three seconds.
 */
using UnityEngine;
using System.Collections;

public class MenuInGame : MenuComponent<MenuInGame>
{
	public GameObject	m_objMenuInGame;
	public UILabel m_ChangeView;
	public UISprite Racer;
	public GameObject warning;
	public GameObject Rockwaring;
	/// <summary>
	/// Designed local position of Racer, captured in Awake before the racer is pushed off to x =
	/// -410; StartBigBoost tweens back to it.
	/// </summary>
	private Vector3 m_OrigRacerPos;
	
	public GameObject m_ButtonNO2;
	public GameObject m_Turbo;
	/// <summary>
	/// Assigned at runtime by ShowCountDown4S and ShowCountDown3S, so it is hidden in the
	/// inspector.
	/// </summary>
	[HideInInspector]
	public GameObject m_CountDown;
	public GameUIPerfectDodge m_PerfectDodge;
	public GameObject[] rockDodge;
	public UILabel[] rockDodgeScore;
	public AudioClip PerfectDodgeSoundEffect;
	public GameObject m_RemindTitle;
	public Transform NPCPlayerNameTrans;
	
	public GameObject heliCopterAppear;
	public GameObject heliCopterDestroied;
	public GameObject heliCopterWin;
	
	public GameObject chaseBegin;
	public UISprite chaseBeginSpritePlayerPortrait;
	public GameObject chaseSuccess;
	public UISprite chaseSpritePlayerPortrait;
	public GameObject ChaseSuccessScore;
	public UILabel SuccessScore;
	public GameObject chaseFailed;
	public GameObject defeatBoss;
	public GameObject fingerSlider;
	public UILabel word01;
	public UILabel word02;
	public UISprite wordBG;
	public ParticleSystem wordParticle;
	public Animation    wordAnim;
	bool inWordState = false;
	public Color NewColor; 
	string word02Str = string.Empty;
	Vector3 wordEffectPos = new Vector3(-0.25f, 0.3f, 0.0f);
	/// <summary>
	/// chaseSuccess's designed position, used as the on-screen target for every enemy portrait that
	/// Show slides in.
	/// </summary>
	Vector3 m_EnemyOriginPos;
	/// <summary>
	/// Same y and z as m_EnemyOriginPos but at x = 420; all six enemy and helicopter portraits rest
	/// here while hidden.
	/// </summary>
	Vector3 m_EnemyDissapearPos;
	
	public GameObject AwardlevelAnim;
	public UISlicedSprite awardlevelCover;
	public GameObject gasRemind;
	/// <summary>
	/// PlayerPrefs key for the gas reminder; Awake appends the player ID, so ID 42 gives
	/// "GasRemind42".
	/// </summary>
	string gasRemindStr = "GasRemind";
	
	/// <summary>
	/// Set by CancelEmergentGas; once true, RefreshGasStatus stops offering the trophy purchase for
	/// as long as this menu exists.
	/// </summary>
	bool giveupCharge = false;
	
	public UISprite[] turboSrpite;
	public UILabel	turboCount;
	public UISprite maxSpeed;
	
	public UILabel[] winScore;
	
	public AudioClip ChallengeProvCarWin;
	public AudioClip ChallengeProvCarFailed;
	
	
	/// <summary>
	/// -1 means idle and 0 or more means counting. It is static so the nested EmergentGas instance
	/// can start and stop it without a reference to this menu.
	/// </summary>
	private static float emergentGasCountDownTimer = -1;
	
	/// <summary>
	/// Exposes the private ForceArmoredCar flag, which starts false.
	/// </summary>
	public bool ShouldGenerateArmoredCar
	{
		get
		{
			return this.ForceArmoredCar;
		}
	}
	
	
	public GameObject[] m_inputBtns;
	public GameObject m_gameRecord;
	public GameObject m_SingleTask;
	public UILabel      m_SingleTaskLabel;
	private GameObject curEnemyAnim;
	
	
	private ssPlayerInfo _playerInfo;
	protected ssPlayerInfo PlayerInfo
	{
		get
		{
			if ( _playerInfo == null )
			{
				_playerInfo = ssPlayerInfo.Instance;
			}
			
			return _playerInfo;
		}
	}
	
	private ssPlayerVehicle _player;
	/// <summary>
	/// Fetches the vehicle again whenever the cached one is null or its GameObject is inactive, so
	/// a deactivated vehicle is replaced by the current instance.
	/// </summary>
	protected ssPlayerVehicle player
	{
		get
		{
			if ( _player == null || !_player.CachedGameObject.active )
			{
				_player = ssPlayerVehicle.Instance;
			}
			
			return _player;
		}
	}
	
	
	
	public GameObject[] hideTutorial;
    /// <summary>
    /// Overwritten in Awake from FirstBuyGasTrophyPrice; a price of 0 switches off the whole
    /// emergent-gas offer in RefreshGasStatus.
    /// </summary>
    public uint buyInGameTrophyPrice = 999;
    uint buyInGameGoldPrice = 9999;
	/// <summary>
	/// Guards ActiveFingerSlider so the 1.1 s hint does not restart while it is showing.
	/// </summary>
	bool isSliding;
	protected override void Awake()
	{
		base.Awake();
		// These emergent-gas flags and the timer are static, so they must be cleared at the start
		// of each race or a previous race's state would carry over.
		ssEmergentGasData.InEmergentGasProgress = false;
		ssEmergentGasData.InBuyEmergentGasStatus = false;
		emergentGasCountDownTimer = -1;
		// Builds the portrait sprite name from the racer ID, for example ID 3 gives "G3", and
		// reuses it for both chase portraits.
		Racer.spriteName = "G"+ssPlayerInfo.CurRacerID.ToString();
		chaseSpritePlayerPortrait.spriteName = Racer.spriteName;
		chaseBeginSpritePlayerPortrait.spriteName = Racer.spriteName;
		m_OrigRacerPos = Racer.gameObject.transform.localPosition;
		// Parks the racer offscreen at x = -410, keeping y and z; StartBigBoost slides it in.
		Racer.gameObject.transform.localPosition = new Vector3(-410 , m_OrigRacerPos.y , m_OrigRacerPos.z);

		ChaseSuccessScore.SetActiveRecursively(false);
		// Must be read before chaseSuccess is moved below, since this position is the on-screen
		// target for all portraits.
		m_EnemyOriginPos = chaseSuccess.transform.localPosition;
		m_EnemyDissapearPos = new Vector3(420 , m_EnemyOriginPos.y , m_EnemyOriginPos.z);
		chaseSuccess.transform.localPosition = m_EnemyDissapearPos;
		chaseBegin.transform.localPosition = m_EnemyDissapearPos;
		chaseFailed.transform.localPosition = m_EnemyDissapearPos;
		heliCopterAppear.transform.localPosition = m_EnemyDissapearPos;
		heliCopterDestroied.transform.localPosition = m_EnemyDissapearPos;
		heliCopterWin.transform.localPosition = m_EnemyDissapearPos;
		
		buyInGameTrophyPrice = ssPlayerInfo.Instance.FirstBuyGasTrophyPrice;
		buyInGameGoldPrice = ssPlayerInfo.Instance.FirstBuyGasGoldPrice;
		if(AwardlevelAnim)
			AwardlevelAnim.SetActiveRecursively(false);
		wordAnim.gameObject.SetActiveRecursively(false);
		
		// Hides the emergent-gas panel and resets the shared countdown timer to -1.
		emergentGas.SetAddGasType(AddGasType.none);
		// Called with the default false, so the turbo widgets start at full colour and the
		// max-speed sprite is transparent.
		UIMaxSpeed();	
		// After 5 seconds, marks the panel's widgets as static.
		Invoke("SetPanel2Static",5);
		// Initial camera label; SetCameraText, called from RebuildWidget and OnChangeView, writes
		// its own value from MainCameraID.
		if(ssGame.MainCameraID != 0)
			m_ChangeView.text = "A";
		else m_ChangeView.text = "B";
		
		SetFingerSlider();
		gasRemindStr += ssPlayerInfo.ID;
		
		ssGame.bBuyTrophyInGame = false;
		
	}
	
	void SetPanel2Static()
	{
		GetComponent<UIPanel>().widgetsAreStatic = true;
	}
	
	/// <summary>
	/// Chooses a single AddGasType for the panel. An offer appears only during ASK_GAS, outside the
	/// tutorial and with a nonzero trophy price. For example, with no item, no VIP and a price of
	/// 9999, gold 10000 gives buyUseGold, while gold 9999 fails the strict &gt; test and falls
	/// through to the trophy offer unless it was given up.
	/// </summary>
	void RefreshGasStatus()
	{
		ssGameWorld gameWorld = ssGameWorld.Instance;
		ssPlayerInfo playerInfo = ssPlayerInfo.Instance;
		uint emergentGasId = 14;
		int emergentGasCount = playerInfo.GetItemCount(emergentGasId);
		// A VIP whose free-item list contains this ID counts as having the item even when the
		// count is 0.
		bool hasEmergentGas = (emergentGasCount > 0 || (ssVipData.m_VipLevel > 0 && ssVipData.m_VipFreeItemID.Contains(emergentGasId)));
		// Gold is only considered when no item is available, and it must exceed the price, not
		// just equal it.
		bool hasEnoughGoldToUseGas = (!hasEmergentGas && ssPlayerInfo.Gold > buyInGameGoldPrice);
		bool canUseOrBuyEmergentGas = (hasEmergentGas || hasEnoughGoldToUseGas);
		
		ChaseSuccessScore.SetActiveRecursively(false);
		if(ssGame.bTutorial == false && gameWorld.m_GameTimeLineState == ssGameWorld.GameTimelineState.ASK_GAS && buyInGameTrophyPrice != 0)
		{
			// After one use, m_IsUsedEmergentGas is true, so the item and gold routes are skipped
			// and only the trophy purchase can be offered.
			if(!m_IsUsedEmergentGas && canUseOrBuyEmergentGas)
			{
				if(hasEmergentGas)
				{
					// The VIP free use takes precedence over an owned count, and the panel shows
					// the free-this-week text instead of the count.
					if (ssVipData.m_VipLevel > 0 && ssVipData.m_VipFreeItemID.Contains(emergentGasId))
					{
						emergentGas.SetAddGasType(AddGasType.freeUse, emergentGasCount);
					}
					else
					{
						emergentGas.SetAddGasType(AddGasType.normalUseItem, emergentGasCount);
					}															
				}
				else
				{
					emergentGas.SetAddGasType(AddGasType.buyUseGold, (int)ssPlayerInfo.Gold, (int)buyInGameGoldPrice);
				}
			}
			else if(!giveupCharge && buyInGameTrophyPrice != 0)
			{
				emergentGas.SetAddGasType(AddGasType.buyUseTrophy, (int)ssPlayerInfo.Trophy, (int)buyInGameTrophyPrice);
			}
			else
			{
				emergentGas.SetAddGasType(AddGasType.none);
			}
		}
		else
		{
			emergentGas.SetAddGasType(AddGasType.none);
		}
	}
	
	/// <summary>
	/// Brings every HUD element back in line with the current world state; timed overlays that were
	/// already stopped are hidden again, while running ones are left alone.
	/// </summary>
	public override void RebuildWidget()
	{
		ssGameWorld gameWorld = ssGameWorld.Instance;
		if ( ssGame.bTutorial || ssGame.bGuest ) 
			m_SingleTask.SetActiveRecursively(false);
		wordAnim.gameObject.SetActiveRecursively(false);
		if(AwardlevelAnim)
			AwardlevelAnim.SetActiveRecursively(false);
		// The NO2 button needs the ASK_NO2 state, item 11 owned or VIP-free, and no earlier NO2
		// use in this run.
		int emergentGasCount = ssPlayerInfo.Instance.GetItemCount(11);
		if (gameWorld.m_GameTimeLineState == ssGameWorld.GameTimelineState.ASK_NO2
			&& (emergentGasCount > 0 || (ssVipData.m_VipLevel > 0 && ssVipData.m_VipFreeItemID.Contains(11)))
			&& !gameWorld.m_IsUsedNO2)
		{
			m_ButtonNO2.SetActiveRecursively(true);
		}
		else
			m_ButtonNO2.SetActiveRecursively(false);
		RefreshGasStatus();	
		// The variable is reused for item 10, whose count drives the m_Turbo button and its "X"
		// count label.
		emergentGasCount = ssPlayerInfo.Instance.GetItemCount(10);
		if (gameWorld.m_GameTimeLineState == ssGameWorld.GameTimelineState.PLAY && emergentGasCount > 0)
		{
			m_Turbo.SetActiveRecursively(true);
		    if ( emergentGasCount > 0 ) 
			{
				m_Turbo.GetComponentInChildren<UILabel>().enabled = true;
				m_Turbo.GetComponentInChildren<UILabel>().text = "X"+emergentGasCount.ToString();
			}
		}
		else
		{   
			
			m_Turbo.SetActiveRecursively(false);
		}
		// A perfect-dodge popup is left alone while its animation is still playing.
		if ((m_PerfectDodge != null)&&(m_PerfectDodge.IsPlaying==false))
		{
			m_PerfectDodge.gameObject.SetActiveRecursively(false);
		}
		// Hides every rock-dodge popup, including one whose DeactiveRockEscType coroutine has not
		// yet run.
		for(int i = 0 ; i < rockDodge.Length ; ++i)
		{
			rockDodge[i].SetActiveRecursively(false);
		}
		if (mHideDefeatBoss)
		{
			defeatBoss.SetActiveRecursively(false);
		}
		// mHideWarning is false only between StartWarning and StopWarning, so a running warning
		// survives the rebuild.
		if (mHideWarning)
		{
			StopWarning();
		}
		if (mHideRockWarning) {
			StopRockWarning();
		}

		if (mHideChangeView)
		{
			HideChangeView();
		}
		
		ChasingTimer counter = ChasingTimer.Instance;
		if ( counter ) counter.ClearTimerIfNotLive();
		
		_RefreshGasRemind();
		
		SetCameraText();
		SetFingerSlider();
		
		// While the tutorial start menu exists, it overrides the control buttons and gas reminder
		// set above.
		if ( MenuComponent<MenuToturialStart>.HasInstance )
		{
			_RefreshTutUI();
		}
	}
	
	/// <summary>
	/// A stored value of 1 hides the reminder, and any other value, including the 0 from a missing
	/// key, shows it. While the key is still "GasRemind0", the reminder keeps its current state.
	/// </summary>
	void _RefreshGasRemind()
	{
		
		if ( gasRemindStr != "GasRemind0" )
		{
			if ( PlayerPrefs.GetInt(gasRemindStr) == 1 )
			{
				gasRemind.SetActiveRecursively(false);
			}
			else
			{
				gasRemind.SetActiveRecursively(true);
			}
		}
	}
	
	/// <summary>
	/// Lets the tutorial menu hide its in-game objects and set the left, right and jump buttons.
	/// The gas reminder is shown only once the tutorial allows gas use.
	/// </summary>
	void _RefreshTutUI()
	{
		MenuToturialStart	tutMenu = MenuComponent<MenuToturialStart>.Instance;
			
		tutMenu.HideInGameUIObjs();
		tutMenu.PresentBtnState( MenuToturialStart.ETutCtrlBtn.EFB_Left );
		tutMenu.PresentBtnState( MenuToturialStart.ETutCtrlBtn.EFB_Right );
		tutMenu.PresentBtnState( MenuToturialStart.ETutCtrlBtn.EFB_Jump );
		if ( tutMenu.CanStartConsumeGas() )
		{
			_RefreshGasRemind();
		}
		else
		{
			gasRemind.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Loads the countdown prefab, parents it to the UI camera at (0, 120, 0) with unit scale, and
	/// leaves m_Is3S at the prefab's value.
	/// </summary>
	public void ShowCountDown4S()
	{
		m_CountDown = Object.Instantiate(Resources.Load("UI/CountDown2")) as GameObject;
		m_CountDown.transform.parent = ViewInGame.Instance.m_UICamera.transform;    
		m_CountDown.transform.localPosition = new Vector3(0,120,0);   
		m_CountDown.transform.localScale =  Vector3.one;
	}
	
	/// <summary>
	/// Same setup as ShowCountDown4S, but sets m_Is3S on the CountDown2 component.
	/// </summary>
	public void ShowCountDown3S()
	{
		m_CountDown = Object.Instantiate(Resources.Load("UI/CountDown2")) as GameObject;
		m_CountDown.transform.parent = ViewInGame.Instance.m_UICamera.transform;    
		m_CountDown.transform.localPosition = new Vector3(0,120,0);   
		m_CountDown.transform.localScale =  Vector3.one;
		m_CountDown.GetComponent<CountDown2>().m_Is3S = true;
	}
	
	
	/// <summary>
	/// Cycles through the camera templates and wraps to 0, so with 3 templates the IDs go 0, 1, 2,
	/// 0. The choice is saved under "MainCameraID".
	/// </summary>
	void OnChangeView()
	{
		if (++ssGame.MainCameraID == ssGameWorld.Instance.MainCameraTemplates.Length)
			ssGame.MainCameraID = 0;
		ssGameWorld.Instance.SwitchMainCamera();
		SetCameraText();
		PlayerPrefs.SetInt("MainCameraID", ssGame.MainCameraID);
	}
	
	/// <summary>
	/// The label is 'A' plus the camera ID, so ID 2 shows "C". Only the first byte of the two-byte
	/// temp buffer is written. ScoreAdded's IsMainCam is true only for camera 0.
	/// </summary>
	public void SetCameraText()
	{
		uiScoAdded.IsMainCam = false;
		temp[0] = (byte)'A' ;
		if(ssGame.MainCameraID == 0)
			uiScoAdded.IsMainCam = true;
		temp[0] += (byte)ssGame.MainCameraID;
		m_ChangeView.text = StringUtility.UTF8BytesToString(ref temp);
	}
	
	/// <summary>
	/// Operator precedence makes this (not AFTER_ASK_GAS and not ASK_GAS) or tutorial, so the gas
	/// prompts are not paused from here except during the tutorial.
	/// </summary>
	public void OnPause()
	{
		if (ssGameWorld.Instance.m_GameTimeLineState != ssGameWorld.GameTimelineState.AFTER_ASK_GAS
			&& ssGameWorld.Instance.m_GameTimeLineState != ssGameWorld.GameTimelineState.ASK_GAS
			|| ssGame.bTutorial)
			ssGame.Instance.SetPause(true);
	}
	
	/// <summary>
	/// Stored by UpdateChaseScore, then shown and reset to 0 when a drag-racer win portrait
	/// appears.
	/// </summary>
	private int chaseScore;
	public void UpdateChaseScore(int Score)
	{
		chaseScore = Score;
	}
	
	/// <summary>
	/// Cancels any pending hide and slides out the current portrait first, so only one portrait is
	/// tracked at a time. Any behaviour other than begin or win picks the failed or destroyed
	/// portrait. The new portrait bounces in over 0.2 s and is hidden after lastTime seconds.
	/// </summary>
	public void Show(EnemyType type, EnemyBehavor behavor, float lastTime)
	{
		CancelInvoke("HideEnemyPortrait");
		HideEnemyPortrait();
		switch(type)
		{
			case EnemyType.dragRacer:
				if(behavor == EnemyBehavor.begin)
				{
					curEnemyAnim = chaseBegin;
				}
				else if(behavor == EnemyBehavor.win)
				{
					if(ChallengeProvCarWin != null)
					{
						ssAudioManager.PlaySfx(ChallengeProvCarWin,false, 1f);
					}
					ChaseSuccessScore.SetActiveRecursively(true);
					SuccessScore.text = ssUtil.FmtNum(chaseScore);
					curEnemyAnim = chaseSuccess;
					chaseScore = 0;
				}
				else
				{
					if(ChallengeProvCarFailed != null)
					{
						ssAudioManager.PlaySfx(ChallengeProvCarFailed,false, 1f);
					}
					curEnemyAnim = chaseFailed;
				}
				break;
				
			case EnemyType.bossHelicopter:
				if(behavor == EnemyBehavor.begin)
				{
					curEnemyAnim = heliCopterAppear;
				}
				else if(behavor == EnemyBehavor.win)
				{
					curEnemyAnim = heliCopterWin;
				}
				else
				{
					curEnemyAnim = heliCopterDestroied;
				}
				break;
		}
		
		curEnemyAnim.SetActiveRecursively(true);
		TweenPosition pos = TweenPosition.Begin(curEnemyAnim , 0.2f , m_EnemyOriginPos);
		pos.method = UITweener.Method.BounceIn;
		
		//hide
		Invoke ("HideEnemyPortrait", lastTime);
	}
	
	/// <summary>
	/// onFinished callback of the slide-out tween; the portrait is deactivated only after it has
	/// left the screen.
	/// </summary>
	void OnFinishHideEnemyPortrait (UITweener tween)
	{
		tween.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Starts a 0.2 s slide to the offscreen position and clears curEnemyAnim at once, so a
	/// following Show does not tween the outgoing portrait again.
	/// </summary>
	void HideEnemyPortrait()
	{
		if(curEnemyAnim)
		{
			TweenPosition pos = TweenPosition.Begin(curEnemyAnim.gameObject , 0.2f , m_EnemyDissapearPos);
			pos.method = UITweener.Method.EaseOut;
			pos.onFinished = OnFinishHideEnemyPortrait;
		}
		
		curEnemyAnim = null;
		ChaseSuccessScore.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Activates the racer portrait and bounces it to its designed position. A gas purchase also
	/// shows the add-oil buffer icon and hides the portrait after 1 s instead of 3 s.
	/// </summary>
	public void StartBigBoost(bool reasonBuyGus = false)
	{
        Racer.gameObject.SetActiveRecursively(true);
		TweenPosition pos = TweenPosition.Begin(Racer.gameObject , 0.2f , m_OrigRacerPos);
		pos.method = UITweener.Method.BounceIn;
		if(reasonBuyGus && UIBufferAdded != null)
			UIBufferAdded.OnAddBuffer(EBufferType.EBT_RacerAddOil,null,0,0);
		if(reasonBuyGus)
			CoroutineManager.Invoke(this, "StopBigBoost", 1.0f , reasonBuyGus);
		else
			CoroutineManager.Invoke(this, "StopBigBoost", 3.0f , reasonBuyGus);
	}
		
	
	/// <summary>
	/// Slides the racer back to x = -410 with z = 0 instead of the stored z; OnBigBoostHide
	/// deactivates it when the tween ends.
	/// </summary>
	public void StopBigBoost(bool reasonBuyGus)
	{
		TweenPosition pos = TweenPosition.Begin(Racer.gameObject , 0.2f , new Vector3(-410 , m_OrigRacerPos.y , 0));
		pos.method = UITweener.Method.EaseOut;
		pos.onFinished = OnBigBoostHide;
	}
	
	void OnBigBoostHide(UITweener tweener)
	{
		Racer.gameObject.SetActiveRecursively(false);
	}
	
	public void EventShowBossHP()
	{
	}
	public void EventHideBossHP()
	{
	}
	public void EventSetBossHP(float sliderValue)
	{
	}
	
	
	bool mHideWarning = true;
	bool mHideRockWarning = true;
	bool mHideDefeatBoss = true;
	#region PvE??????
	/// <summary>
	/// Shows the warning and schedules StopWarning after time seconds. mHideWarning stays false
	/// until then, so RebuildWidget keeps the warning visible.
	/// </summary>
	public void StartWarning(float time)
	{
		mHideWarning = false;
		warning.SetActiveRecursively(true);
		Invoke( "StopWarning" , time);
	}
	public void StopWarning()
	{
		mHideWarning = true;
		warning.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Also plays the boss warning sound once, and the display lasts 3 seconds by default.
	/// </summary>
	public void StartRockWarning(float time = 3f)
	{
		mHideRockWarning = false;
		ssAudioManager.PlaySfxOnce("Sounds/BOSS/warnning");
		Rockwaring.SetActiveRecursively(true);
		Invoke( "StopRockWarning" , time);
	}
	
	
	public void StopRockWarning()
	{
		mHideRockWarning = true;
		Rockwaring.SetActiveRecursively(false);
	}
	
	public void ShowPerfectDodge( int score )
	{
		ssLogger.Log("ShowPerfectDodge" + score );
		if (PerfectDodgeSoundEffect != null)
		{
			ssAudioManager.PlaySfx(PerfectDodgeSoundEffect,false, 1f);
		}
		if( m_PerfectDodge != null )
		{
			m_PerfectDodge.ShowPerfectDodgeScore( score );
		}
	}
	
	/// <summary>
	/// Plays the defeat animation and schedules HideDefeatBoss after 3 seconds.
	/// </summary>
	public void ShowDefeatBoss()
	{
		defeatBoss.SetActiveRecursively(true);
		defeatBoss.animation.Play();
		Invoke("HideDefeatBoss",3);
	}
	
	public void HideDefeatBoss()
	{
		defeatBoss.SetActiveRecursively(false);
	}
	#endregion
	
	/// <summary>
	/// For a VIP with item 11 free, ssMailData.AddItem(11, 1) runs before UseItem(11) consumes one.
	/// The world is then marked as having used NO2 and returns to PLAY.
	/// </summary>
	void OnNO2()
	{
		if (ssVipData.m_VipLevel > 0 && ssVipData.m_VipFreeItemID.Contains(11))
		{
			ssMailData.AddItem(11, 1);
		}
		ssGameWorld.Instance.m_IsUsedNO2 = true;
		ssPlayerInfo.Instance.UseItem(11);
		ssGameWorld.Instance.m_GameTimeLineState = ssGameWorld.GameTimelineState.PLAY;
		Refresh();
	}
	
	/// <summary>
	/// Runs after a successful server reply. Setting m_IsUsedEmergentGas makes RefreshGasStatus
	/// offer only the trophy purchase afterwards. It reports the added gas, shows the emergent-gas
	/// buffer, activates the turbo buffer on the player vehicle, and refreshes the panel.
	/// </summary>
	public void RealUseEmergentGas(float addOilAmount)
	{
		if (ssVipData.m_VipLevel > 0 && ssVipData.m_VipFreeItemID.Contains(14))
		{
			ssMailData.AddItem(14, 1);
		}
		m_IsUsedEmergentGas = true;
		ssGameWorld.Instance.m_GameTimeLineState = ssGameWorld.GameTimelineState.PLAY;
		ssAudioManager.Instance.playVoice(VoiceType.EVT_ADDOIL, ssUtil.ZeroVect);
		ssPlayerInfo.Instance.UseItem(14);
		
    	GameDataStaticMgr.AddGasEvent( Protocol.ENMGAMEADDGASEVENTTYPE.EGAGET_USE_EMERGENCY_GAS, addOilAmount ) ;

		
		//show
		UIBufferAdded.OnAddBuffer(EBufferType.EBT_EMERGENT_GAS,null,0,0);
		ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_TURBO, ssPlayerVehicle.Instance, ssUtil.ZeroVect);
		RefreshGasStatus();
	}

	/// <summary>
	/// Sends the use request and pauses the game behind a loading screen until
	/// GameResponseUseEmergentGasItem runs. Mileage is scaled by 1000 and truncated, so 2.3456
	/// becomes 2345. The seed is truncated to ushort.
	/// </summary>
	public void OnEmergentGas()
	{
		ssEmergentGasData.InEmergentGasProgress = true;
		Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg( Protocol.CSMSGIDS.CS_MSG_GAME_REQ_USE_EMERGENCY_GAS );
		Protocol.CSReqUseEmergencyGasPara para = msg.stMsgPara.stReqUseEmergencyGasPara;
	
		para.dwCurMilage = (uint)(ssPlayerVehicle.Instance.GetRunMileage() * 1000);
		para.dwCurScore = (uint)ssScoreMgr.Instance.Score;
		
		para.wSequence = (ushort)ssPlayerInfo.GameUseGasRandSeed;
		Network.Instance.SendCSMsg( ref msg, GameResponseUseEmergentGasItem ) ;
		ssGame.Instance.SetPause(true);
		MenuLoading.Create(string.Empty);
	}
	
	void GameResponseUseEmergentGasItem( CSMsgResult result, Protocol.CSMsg msg )
	{
		// The loading screen is released on every result, but only a Done result unpauses the
		// game.
		MenuLoading.ReleaseObject();
		if ( result == CSMsgResult.Done )
		{
			ssGame.Instance.SetPause(false);
			ssEmergentGasData.InEmergentGasProgress = false;
			Protocol.CSResUseEmergencyGasPara para = msg.stMsgPara.stResUseEmergencyGasPara;
			
			if ( ssUtil.IsSuccessfulResponse( para.stResultInfo ) )
			{
				ssPlayerInfo.GameUseGasRandSeed = 0;
				// The server gas value is divided by 1000, so 2500 becomes 2.5. RealUseEmergentGas
				// runs before the vehicle's Gas is set to that amount.
				float addOilAmount = (float)para.dwCurGas /1000;
				RealUseEmergentGas(addOilAmount);
				ssPlayerVehicle.Instance.Gas = addOilAmount;	
			}
			else
			{
				// The server rejected the request; the game is already unpaused, but
				// InEmergentGasProgress was cleared above.
				MenuPopUp.Create(MenuPopUp.eStyle.Done, null, null, ssUtil.GetTipsString( para.stResultInfo ));
			}
		}
		else
		{
			// On a transport failure the game stays paused. OK retries OnEmergentGas and Cancel
			// runs CancelEmergentGas. An unlisted result leaves the prefix empty.
			string strType = string.Empty;
			switch ( result )
			{
				case CSMsgResult.MsgTimeOut:
					strType = Localization.instance.Get("MsgTimeOut");
					break;
					
				case CSMsgResult.NetworkError:
					strType = Localization.instance.Get("NetworkError");
					break;
					
				case CSMsgResult.InternalError:
					strType = Localization.instance.Get("InternalError");
					break;
			}
			MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, OnEmergentGas, CancelEmergentGas, strType + " " + Localization.instance.Get("SureOrNot"));
			
		}
	}
	
	/// <summary>
	/// With too few trophies, the game pauses behind a popup. Quick-login players get a Done popup
	/// that runs CancelEmergentGas; others can open the trophy shop or cancel. Enough trophies
	/// requests the purchase with argument 1, while the gold path uses 2.
	/// </summary>
	public void OnBuyEmergentGasByTrophy()
	{
		ssEmergentGasData.InEmergentGasProgress = true;
		if (ssPlayerInfo.Trophy < buyInGameTrophyPrice)
		{
			if (!ssGame.IsQuickLogin)
			{
				object[] objs = new object[2] { buyInGameTrophyPrice, ssPlayerInfo.Trophy };
				MenuPopUp.Create(MenuPopUp.eStyle.YesNo, ChargeTrophy, CancelEmergentGas, Localization.instance.Get("NotEnoughTrophy") + Localization.instance.Get("SureOrNot"), objs);
			}
			else
				MenuPopUp.Create(MenuPopUp.eStyle.Done, CancelEmergentGas, null, Localization.instance.Get("FBEmergentGasAndroid"));
			ssGame.Instance.SetPause(true);
		}
		else
		{
			ssEmergentGasData.RequestBuyEmergentGas(1);
		}
	}
	
	
	/// <summary>
	/// Reports two button events and opens the in-game trophy shop; BuyOver runs when it closes.
	/// </summary>
	private void ChargeTrophy()
	{
		SystemUtil.MTAButtonReport("jump_diamond_shop");
		SystemUtil.MTAButtonReport("jump_diamond_shop_gas");
		MenuBuyTrophyInGame.Create(BuyOver);
	}
	
	private void OnBuyTrophyAndroid()
	{
		WGPlatform.Instance.LaunchAndroidPay();
	}
	
	/// <summary>
	/// Unpauses and refreshes the panel. The purchase request is sent only if the top-up brought
	/// trophies up to the price; otherwise the panel stays up for another try.
	/// </summary>
	public void BuyOver()
	{
		ssGame.Instance.SetPause(false);
		RefreshGasStatus();
		if (ssPlayerInfo.Trophy >= buyInGameTrophyPrice)
		{
			ssEmergentGasData.RequestBuyEmergentGas(1);
		}
	}
	
	/// <summary>
	/// Gives up on the purchase: clears both static flags, unpauses, returns to PLAY, and sets
	/// giveupCharge so the trophy offer is not shown again.
	/// </summary>
	public void CancelEmergentGas()
	{
		ssEmergentGasData.InEmergentGasProgress = false;
		ssEmergentGasData.InBuyEmergentGasStatus = false;
		ssGame.Instance.SetPause(false);
		giveupCharge = true;
		ssGameWorld.Instance.m_GameTimeLineState = ssGameWorld.GameTimelineState.PLAY;

	}
	
	public void OnBuyEmergentGasbyGold()
	{
		ssEmergentGasData.InEmergentGasProgress = true;
		ssEmergentGasData.RequestBuyEmergentGas(2);
	}
	public void UltraTurbo(bool bFullEnergy){
	}
	
	/// <summary>
	/// Item 10 is consumed only when the player owns one, forward speed is below MaxSpeed - 3 (with
	/// MaxSpeed 50, speeds of 47 or more are ignored), the turbo buffer is inactive and the vehicle
	/// has gas.
	/// </summary>
	void OnTurbo()
	{
		ssPlayerVehicle player = ssPlayerVehicle.Instance;
		ssPlayerInfo playerInfo = ssPlayerInfo.Instance;
		int emergentGasCount = playerInfo.GetItemCount(10);
		if (emergentGasCount <= 0)
			return;
		if ( player.Velocity.z >= player.MaxSpeed - 3 )
		{
			return;
		}
		
		TurboBuffer buffer = ssGameWorld.Instance.BufferMgr.GetBufferItem( EBufferType.EBT_TURBO ) as TurboBuffer;
		if ( !buffer.Active &&  ssPlayerVehicle.Instance.HasGas )
		{
			playerInfo.UseItem(10);
			Refresh();
			// emergentGasCount was read before UseItem, so a value of 1 means the last one was
			// just used and the button is hidden.
			if (emergentGasCount - 1 == 0)
			{
				m_Turbo.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// Remembered so that RebuildWidget hides the change-view control again after a refresh.
	/// </summary>
	bool mHideChangeView = false;
	public void HideChangeView()
	{
		m_ChangeView.transform.parent.gameObject.SetActiveRecursively(false);
		SetActiveCView(false);
		mHideChangeView = true;
	}
	public void ShowChangeView()
	{
		m_ChangeView.transform.parent.gameObject.SetActiveRecursively(true);
		SetActiveCView();
		mHideChangeView = false;
	}
	
	/// <summary>
	/// Toggles only direct children named "ChangeView" under the help manager's root; nothing
	/// happens when that root is null.
	/// </summary>
	public void SetActiveCView( bool isActive = true )
	{
		Transform trans = ssHelpManager.Instance.rootTrans();
		if ( trans )
		{
			foreach ( Transform child in trans )
			{
				if (child.name == "ChangeView")
				{
					child.gameObject.SetActiveRecursively(isActive);
				}
			}
		}
	}
	
	/// <summary>
	/// Both pausing and resuming the application call OnPause, which can only pause the game, never
	/// resume it.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		OnPause();
	}
	
	/// <summary>
	/// true deactivates every direct child of this menu; false deactivates only the objects in
	/// hideTutorial.
	/// </summary>
	public void SetTutorialMenu(bool isAll)
	{
		if (isAll)
		{
			foreach (Transform child in transform)
				child.gameObject.SetActiveRecursively(false);
		}
		else
		{
			for (int i = 0; i < hideTutorial.Length; ++i)
				hideTutorial[i].SetActiveRecursively(false);
		}
	}
	
	public void SetSingleTaskLabel(string str)
	{
		m_SingleTaskLabel.text = str;
	}
	
	/// <summary>
	/// Shows the word animation object, plays its particles and hides it again after 0.3 s.
	/// </summary>
	public void SingleTaskEffect()
	{
		wordAnim.gameObject.SetActiveRecursively(true);
		wordParticle.Play();
		Invoke("DisableSingleTaskEffect", 0.3f);
	}
	
	void DisableSingleTaskEffect()
	{
		wordAnim.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// true greys the widgets, makes the "Turbo" sprite and the count label fully transparent, sets
	/// the other turbo sprites to 0.75 alpha, and shows maxSpeed in grey. false hides maxSpeed and
	/// restores every turbo sprite to opaque white.
	/// </summary>
	public void UIMaxSpeed(bool isMaxSpeed = false)
	{
		
		if(isMaxSpeed)
		{
			maxSpeed.color = new Color(0.65f,0.65f,0.65f,1);
			for(int i = 0 ; i < turboSrpite.Length ; ++i)
			{
				if(turboSrpite[i].name == "Turbo")
				{
					turboSrpite[i].color = new Color(0.6f,0.6f,0.6f,0);					
				}
				else
				{
					turboSrpite[i].color = new Color(0.75f,0.75f,0.75f,0.75f);
				}
			}
			turboCount.color = new Color(1,1,1,0);
		}
		else
		{
			maxSpeed.color = new Color(1,1,1,0);
			for(int i = 0 ; i < turboSrpite.Length ; ++i)
			{
				turboSrpite[i].color = new Color(1,1,1,1);	
			}
			turboCount.color = new Color(1,1,1,1);
		}
	}
	public void RemindPassInOut(bool isIn)
	{
	}
	
	public void remindHidePlay()
	{
	}
	
	public GameObject	m_objCoinAndScore;
	public GameObject[] m_objCoinAndScoreEffs;
	public GameObject	m_objPauseBtn;
	public void SetMileGoldShowNoEff(bool bShow)
	{
		m_objCoinAndScore.SetActiveRecursively(bShow);
		// close effect
		for (int i = 0; i < m_objCoinAndScoreEffs.Length; ++i)
		{
			m_objCoinAndScoreEffs[i].SetActiveRecursively(false);
		}
	}
	
	public void SetPauseBtnShow(bool bShow)
	{
		 m_objPauseBtn.SetActiveRecursively(bShow);
	}
	
	/// <summary>
	/// Actives the finger slider.
	/// </summary>
	public void ActiveFingerSlider()
	{
		// Repeated calls while the hint is showing are ignored; SetFingerSlider, invoked after 1.1
		// s, clears isSliding and hides the hint.
		if(!isSliding)
		{
			isSliding = true;
			fingerSlider.SetActiveRecursively(true);
			Invoke("SetFingerSlider",1.1f);
		}
	}
	/// <summary>
	/// Sets the finger slider.
	/// </summary>
	public void SetFingerSlider()
	{
		// Also called from Awake and RebuildWidget, which can end a running hint before its 1.1 s
		// have passed.
		isSliding = false;
		fingerSlider.SetActiveRecursively(false);
	}
	/// <summary>
	/// Sets the win score.
	/// </summary>
	public void SetWinScore(int score = 1000)
	{
		// Every label gets the same integer quotient score / 10000, so the default 1000 shows "0"
		// and 25000 shows "2".
		for(int i = 0 ; i < winScore.Length ; ++i)
		{
			int main = score / 10000;
			winScore[i].text = string.Format("{0}", main);
		}		
	}
	
    /// <summary>
    /// Must be started as a coroutine. The wait after the fade-in covers fadeinTime plus keepTime,
    /// because TweenAlpha runs alongside the coroutine. With the defaults, the fade-in starts at 1
    /// s, full cover holds from 2 s, and the fade-out runs from 3 s to 4 s.
    /// </summary>
    public IEnumerator ActiveWhiteCover(float PreActTime = 1.0f, float fadeinTime = 1.0f, float keepTime = 1.0f, float fadeoutTime = 1.0f)
    {
        yield return new WaitForSeconds(PreActTime);

        TweenAlpha.Begin(awardlevelCover.gameObject, fadeinTime, 1);
        yield return new WaitForSeconds(keepTime + fadeinTime);
        TweenAlpha.Begin(awardlevelCover.gameObject, fadeoutTime, 0);
    }
	
	/// <summary>
	/// The enum value indexes both rockDodge and rockDodgeScore, so every RockEscType needs an
	/// entry in both arrays.
	/// </summary>
	public void ActiveRockEscType(RockEscType rockEscType, int escScore, float stopTime = 1.2f)
    {
        rockDodge[(int)rockEscType].SetActiveRecursively(true);
		rockDodgeScore[(int)rockEscType].text = escScore.ToString();
		StartCoroutine(DeactiveRockEscType(rockEscType, stopTime));
    }
	
	public IEnumerator DeactiveRockEscType(RockEscType rockEscType, float stopTime = 1.2f)
	{
		yield return new WaitForSeconds(stopTime);
		rockDodge[(int)rockEscType].SetActiveRecursively(false);
	}
	
	
	/// <summary>
	/// Emergent-gas prompt panel wired in the inspector; the outer menu drives it through
	/// SetAddGasType.
	/// </summary>
	[System.Serializable]
	public class EmergentGas
	{
		
		public GameObject nodeHead;
		public UISprite typeIcon;
		public UILabel typeCount;
		
		public UISprite addGasTypeIcon;
		public GameObject btnNormalUse;
		public GameObject btnGoldBuyUse;
		public UILabel useGoldCount;
		
		public GameObject btnTrophyBuyUse;
		public UILabel useTrophyCount;
		
		public GameObject countdown;
		public UIFilledSprite countdownSprite;
		
		/// <summary>
		/// Starts the shared countdown from 0; Update then drains countdownSprite over 3 seconds.
		/// </summary>
		public void OnCountDown()
		{
			emergentGasCountDownTimer = 0;
		}
		public void SetAddGasType(AddGasType type, int count = 0, int useCount = 0)
		{
			// Any real offer marks buy status and shows the panel. none clears buy status only
			// when no request is in flight, hides the panel and stops the countdown.
			if (type != AddGasType.none)
			{
				ssEmergentGasData.InBuyEmergentGasStatus = true;
				nodeHead.SetActiveRecursively(true);
			}
			else
			{
				if (!ssEmergentGasData.InEmergentGasProgress)
				{
					ssEmergentGasData.InBuyEmergentGasStatus = false;
				}
				nodeHead.SetActiveRecursively(false);
				emergentGasCountDownTimer = -1;
			}
			// Each case deactivates the buttons that belong to other types; no case activates its
			// own button here. For the buy types, count is the player's balance and useCount is
			// the price.
			switch(type)
			{
				case AddGasType.freeUse:
					typeIcon.spriteName = "ItemIcon14";
					typeCount.text = Localization.instance.Get("VipFreeThisWeek");
					addGasTypeIcon.spriteName = "ItemIcon14";
					btnGoldBuyUse.SetActiveRecursively(false);
					btnTrophyBuyUse.SetActiveRecursively(false);
					break;
				case AddGasType.normalUseItem:
					typeIcon.spriteName = "ItemIcon14";
					typeCount.text = ssUtil.FmtNum(count);
					addGasTypeIcon.spriteName = "ItemIcon14";
					btnGoldBuyUse.SetActiveRecursively(false);
					btnTrophyBuyUse.SetActiveRecursively(false);
					break;
				case AddGasType.buyUseGold:
					typeIcon.spriteName = "Gold";
					addGasTypeIcon.spriteName = "ItemIcon14";
					typeCount.text = ssUtil.FmtNum(count);
					useGoldCount.text = ssUtil.FmtNum(useCount);
					btnNormalUse.SetActiveRecursively(false);
					btnTrophyBuyUse.SetActiveRecursively(false);
					break;
				case AddGasType.buyUseTrophy:
					typeIcon.spriteName = "Trophy";
					addGasTypeIcon.spriteName = "addGas";
					typeCount.text = ssUtil.FmtNum(count);
					useTrophyCount.text = ssUtil.FmtNum(useCount);
					btnNormalUse.SetActiveRecursively(false);
					btnGoldBuyUse.SetActiveRecursively(false);
					break;
			}	
		}
		
		
	}
	
	public enum AddGasType
	{
		none,
		normalUseItem,
		buyUseGold,
		buyUseTrophy,
		freeUse,
	}
	public EmergentGas emergentGas;
	
	/// <summary>
	/// Cached ScoreAdded component from the game UI; SetCameraText sets its IsMainCam flag.
	/// </summary>
	private ScoreAdded _uiScoAdded;
	private ScoreAdded uiScoAdded
	{
		get 
		{
			if (_uiScoAdded == null)
			{
				_uiScoAdded = ssGameWorld.Instance.GameUI.GetComponent<ScoreAdded>();
			}
			return _uiScoAdded;
		}
	}
	
	bool ForceArmoredCar = false ;
	private BufferAdded uiBufferAdded;
	/// <summary>
	/// Lazily cached buffer-icon display from the game world, used for the add-oil and emergent-gas
	/// icons.
	/// </summary>
	private BufferAdded UIBufferAdded
	{
		get
		{
			if(uiBufferAdded == null)
			{
				uiBufferAdded = ssGameWorld.Instance.uiBufferAdded;
			}
			return uiBufferAdded;
		}
		
	}
	
	private ssScoreMgr _scoreMgr;
	private ssScoreMgr scoreMgr
	{
		get 
		{
			if (_scoreMgr == null)
			{
				_scoreMgr = ssScoreMgr.Instance;
			}
			return _scoreMgr;
		}
	}
	
	/// <summary>
	/// Set by RealUseEmergentGas; from then on the item and gold routes in RefreshGasStatus are
	/// skipped.
	/// </summary>
	private bool m_IsUsedEmergentGas = false;
	
	/// <summary>
	/// Scratch buffer for SetCameraText's one-letter label.
	/// </summary>
	private byte[] temp = new byte[2];
	/// <summary>
	/// Fill is 1 minus t / 3, so 1.5 s gives 0.5. From 3 s on, both flags are cleared every frame
	/// until SetAddGasType(none) resets the timer to -1.
	/// </summary>
	void Update() 
	{
		if (emergentGasCountDownTimer >= 0)
		{
			emergentGasCountDownTimer += Time.deltaTime;
			emergentGas.countdownSprite.fillAmount = 1 - emergentGasCountDownTimer / 3.0f;
			if (emergentGas.countdownSprite.fillAmount <= 0)
			{
				ssEmergentGasData.InEmergentGasProgress = false;
				ssEmergentGasData.InBuyEmergentGasStatus = false; 
			}
		}
	}
}
