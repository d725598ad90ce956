/*
 * BufferSpriteAnim that follows TaxiTras when it is set, falls back to the base vehicle otherwise,
 * and shows a portrait.
 */
using UnityEngine;

// 好友出租车的笑脸提示：跟着出租车（TaxiTras）而不是玩家的车，显示好友头像
public class TaxiSpriteAnim : BufferSpriteAnim
{
    public UITexture Portrait;
    public Transform TaxiTras;

    Texture mDefaultPortrait;

    protected override Transform vehicleTrans
    {
        get { return TaxiTras != null ? TaxiTras : base.vehicleTrans; }
    }

    protected override void Awake()
    {
        base.Awake();
        // Keeps the starting texture so SetDefaultPortrait can put it back.
        mDefaultPortrait = Portrait.mainTexture;
    }

    public void SetDefaultPortrait()
    {
        Portrait.mainTexture = mDefaultPortrait;
    }
}
