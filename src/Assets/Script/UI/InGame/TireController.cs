/*
 * Drives a filled sprite as a cooldown dial. Init stores the index, both callbacks and the maximum
 * time, and sets the fill to full or empty. BeginCD starts counting from a given elapsed time.
 * LateUpdate then adds frame time, reports the elapsed time and updates the fill. When the maximum
 * is reached it stops, shows the dial full and reports Index through the integral callback. Init
 * must run before BeginCD because it is what fetches fillSprite.
 */
using UnityEngine;

public class TireController : MonoBehaviour 
{
	public int Index = 0;
	public delegate void NotifyIntegral(int tireIndex);
	public delegate void NotifyUpdateCDTime(float time);
	
	protected float	    mCurCDTime = 0;
	/// <summary>
	/// Default maximum, replaced by Init.
	/// </summary>
	protected float	    mMaxCDTime = 600;
	protected bool      mbStartCD = false;
	protected UIFilledSprite fillSprite;
	
	protected NotifyIntegral  delegateNotifyIntegral;
	protected NotifyUpdateCDTime  delegateNotifyUpdateCDTime;
	
	 
	public void Init(int index, NotifyIntegral delegateFunc, NotifyUpdateCDTime deleUpdateCD, float MaxCDTime, bool bIntegral)
	{
		Index = index;
		delegateNotifyIntegral = delegateFunc;
		delegateNotifyUpdateCDTime = deleUpdateCD;
		mMaxCDTime = MaxCDTime;
		fillSprite = GetComponent<UIFilledSprite>();
		if (bIntegral)	//数值直接为“1”（轮子整圈）
		{
			fillSprite.fillAmount = 1.0f;
		}
		else			//数值直接为“0”（轮子无圈）
		{
			fillSprite.fillAmount = 0f;
		}
		mCurCDTime = 0;
		
	}
	
	public void BeginCD(float CurCDTime = 0)
	{
		mCurCDTime = CurCDTime;
		mbStartCD = true;
		// Fill is the fraction elapsed: BeginCD(150) with a maximum of 600 gives 0.25.
		fillSprite.fillAmount = mCurCDTime / mMaxCDTime;
	}

	void LateUpdate() 
	{
		if (mbStartCD)
		{
			// Elapsed time grows by frame time only while the countdown runs, so fill rises from
			// its start value toward 1.
			mCurCDTime += Time.deltaTime;
			if (delegateNotifyUpdateCDTime != null)
			{
				delegateNotifyUpdateCDTime(mCurCDTime);
			}
			fillSprite.fillAmount = mCurCDTime / mMaxCDTime;
			// mbStartCD is cleared here, so the integral callback fires once per BeginCD.
			if (mCurCDTime >= mMaxCDTime)
			{
				mbStartCD = false;
				fillSprite.fillAmount = 1.0f;
				//Show Integral
				if (delegateNotifyIntegral != null)
				{
					delegateNotifyIntegral(Index);
				}
			}
		}
	}
	
	
}
