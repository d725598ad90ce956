using UnityEngine;
using ssUtility;

/// <summary>
/// Fly buffer.
/// </summary>
public class FlyBuffer : BufferItem 
{
	public float m_MaxSpeed = 140.0f;		//The max speed when in Fly Mode is m_MaxSpeed
	public float Acceleration  = 50.0f;		//acceleration can be decrease if it is too easy to win

    public override EBufferType Type
    {
        get{return EBufferType.EBT_FLY;}
    }
	
    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null)
    {
        ssPlayerVehicle PlayerVeh = (ssPlayerVehicle)TheVehicle;

        // Setup runs only on the first activation. Repeats only refresh the life through the base
        // class.
        if(!Active)
        {            
            if(EnableEffect)
            {
                //Fly mode sets the speed to m_MaxSpeed.
                PlayerVeh.CustomSpeedCoef = m_MaxSpeed / TheVehicle.MaxSpeed;
                
                //Disable the collision with object.
                TheVehicle.EnableCollision = false;
                
                //Disable the stay judgment
                TheVehicle.RestCollisionStayTime = -1.0f;
                
                //speed up
                TheVehicle.AdditionAccel = Acceleration;
                
                ssMainCamera.Instance.Boom(0.0f, true);
                GameWorld.PlayCamShake(true, "Boost_Shake", 0.4f);
                
                //add the fly buffer effect
                if (bufferLife != null)
                {
                    PlayerVeh.EnterFlyMode(bufferLife.Value, m_MaxSpeed);
                }
                else
                {
                    PlayerVeh.EnterFlyMode(BufferDuration, m_MaxSpeed);
                }
            }
        }

        base.PlayEffects(TheVehicle, eventPos, bufferLife);
    }
    
    /// <summary>
    /// base.StopEffects returns early when inactive, but the vehicle restore below still runs
    /// whenever effects are enabled. Target must already be set by an earlier PlayEffects.
    /// </summary>
    public override void StopEffects()
    {
        base.StopEffects();
        
        ssPlayerVehicle PlayerVeh = (ssPlayerVehicle)Target;
        
        if(EnableEffect)
        {
            //reset the speed
            Target.CustomSpeedCoef = 1.0f;
            
            //enable the collision.
            Target.EnableCollision = true;
            
            //speed down
            Target.AdditionAccel = 0.0f;
            
            //camera ease back
            ssMainCamera.Instance.Boom(0.0f, false);
            GameWorld.PlayCamShake(false, "Boost_Shake", 0.4f);

            //clear the fly buffer effct
            PlayerVeh.LeaveFlyMode();
        }
    }
}
