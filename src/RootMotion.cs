/*
 * Measures the per-frame local movement and rotation that legacy Animation clips apply to this
 * transform, so an owner can read DeltaPosition, DeltaEuler and Speed. Clips are registered with
 * weights through EnableAnim, started together by Play and measured in LateUpdate, after animation
 * has moved the transform. They are cleared by the NotifyEnd or NotifyNPCEnd animation events,
 * which also call Owner.OnRootMotionEnd.
 */
using UnityEngine;
using System.Collections;

public class RootMotion : MonoBehaviour
{
	public IMotionable Owner;
	private Hashtable AnimTable;
	private Vector3   LastPos;
	private Vector3   LastEuler;

	private Vector3   DeltaPosValue;
	private Vector3	  DeltaEulerValue;

	private Transform selfTrans;
	public Vector3 DeltaPosition
	{
		get { return(DeltaPosValue); }
	}
	public Vector3  DeltaEuler
	{
		get { return(DeltaEulerValue); }
	}
	
	
	private float SpeedValue;
	
	public float Speed
	{
		get { return(SpeedValue); }
	}
	private bool bPlaying;
	
	void Awake()
	{
		AnimTable = new Hashtable();
		selfTrans = transform;
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	/// <summary>
	/// Player-side end event: it does the same reset as NotifyNPCEnd and also re-enables the finger
	/// slider on the in-game menu.
	/// </summary>
	void NotifyEnd()    // animation event 
	{
		if(bPlaying)
		{
			Owner.OnRootMotionEnd();
			
			foreach (string key in AnimTable.Keys)
			{
				AnimationState animState = animation[key];
				animState.enabled = false;
				animState.weight = 0.0f;
				animState.time = 0.0f;
			}
			 
			bPlaying = false;

			AnimTable.Clear();
			DeltaPosValue = ssUtil.ZeroVect;
			DeltaEulerValue = ssUtil.ZeroVect;
			SpeedValue = 0.0f;
			MenuComponent<MenuInGame>.Instance.ActiveFingerSlider ();
		}
	}


	void NotifyNPCEnd()    // animation event 
	{
		if(bPlaying)
		{
			Owner.OnRootMotionEnd();
			
			foreach (string key in AnimTable.Keys)
			{
				AnimationState animState = animation[key];
				animState.enabled = false;
				animState.weight = 0.0f;
				animState.time = 0.0f;
			}
			 
			bPlaying = false;

			AnimTable.Clear();
			DeltaPosValue = ssUtil.ZeroVect;
			DeltaEulerValue = ssUtil.ZeroVect;
			SpeedValue = 0.0f;
		}
	}
	
	void NotifyEffectStart()
	{

	}
	
	
	void NotifyEffectEnd()
	{

	}
	
	/// <summary>
	/// Call this before Play, since Play enables only names already in AnimTable; disabling a clip
	/// removes its name and turns its state off.
	/// </summary>
	public void EnableAnim(string Name, float Weight, bool bEnable = true)
	{
		AnimationState animState = animation[Name];
		if(bEnable)
		{
			if(AnimTable.Contains(Name))
			{
				AnimTable[Name] = Weight;
			}
			else
			{
				AnimTable.Add(Name, Weight);
			}
			animState.weight = Weight;
		}
		else
		{
			AnimTable.Remove(Name);
			animState.enabled = false;
		}
	}
	
	public void UpdatePlayRate(float PlayRate)
	{
		if(bPlaying)
		{

			foreach (string key in AnimTable.Keys)
			{
				AnimationState animState = animation[key];
				animState.speed = PlayRate;
			}

		}
	}
	public void Play(float PlayRate = 1.0f, float StartPos = 0.0f)
	{

		// A second Play while running does nothing.
		if(!bPlaying)
		{
			bPlaying = true;

			foreach (string key in AnimTable.Keys)
			{
				AnimationState animState = animation[key];
				animState.enabled = true;
				animState.speed = PlayRate;
				animState.normalizedTime = StartPos;
				animState.weight = (float)AnimTable[key];
			}
			// Sampling applies the start pose at once, so the baseline recorded below leaves the
			// jump to StartPos out of the first delta.
			animation.Sample();

			LastPos = selfTrans.localPosition;
			LastEuler = selfTrans.localEulerAngles;
		}

	}
	
	void LateUpdate()
	{
		if(bPlaying)
		{
		
			DeltaPosValue = selfTrans.localPosition - LastPos;
			DeltaEulerValue = selfTrans.localEulerAngles - LastEuler;
			// Worked: 0.5 units moved in a 0.02 s frame gives a Speed of 25.
			SpeedValue = DeltaPosValue.magnitude / Time.deltaTime;
	
			LastPos = selfTrans.localPosition;
			LastEuler = selfTrans.localEulerAngles;

		}
	}
	
}
