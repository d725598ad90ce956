namespace Protocol
{
    // 回包提示 (PromptInfo.wID) 里客户端要特别处理的几个 (值见 cs_common_macros 的 ERR_CLIENT_*)
    public enum ENMTIPSID
    {
        TIPSID_FORBID_BY_PRIVACY = 5084,            // 好友拒绝被挑战
        TIPSID_NOT_ENOUGH_VIP_PRIVILIGE = 5091,     // VIP已过期
        TIPSID_FRIEND_FUND_INFO_EXPIRE = 5094,      // 基金数据需要更新
    }
}
