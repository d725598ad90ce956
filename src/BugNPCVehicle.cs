/*
 * NPC car that makes at most one lane change per life while it is ahead of the player at a set
 * distance. Each Update runs the check before the base vehicle update, and Reset clears the
 * one-shot flag so a pooled car can change lanes again in its next life.
 */
using UnityEngine;

[AddComponentMenu("Scripts/ssboy/BugNPCVehicle")]
public class ssBugNPCVehicle : ssNPCVehicle {

    bool bHasChangedChannel;

    protected string Myname;
	// Use this for initialization
	protected override void Start () {
		base.Start();	
        Myname = base.name;
	}
	
	// Update is called once per frame
	protected override void Update ()
    {

        CheckSwapChannel();

        base.Update();
	}

    public override void Reset(GameObject Prefab)
    {

        bHasChangedChannel = false;
        base.Reset(Prefab);
    }

    void Change2Left()
    {
        // Random.Range(0, 2) yields 0 or 1, so TurnLeft and Turn2Channel(-2) are equally likely;
        // Change2Right mirrors this with TurnRight and 2.
        if (UnityEngine.Random.Range(0, 2) % 2 == 0)
        {
            TurnLeft();
        }
        else
        {
            Turn2Channel(-2);

        }
    }

    void Change2Right()
    {
        if (UnityEngine.Random.Range(0, 2) % 2 == 0)
        {
            TurnRight();
        }
        else
        {
            Turn2Channel(2);
        }
    }

    void CheckSwapChannel()
    {

        if (bHasChangedChannel)
            return;

        // Drifting skips the check without setting the flag, so it is tried again once the drift
        // ends.
        if (DriftStatus)
        {
            return;
        }

        ssPlayerVehicle player = ssPlayerVehicle.Instance;

        float zMin = 85.0f;
        float zMax = 70.0f;

        if (Myname.Contains("NpcCar_Oil_01"))
        {
            zMin = 135.0f;
            zMax = 115.0f;
        }


        // Positive deltaZ means this car is ahead; with the NPC at 178 and the player at 100 it is
        // 78, strictly between 70 and 85, so the change fires.
        float deltaZ = Position.z - player.Position.z;

        if (deltaZ < zMin && deltaZ > zMax)
        {

            bHasChangedChannel = true;
            // The side comes from the player's channel compared with this car's own, and is picked
            // at random when they are equal.
            int DeltaChannel = player.Channel - Channel;


            if (DeltaChannel < 0)
            {
                Change2Left();
            }
            else if (DeltaChannel == 0)
            {
                if (UnityEngine.Random.Range(0, 2) == 0){
                    Change2Left();
                } else{
                    Change2Right();
                }
            }
            else
            {
                Change2Right();
            }

        }
        return;

    }

}
