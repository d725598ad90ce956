/*
 * Offers a mini-boost on landing. The check buffer waits while the vehicle is in the air; once it
 * lands, it allows one second in which an upward swipe activates the land mini-boost buffer. Any
 * other moving touch, or the end of that second, ends the check. The land mini-boost itself is the
 * special mini-boost with its own buffer type.
 */
using System;
using UnityEngine;
using ssUtility;

public class LandMiniBoostBuffer : SpecialMiniBoostBuffer
{
    public override EBufferType Type
    {
        get{return EBufferType.EBT_LAND_MINIBOOST;}
    }
}

public class LandMniboostCheckBuffer : BufferItem
{
    private bool CanJudgeLandMiniBoost = false;
    private bool lastJumpStatus = true;
    public override EBufferType Type
    {
        get {return EBufferType.EBT_CHECK_BOOST;}
    }

    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null)
    {
        if (mEnableEffect.Value)
        {
            // Landing is detected as a change from jumping to not jumping, starting from the state
            // at activation.
            lastJumpStatus = TheVehicle.IsJumping;

            // No practical time limit until landing. It is set before the base call, whose life
            // update never lowers it.
            BufferLife = 9999;
            CanJudgeLandMiniBoost = false;
        }
        else
        {
            // With effects disabled the check never starts.
            return;
        }
        base.PlayEffects(TheVehicle, eventPos, bufferLife);
    }

    protected override void  Update()
    {
        if(BActive)
        {
            if(lastJumpStatus == true && Target.IsJumping == false)
            {
                // Landing leaves one second for the swipe; the base Update stops the check when
                // that second runs out.
                BufferLife = 1;
                CanJudgeLandMiniBoost = true;
            }
            lastJumpStatus = Target.IsJumping;

            if (!CanJudgeLandMiniBoost)
            {
                return;
            }

            if(Input.touchCount >= 1)
            {
                foreach(Touch myTouch in Input.touches)
                {
                	Vector2 deltaPos = myTouch.deltaPosition;
                    if(myTouch.phase == TouchPhase.Moved){
                        // Uses the same upward drag of more than 15 pixels as the drift
                        // mini-boost.
                        if(deltaPos.y > 15)
                        {
                            ssGameWorld.Instance.BufferMgr.ActiveBuffer(
                                EBufferType.EBT_LAND_MINIBOOST, ssGameWorld.Instance.PlayerVehicle, ssUtil.ZeroVect);
                            BufferLife = 0;
                            StopEffects();
                            break;
                            
                        }
                        else
                        {
                            // Any other moving touch cancels the chance.
                            BufferLife = 0;
                            StopEffects();
                        }
                    }
                }
            }
        }
        base.Update();
    }




}
