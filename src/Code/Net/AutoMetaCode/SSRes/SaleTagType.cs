/*
 * Sale tags are numbered 0 to 4, with 0 marking an item that is not for sale.
 */
namespace SSRes
{
    // 商品的销售标签（SSResMacros.ESTT_*）
    public enum SaleTagType
    {
        ESTT_NOT_FOR_SALE = 0,
        ESTT_OFF_SHELF = 1,
        ESTT_DRAWLOTTERY = 2,
        ESTT_VIP_DISCOUNT = 3,
        ESTT_VIP_EXCLUSIVE = 4,
    }
}
