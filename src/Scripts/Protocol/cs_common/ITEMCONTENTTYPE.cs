/*
 * Numbers normal items, gold and diamonds as 0, 1 and 2.
 */
namespace Protocol
{
    // 抽奖奖品里道具的内容类型（ItemValueInfo.bItemType）：金币、钻石按数量显示，普通道具不显示数量
    public enum ITEMCONTENTTYPE
    {
        ICT_NORMAL = 0,
        ICT_GOLD = 1,
        ICT_DIAMOND = 2,
    }
}
