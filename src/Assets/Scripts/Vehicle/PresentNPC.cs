/*
 * NPC that throws a present from its pool when destroyed. It launches a ballistic arc from just
 * ahead of itself to a point further ahead, parents the present to the track tile under it, and
 * then runs the base destruction. Start sets up the present pool before the base start.
 */
using UnityEngine;

public class PresentNPC : ssNPCVehicle {
	public PrefabCfg present;
    public GameObject effectDeactiveAfterDestroy;

    void ThrowGoldenBrick ()
    {
        GameObject tile = ssTrackManager.Instance.GetTileByZ(Position.z);
        if (tile == null)
        {
            return;
        }

        Vector3 targetPos;
        Vector3 startPos;
        float forwardOffset = Velocity.z * 2.0f;
        int minLane = -1;
        int maxLane = 1;
        // Edge lanes keep the side offset on the road: normally -5, 0 or 5; on lane -2 only 0 or
        // 5, and on lane 2 only -5 or 0.
        if (CurrentSubTrack == -2)
        {
            minLane = 0;
        }
        else if (CurrentSubTrack == 2)
        {
            maxLane = 0;
        }
        float sideOffset = Mathf.Clamp(Random.Range(minLane, maxLane + 1) * 5.0f, -5.0f, 10.0f);

        // At speed 20 forwardOffset is 40, which gives local targets (10,0,70) on tiles named Left
        // and (70,0,70) on others while drifting, and (sideOffset,0,100) when driving straight.
        if (DriftStatus)
        {
            if (tile.name.Contains("Left"))
            {
                targetPos = selfTransform.TransformPoint(new Vector3(-30.0f + forwardOffset, 0, 30.0f + forwardOffset));
                startPos = selfTransform.TransformPoint(new Vector3(-4.0f, 0, 4.0f));
            }
            else
            {
                targetPos = selfTransform.TransformPoint(new Vector3(30.0f + forwardOffset, 0, 30.0f + forwardOffset));
                startPos = selfTransform.TransformPoint(new Vector3(4.0f, 0, 4.0f));
            }
        }
        else
        {
            targetPos = selfTransform.TransformPoint(new Vector3(sideOffset, 0, 60.0f + forwardOffset));
            startPos = selfTransform.TransformPoint(new Vector3(0, 0, 5.0f));
        }

        GameObject GB_go = ssGameWorld.Clone(present.pool, null) as GameObject;
        
        if(GB_go)
        {
            GB_go.transform.position = startPos;
            // Parented to the tile so the present stays with the track.
            GB_go.transform.parent = tile.transform;

            BallisticCurve GB_curve = GB_go.GetComponent<BallisticCurve>();
            if (GB_curve == null)
            {
                GB_curve = GB_go.AddComponent<BallisticCurve>();
            }
            GB_curve.Launch(targetPos, 0.6f, 180, true);
        }
        
    }

    public override void DestroyNPCCar (float delay = 2, bool NeedFire = false, bool NeedOther = false, DestroyType type = DestroyType.EDT_NORMAL, bool bForceEffect = false)
    {
        ThrowGoldenBrick();
        if (effectDeactiveAfterDestroy)
        {
            effectDeactiveAfterDestroy.SetActiveRecursively(false);
        }
        base.DestroyNPCCar(delay, NeedFire, NeedOther, type, bForceEffect);        
    }

	protected override void Start()
	{
		present.Init();

		base.Start();
	}	
}
