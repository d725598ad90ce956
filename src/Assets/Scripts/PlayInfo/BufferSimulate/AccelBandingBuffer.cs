/*
 * A buffer that speeds the vehicle up when Acceleration is positive and slows it when negative.
 * PlayEffects does nothing while the player flies or the vehicle jumps. On first activation it
 * clones effect templates onto named sockets and shows template 0 for a boost or 1 for a slowdown.
 * It then applies the speed coefficient, nitro mode and extra acceleration, and sets the buffer's
 * life. StopEffects reverts these and records the speed gained. A boost acts through
 * Target.AdditionAccel, a slowdown through GetAcceleration.
 */
using UnityEngine;
using System;

public class AccelBandingBuffer : BufferItem
{
    /// <summary>
    /// Write-only; it is applied in PlayEffects and reset to 1 in StopEffects, so it must be set
    /// again before each activation.
    /// </summary>
    public float MaxSpeedCoef
    {
        set
        {
            _MaxSpeedCoef = value;
        }
    }
    private float _MaxSpeedCoef = 1.0f;

	public float Acceleration;
	
	float VehicleBeforeBoostSpeed;

	public bool NitroEffect
	{
        get
        {
            return _needNitroEffect.Value;
        }

        set
        {
            _needNitroEffect.Value = value;
        }
    }
	
	private BoolCrypto _needNitroEffect = new BoolCrypto(false);

	/// <summary>
	/// This remembers whether this buffer turned No2Mode on, so StopEffects only turns off what it
	/// set.
	/// </summary>
	bool bNitroEffect = false;
	public override float GetAcceleration (float fCurrentSpeed)
	{
		// A slowdown applies only above speed 10; Acceleration -20 with Mass 1000 gives -20.
		if (Acceleration < 0 && fCurrentSpeed > 10)
		{
			return Acceleration / Target.Mass * 1000;
		}
		return 0.0f;
	}
	
	public override EBufferType Type {
		get {
			return EBufferType.EBT_ACCEL_BANDING;
		}
	}
	
	protected override void PlaySound(Vector3 eventPos)
	{
		if (soundEffect != SoundEffectType.NONE)
		{
			SoundEffectType eft = soundEffect;
			// A slowdown plays the next enum entry after the configured sound, and likewise for
			// the voice.
			if (Acceleration < 0)
				eft++;
			ssAudioManager.Instance.playEffect(eft, eventPos, false);
		}
		
		if (voice != VoiceType.NONE)
		{
			if( Acceleration > 0)
				ssAudioManager.Instance.playVoice(voice, eventPos);
			else
				ssAudioManager.Instance.playVoice((VoiceType)((int)voice+1), eventPos);
		}
	}

    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null)
	{
        if (ssPlayerVehicle.Instance.FlyStatus) return;

		if(TheVehicle.IsJumping == true){return;}
		
		gameObject.SetActiveRecursively(true);
		
		if (!BActive)
		{
			if (EffectInsts == null)
				EffectInsts = new GameObject[EffectTemplates.Length];
			
			Target = TheVehicle;
			
			Transform socket = null;

			for(int i = 0;i<EffectTemplates.Length ;++i)
			{
				
				if (EffectInsts[i] == null)
				{
					socket = null;

					if (i < EffectSocketNames.Length)
					{
						socket = TheVehicle.selfTransform.Find(EffectSocketNames[i]);
					}
					
					if (socket != null)
					{
						EffectInsts[i] = ssGameWorld.Clone(EffectTemplates[i], socket);
					}
					else
					{
						EffectInsts[i] = ssGameWorld.Clone(EffectTemplates[i], TheVehicle.selfTransform);
					}
				}
				
				// Index 0 is the boost visual and 1 the slowdown visual; other indices are hidden,
				// and all are hidden when Acceleration is 0.
				if((Acceleration  > 0 && i == 0)
				   || (Acceleration  < 0 && i == 1))
				{
					EffectInsts[i].SetActiveRecursively(true);
				}
				else
				{
					EffectInsts[i].SetActiveRecursively(false);
				}
			}
		}

		PlaySound(eventPos);

		BActive = true;

		if (EnableEffect)
		{
            Target.CustomSpeedCoef = _MaxSpeedCoef;

			if (NitroEffect)
			{
				Target.No2Mode = true;
				bNitroEffect = true;
			}
			
			AccumTime = 0.0f;
			
			if (TheVehicle != null)
			{
				VehicleBeforeBoostSpeed = TheVehicle.Velocity.z;
			}
			
			
			// Only the next statement depends on the sign; the camera-distance choice below runs
			// for any Acceleration, turning extra distance off above 12, for example at 15.
			if( Acceleration > 0 )
				Target.AdditionAccel = Acceleration / Target.Mass * 1000;

                if (Acceleration > 12.0f)
                {
                    Target.AdditionCameraDistance = false;
                }
                else
                {
                    Target.AdditionCameraDistance = true;
                }
		}

		// A null or negative bufferLife falls back to BufferDuration.
		if (bufferLife == null || bufferLife.Value < 0 )
		{
			BufferLife = BufferDuration;
		}
		else
		{
			BufferLife = bufferLife.Value;
		}

	}

	public override void StopEffects()
	{
        if (ssPlayerVehicle.Instance.FlyStatus) return;

		if(BActive && EnableEffect)
		{			
			Target.AdditionAccel = 0.0f;

            Target.AdditionCameraDistance = true;
            _MaxSpeedCoef = 1.0f;
            Target.CustomSpeedCoef = _MaxSpeedCoef;

			if(bNitroEffect)
			{
				Target.No2Mode = false;
				bNitroEffect = false;
			}
			
			// Speed gained since activation, in thousandths and truncated: 30 rising to 32.5 gives
			// 2500.
			int tmpSpeed = (int)((Target.Velocity.z - VehicleBeforeBoostSpeed) * 1000);

			if( Acceleration > 0 )
			{
				GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, tmpSpeed);
			}


		}

		base.StopEffects();
	}
}
