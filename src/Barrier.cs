/*
 * An obstacle that, when hit, plays a random reaction clip blended over its first clip. Unless the
 * vehicle is shielded, protected or in No2Mode, it also slows the vehicle through the shared
 * accel-banding buffer with negative acceleration. It is recycled two seconds later, and Reset
 * restores the first child's pose cached in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class Barrier : ssPickupItem {
    private Animation anim;
    private Transform AnimNodeTrans;
    private Vector3 Pos;
    private Quaternion quater;
    public float Accel = -3f;
    public AnimationCurve animWeight;
    public AnimationCurve animSpeed;
    protected List<AnimationState> Anims = new List<AnimationState>();
    private AnimationState CurrentAnimState;
    void Awake() {
        AnimNodeTrans = selfTrans.GetChild(0);
        Pos = AnimNodeTrans.localPosition;
        quater = AnimNodeTrans.localRotation;
    }
    protected override void Start() {
        anim = GetComponentInChildren<Animation>();
        // Clips are kept in enumeration order, and entry 0 is the base clip the chosen one blends
        // over.
        foreach (AnimationState ast in anim) {
            Anims.Add(ast);
        }
        base.Start();
    }
    protected void PlayRandomAnim(ref List<AnimationState> anims) {
        if (anims.Count <= 1)
            return;

        float weight = animWeight.Evaluate(player.Velocity.z);
        float speed = animSpeed.Evaluate(player.Velocity.z);
        // The int Range excludes its upper bound, so the pick is from 1 to Count-1 and never the
        // base clip.
        int index = Random.Range(1, anims.Count);
        CurrentAnimState = anims[index];
        CurrentAnimState.enabled = true;
        CurrentAnimState.weight = weight;
        CurrentAnimState.speed = speed;
        // Weights sum to one, e.g. a curve value of 0.7 leaves 0.3 on the base clip.
        anims[0].weight = 1 - weight;
        CurrentAnimState.normalizedTime = 0f;
    }
    public override void PickedUpBy(ssVehicle TheVehicle) {
        // && binds before ||, so a ghost vehicle is ignored only without No2Mode. Dead barriers
        // and jumping vehicles are ignored in every case.
        if (bAlive == false
           || TheVehicle.GhostMode && !TheVehicle.No2Mode
           || TheVehicle.IsJumping)
            return;
        PlayRandomAnim(ref Anims);
        ssAudioManager.Instance.playEffect(SoundEffectType.ESET_EAT_TRAFFIC_BARRIER, selfTrans.position);
        if (!TheVehicle.No2Mode && !TheVehicle.BeProtectedState && !TheVehicle.bHasShield) {
            ssBufferMgr bfMgr = ssGameWorld.Instance.BufferMgr;
            AccelBandingBuffer accelBuffer = bfMgr.GetBufferItem(EBufferType.EBT_ACCEL_BANDING) as AccelBandingBuffer;
            accelBuffer.Acceleration = Accel;
            // Sound and effect are turned off for this activation only and then restored for other
            // users of the shared buffer.
            accelBuffer.EnableSound = false;
            accelBuffer.EnableEffect = false;
            bfMgr.ActiveBuffer(EBufferType.EBT_ACCEL_BANDING, TheVehicle, TheVehicle.selfTransform.position);
            accelBuffer.EnableSound = true;
            accelBuffer.EnableEffect = true;
        }
        if (TheVehicle.BeProtectedState)
            TheVehicle.BeProtectedState = false;
        Affect(TheVehicle);
        PlayEffects(TheVehicle);
        bAlive = false;
        // The two-second delay leaves time for the reaction clip before the object goes back to
        // the pool.
        gameObject.GetComponent<ssObjectPool>().Recycle(2f);
    }
    public override void Reset() {
        AnimNodeTrans.localPosition = Pos;
        AnimNodeTrans.localRotation = quater;
        base.Reset();
    }
}
