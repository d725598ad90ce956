/*
 * While IsJumping is set, each LateUpdate pins the shadow's height in its root's local space to
 * Ground and keeps its other two coordinates; clearing IsJumping puts it back at the local
 * position recorded in Awake.
 */
using UnityEngine;

/// <summary>
/// 车辆的假影子（Mesh/FakeShadow）：车辆跳起时影子留在地面（Ground，罗盘内的高度），落地后回到车身下原来的位置
/// </summary>
public class ssVehicleFakeShadow : MonoBehaviour
{
    private float mGround = 0.08f;
    private bool mIsJumping = false;
    private Transform selfTrans;
    private Vector3 originLocalPos;

    public float Ground
    {
        get { return mGround; }
        set { mGround = value; }
    }

    public bool IsJumping
    {
        get { return mIsJumping; }
        set
        {
            mIsJumping = value;
            if (!mIsJumping && selfTrans != null)
            {
                selfTrans.localPosition = originLocalPos;
            }
        }
    }

    void Awake()
    {
        selfTrans = transform;
        originLocalPos = selfTrans.localPosition;
    }

    void LateUpdate()
    {
        if (!mIsJumping)
        {
            return;
        }
        Transform root = selfTrans.root;
        // Works in root space, so the fixed height follows the root's tilt and scale rather than
        // world Y.
        Vector3 pos = root.InverseTransformPoint(selfTrans.position);
        pos.y = mGround;
        selfTrans.position = root.TransformPoint(pos);
    }
}
