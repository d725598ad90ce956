/*
 * Flies a missile from a source point to a fixed or tracked target over a set time, swinging its
 * mesh out along a sine arc and spinning a pivot, then notifies the target and recycles itself
 * through its object pool. One of the two public Set methods must run before Update; both go
 * through InitMissileMission, which restarts the elapsed time and picks a random spin rate. Each
 * frame, Update samples the path twice. Sampling also writes the transform, so the later one-step
 * sample leaves the missile at its position for this frame, and the two-step sample only serves as
 * a look-at point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Missile : MonoBehaviour 
{
	public float RotateRadius = 5.0f;
	
	public Transform RotateNode;
	public Transform MeshNode;
	
	public Vector2 RotateSpeedRange;
	
	Transform mMovingTarget = null;
	float mLivingTime = 0.0f;
	float mMissileTime = 0.0f;
	float RotateSpeed = 90.0f;
	bool mFollowingTarget = false;
	
	bool mFromLeft;
	
	
	Vector3 mSourceWorldPosition = Vector3.zero;
	Vector3 mTargetWorldPosition = Vector3.zero;
	Vector3 mNextPosition = Vector3.zero;
	
	#region Initalization MissileMission
	/// <summary>
	/// The target is tracked every frame, starting from its current position.
	/// </summary>
	public void SetMissileMovingTargetMission(Vector3 sourceWorldPosition,Transform target,float initSpeed,float missileTime, bool fromLeft = true)
	{
		InitMissileMission(sourceWorldPosition, target, target.transform.position, initSpeed, missileTime, true, fromLeft);
	}
	
	/// <summary>
	/// The missile flies to the given point; target is kept only for the hit message.
	/// </summary>
	public void SetMissileTargetMission(Vector3 sourceWorldPosition,Transform target,Vector3 targetWorldPosition,float initSpeed,float missileTime, bool fromLeft)
	{
		InitMissileMission(sourceWorldPosition, target, targetWorldPosition, initSpeed, missileTime, false, fromLeft);
	}
	
	void InitMissileMission(Vector3 sourceWorldPosition,
				Transform target,
				Vector3 targetWorldPosition,
				float initSpeed,
				float missileTime,
				bool following,
				bool fromLeft)
	{
		mSourceWorldPosition = sourceWorldPosition;
		mTargetWorldPosition = targetWorldPosition;
		mMovingTarget = target;
		mMissileTime = missileTime;
		mLivingTime = 0.0f;
		// The spin rate is drawn once per launch from the range's x and y, so each missile swings
		// at its own speed.
		RotateSpeed = UnityEngine.Random.Range(RotateSpeedRange.x,RotateSpeedRange.y);
		mFollowingTarget = following;
		mFromLeft = fromLeft;
		
		ssAudioManager.Instance.playEffect(SoundEffectType.ESET_MISSILE, Vector3.zero, false);
		
	}
	#endregion
	
	void Update () 
	{
		float fDeltaTime = Time.deltaTime;
		if (fDeltaTime <= 0.0f)
		{
			return;
		}
		
		if (mFollowingTarget)
		{
			if (mMovingTarget != null)
			{
				mTargetWorldPosition = mMovingTarget.transform.position;
			}
		}


		// Order matters: the two-step sample runs first as a look-ahead, and the one-step sample
		// runs last so the transform keeps this frame's position.
		Vector3 targetPos = SampleMissileWorldPosition(mTargetWorldPosition, mLivingTime + fDeltaTime * 2.0f);
		Vector3 rawTargetPos = SampleMissileWorldPosition(mTargetWorldPosition, mLivingTime + fDeltaTime);
		mLivingTime += fDeltaTime ;
		
		
		if (MeshNode != null)
		{
			MeshNode.transform.LookAt(targetPos);
		
		}
		else
		{
			transform.LookAt(targetPos);
		}
		
		
		float distance = Vector3.Distance(mTargetWorldPosition , rawTargetPos);
		// The missile hits when the sampled point reaches the target or time runs out; the 0.005 s
		// margin ends a 2 s flight at 1.995 s.
		if (distance < 0.001f || mLivingTime >= mMissileTime - 0.005f)
		{
			//do Damage
			if (mMovingTarget != null)
			{
				mMovingTarget.SendMessage("HitByMissile", SendMessageOptions.DontRequireReceiver );
			}
			
			GetComponent<ssObjectPool>().Recycle();
			
			
		}
	}
	
	
	
	Vector3 SampleMissileWorldPosition(Vector3 target, float time)
	{
		// Vector3.Lerp clamps its factor to 0..1, so past mMissileTime the missile rests on the
		// target.
		transform.position = Vector3.Lerp(mSourceWorldPosition , target , time/mMissileTime);
		if (RotateNode != null)
		{
			RotateNode.localRotation = Quaternion.identity;
			if (mFromLeft)
			{
				// From the left, the pivot starts at 180 degrees and turns the other way; with
				// RotateSpeed 90, at 0.5 s that gives 135 degrees against 45.
				RotateNode.Rotate(new Vector3(0.0f,0.0f,180.0f - RotateSpeed * time));
			}
			else
			{
				RotateNode.Rotate(new Vector3(0.0f,0.0f,RotateSpeed * time));
			}
		}
		if (MeshNode != null)
		{
			float ms = time/mMissileTime;
			if (ms > 1.0f)
			{
				ms = 1.0f;	
			}
			// The sideways offset is 0 at launch and arrival and peaks at mid-flight: with ms 0.5
			// and RotateRadius 5, x is 5.
			float x = Mathf.Sin(ms * Mathf.PI) * RotateRadius;
			MeshNode.transform.localPosition = new Vector3(x,0.0f ,0.0f);
			return MeshNode.transform.position;
		}
		return transform.position;
	}


	/// <summary>
	/// This must run through StartCoroutine; it hides missileEffect for 0.1 s and then shows it
	/// again.
	/// </summary>
	public IEnumerator DelayEffect()

	{

		missileEffect.SetActiveRecursively(false);

		yield return new WaitForSeconds(0.1f);

		missileEffect.SetActiveRecursively(true);

	}
	
	
	public GameObject missileEffect;


}
