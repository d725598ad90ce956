/*
 * Drives the fuel gauge HUD from ssPlayerVehicle each frame. The bar waits until acceleration is
 * enabled, tweens to full, then enters InGame after a short Invoke. From then on it follows the
 * vehicle's gas, flashes a low-fuel warning with sound, and slides in or out as gas consumption
 * starts or stops. tempBar tracks the live gas ratio, and during a refill bar lags behind it so
 * the refill plays as a delayed fill; the flame icon's position and size follow bar.
 */
using UnityEngine;
using System.Collections;

public class GameUIUpdateGas : MonoBehaviour
{
	/// <summary>
	/// Stages run in order WaitStart, Fill, InGame; Fill only waits for the OnInGame invoke.
	/// </summary>
	public enum GasBarState
	{
		WaitStart,
	 	Fill,
		InGame,
	};
	
	private GasBarState	currentState = GasBarState.WaitStart;
	/// <summary>
	/// Values index BufferSprites, so the inspector array must hold the weight, radar, score and
	/// efficient-gas sprites in that order.
	/// </summary>
	enum BufferType
	{
		WeightBuf,
		RadarBuf,
		ScoreBuf,
		EfficientGasBuf,
	};
	
	/// <summary>
	/// Gas on the previous InGame frame, compared against the current value to detect a refill.
	/// </summary>
	private float	lastGas;
	bool	bPossess = false;
	bool	bInNoOilWarningStatus = false;
	
	public UIFilledSprite bar;
	public UIFilledSprite tempBar;
	public UISprite[] BufferSprites;
	/// <summary>
	/// The flame's local x is lerped from fillXOffset.x at an empty bar to fillXOffset.y at a full
	/// one.
	/// </summary>
	public Vector2 fillXOffset = new Vector2(0.0f, 31.0f);
	public Transform gasFire;
	bool onEnding = false;
	Vector3 gasLocPos;
	public Vector3 GasbarFadeOutPos;
	public Vector3 GasbarFadeInPos;
	bool bLastGasConsumeStatus;
	public AnimationCurve fireSizeCur;

	float maxGas = 0.01f;
	
	bool fstTweenFinished = false;
		
	bool addGasFinished = true;  //判断加油时，补油是否完成
	
	/// <summary>
	/// A large refill pauses addgasDelay seconds and then fills over addGasDuration seconds; their
	/// sum also estimates the gas burned in the meantime.
	/// </summary>
	private float addGasDuration = 0.5f;
	
	private float addgasDelay = 1.1f;

	public GameObject gasRemind;
	bool enableGasMind = false;
	string gasRemindStr = "GasRemind";
	
	void Awake () 
	{
				
			foreach(UISprite spt in BufferSprites)
			{
				spt.enabled = false;
			}
		
		gasLocPos = gasFire.localPosition;
		// The reminder key is per player ID; for example, ID 7 gives GasRemind7.
		gasRemindStr += ssPlayerInfo.ID;
			
		// The tutorial always shows the reminder. Otherwise it shows only when the key is not
		// GasRemind0 and RemoveRemind has not stored 1 under it, since GetInt returns 0 for a
		// missing key.
		if (ssGame.bTutorial || (gasRemindStr != "GasRemind0" && PlayerPrefs.GetInt(gasRemindStr) == 0))
				enableGasMind = true;
	}
	
	// Use this for initialization
	void Start () 
	{
		maxGas = ssPlayerVehicle.Instance.MaxFuelTankCapacity;
		lastGas = maxGas;
		bar.fillAmount = 0.0f;
		tempBar.fillAmount = 1.0f;
		// Set opposite to the vehicle's flag so the first UpdateGasBar call sees a change and
		// places the bar.
		bLastGasConsumeStatus = !ssPlayerVehicle.Instance.StartConsumeGas;
		gasFire.gameObject.SetActiveRecursively(true);
		
		gasRemind.SetActiveRecursively(false);
		
		
		gasFire.GetComponentInChildren<Animation>().Play();

	}
	/// <summary>
	/// Waits delayTime, then enables the sprite for the buffer type and plays its parent's
	/// animation; unlisted types do nothing.
	/// </summary>
	IEnumerator OnBufferActived(EBufferType type, float delayTime = 0.7f)
	{
		yield return new WaitForSeconds(delayTime);

		if(type == EBufferType.EBT_MASS_ENLARGER)
		{
			BufferSprites[(int)(BufferType.WeightBuf)].enabled = true;
			
			BufferSprites[(int)(BufferType.WeightBuf)].transform.parent.animation.Play();
						
		}
		else if(type == EBufferType.EBT_SCORE_ENHANCER)
		{
			BufferSprites[(int)(BufferType.ScoreBuf)].enabled = true;
			
			BufferSprites[(int)(BufferType.ScoreBuf)].transform.parent.animation.Play();
		}
		else if(type == EBufferType.EBT_EFFICIENT_GAS)
		{
			BufferSprites[(int)(BufferType.EfficientGasBuf)].enabled = true;
			
			BufferSprites[(int)(BufferType.EfficientGasBuf)].transform.parent.animation.Play();
			
		}else if(type == EBufferType.EBT_RADAR){
			
			BufferSprites[(int)(BufferType.RadarBuf)].enabled = true;
			
			BufferSprites[(int)(BufferType.RadarBuf)].transform.parent.animation.Play();
		}
		
	}
	
	/// <summary>
	/// Loops the bar colour towards red every 0.8 s; bInNoOilWarningStatus keeps Update from
	/// restarting the warning each frame.
	/// </summary>
	void EnableWarning(ssPlayerVehicle player,bool bChangeBarColor = true)
	{
		player.PlayVehicleSound(ssVehicle.VehicleSoundType.noOilWarning,true);
		bInNoOilWarningStatus = true;
		if(bChangeBarColor)
		{
			TweenColor col = TweenColor.Begin(bar.gameObject, 0.8f, new Color(1.0f,0.0f,0.0f)) as TweenColor;
			col.style = UITweener.Style.Loop;
		}
	}
	/// <summary>
	/// Restores the bar colour quickly: grey when bOnBus is set, white otherwise.
	/// </summary>
	void StopWarning(ssPlayerVehicle player,bool bChangeBarColor = true, bool bOnBus = false)
	{
		player.StopVehicleSound(ssVehicle.VehicleSoundType.noOilWarning);
		bInNoOilWarningStatus = false;
		if(bChangeBarColor)
		{
			Color oriColor = new Color(1.0f,1.0f,1.0f);
			if(bOnBus)
			{
				oriColor = new Color(0.5f, 0.5f, 0.5f);
			}
			TweenColor col = TweenColor.Begin(bar.gameObject, 0.1f, oriColor) as TweenColor;
			col.style = UITweener.Style.Once;
		}
	}

	void onTweenFinished(UITweener tween)
	{
		// Runs once. The first finished slide-in tween shows the active buffer icons, and later
		// tweens do nothing.
		if(!fstTweenFinished)
		{
			ssBufferMgr mgr = ssBufferMgr.Instance;
			
			
			EBufferType[] buffers = {EBufferType.EBT_RADAR, 
				EBufferType.EBT_SCORE_ENHANCER,  
				EBufferType.EBT_MASS_ENLARGER,
				EBufferType.EBT_EFFICIENT_GAS};
			
			int delayTimes = 1;
			for(int i = 0, iMax = buffers.Length; i < iMax; ++i)
			{
				if(mgr.IsBufferActive(buffers[i]))
				{
					// Active buffers are staggered by 0.15 s: the first appears at 0.35 s, the
					// second at 0.5 s, and so on, in the array's order.
					CoroutineManager.StartCoroutine(OnBufferActived(buffers[i], 0.2f + delayTimes * 0.15f ));
					delayTimes++;
				}
			}
			
			fstTweenFinished = true;
			
		}
	}
				
	void UpdateGasBar(bool bConsumeOil)
	{
			// Acts only when the consume flag changes, so each slide tween starts once per
			// transition.
			if (bLastGasConsumeStatus == bConsumeOil)
				return;
		
			bLastGasConsumeStatus = bConsumeOil;
		
			if (bConsumeOil)
			{

				TweenPosition tp = TweenPosition.Begin(gameObject, 0.3f, GasbarFadeInPos);
				tp.onFinished = onTweenFinished;
				if (enableGasMind)
				{
					SetActiveRemind(true);
					MultiTweenAlpha.Begin(gasRemind, 0.3f, 1.0f, -1);
				}	
				
			}
			else
			{
				
				TweenPosition tp = TweenPosition.Begin(gameObject, 0.3f, GasbarFadeOutPos);
				if (enableGasMind)
				{
					MultiTweenAlpha.Begin(gasRemind, 0.3f, 0.0f, -1);
					SetActiveRemind(false);
				}
			}
	}
	
	void SetActiveRemind(bool isActive = false)
	{
		gasRemind.SetActiveRecursively(isActive);
	}
	
	/// <summary>
	/// Storing 1 under the per-player key stops Awake from enabling the reminder in later sessions.
	/// </summary>
	public void RemoveRemind()
	{
		SetActiveRemind(false);		
		enableGasMind = false;
		PlayerPrefs.SetInt(gasRemindStr, 1);
	}
	
	// Update is called once per frame
	void Update () 
	{
		ssPlayerVehicle player = ssPlayerVehicle.Instance;
		UpdateGasBar(player.StartConsumeGas);
		
		// bPossess makes each colour switch happen once per change of NPC possession.
		if(player.PossessData.bPossessNPC && !bPossess)
		{
			bPossess = true;
			bar.color = new Color(0.5f, 0.5f, 0.5f);
		}
		else if(!player.PossessData.bPossessNPC && bPossess)
		{
			bPossess = false;
			bar.color = new Color(1.0f, 1.0f, 1.0f);
		}
		
		switch(currentState)
		{
		case GasBarState.WaitStart:
			if(player.EnableAccel)
			{
				currentState = GasBarState.Fill;
				// Fills the bar from 0 to 1 over 1 s; OnInGame fires at 1.15 s, just after the
				// tween ends.
				TweenFillAmount tw = TweenFillAmount.Begin(bar.gameObject, 1.0f, 1.0f);
				Invoke("OnInGame", 1.15f);
				
			}
			break;
	
		case GasBarState.Fill:
			break;
			
		case GasBarState.InGame:
			
			float gas = player.Gas;//当前游戏中的油值
			const float MIN_OIL_RATE = 0.2f;//缺油并且开始消耗的时候，会闪红。
			// For example, a tank of 100 warns once gas drops below 20 and clears above 20, but
			// only while gas is being consumed.
			float MIN_OIL_VALUE = MIN_OIL_RATE * player.MaxFuelTankCapacity;//油的刻度
			
			if(player.StartConsumeGas)
			{
				if(bInNoOilWarningStatus)
				{
					if(gas > MIN_OIL_VALUE)
					{
						StopWarning(player);
					}
				}
				else
				{
					if(gas < MIN_OIL_VALUE)
					{
						EnableWarning(player);
					}
				}
			}
			else
			{
				if(bInNoOilWarningStatus)
				{
					StopWarning(player);
				}
			}
			
			// A rise since the last frame means a refill; delta is in gas units, not a fraction.
			float delta = gas - lastGas;
			if(delta > 0.0f )//捡加油道具后
			{
				// Targets the gas expected after the pause and fill. For example, gas 80, speed 10
				// and max 100 give (80 − 10 × 1.6) / 100 = 0.64.
				float barPercent = Mathf.Clamp((gas - player.GasConsumeSpeed * (addGasDuration + addgasDelay) ) / maxGas , 0.0f, 1.0f);
								
				// Refills of more than 0.08 gas units play the delayed fill while tempBar shows
				// the new level; smaller ones set bar directly.
				if(delta > 0.08f)
				{
					// Over 10000 s the movement is imperceptible, and this takes over the bar's
					// fill tween until DelayFillOilBar starts its own.
					TweenFillAmount.Begin(bar.gameObject, 10000.0f, barPercent); //基准条，原地不动                                           
					tempBar.gameObject.SetActiveRecursively(true);
					
					StartCoroutine(DelayFillOilBar(barPercent, addgasDelay));

					
				}
				else
				{
					bar.fillAmount = barPercent;
					
				}
				
				// Only DelayFillOilBar sets this back to true; until then bar stops copying
				// tempBar.
				addGasFinished = false;
				
				
			}else if(addGasFinished)
			{
				// tempBar is updated later in Update, so here bar copies tempBar's value from the
				// previous frame.
				bar.fillAmount = tempBar.fillAmount;
			}
			
			lastGas = gas;
			break;
		}
			
		// The flame sits at the end of bar; with the default offsets, a half-full bar puts it at x
		// 15.5.
		gasFire.localPosition = new Vector3(
				Mathf.Lerp(fillXOffset.x, fillXOffset.y, bar.fillAmount),
				gasLocPos.y,
				gasLocPos.z);

		tempBar.fillAmount = Mathf.Clamp(player.Gas / maxGas, 0.0f, 1.0f);
		
		// The flame's scale also comes from bar's fill, through fireSizeCur.
		float curPercent = fireSizeCur.Evaluate(bar.fillAmount);
		
		gasFire.localScale = new Vector3(curPercent, curPercent, 1.0f);
		
		// onEnding flips at 5% fuel; climbing back above that reactivates the flame object.
		if (onEnding)
		{
			if (tempBar.fillAmount > 0.05)
			{
				gasFire.gameObject.SetActiveRecursively(true);
				onEnding = false;
			}
		}
		else if (tempBar.fillAmount <= 0.05)
			onEnding = true;
			
	}
	
	void OnInGame()
	{
		currentState = GasBarState.InGame;
		tempBar.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Used only for large refills: after the delay, bar tweens to gasRate, then tempBar is hidden
	/// and bar follows tempBar again.
	/// </summary>
	IEnumerator DelayFillOilBar(float gasRate, float delay)
	{
		yield return new WaitForSeconds(delay);
		//这里设置之前一直在的条的值！
		TweenFillAmount.Begin(bar.gameObject, addGasDuration, gasRate);
				
		yield return new WaitForSeconds(addGasDuration);
		tempBar.gameObject.SetActiveRecursively(false);
		
				
		addGasFinished = true;
	}
}
