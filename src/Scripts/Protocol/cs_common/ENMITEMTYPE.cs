/*
 * Holds a single member, EIT_VIRTUAL, whose value is zero.
 */
namespace Protocol
{
    // 邮件附件道具的类型（ItemValueInfo.bItemType）：虚拟道具在邮件上显示数量
    public enum ENMITEMTYPE
    {
        EIT_VIRTUAL = 0,
    }
}
