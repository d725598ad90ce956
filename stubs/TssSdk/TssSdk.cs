// Stand-in of the anti-cheat SDK (TssSdk): plain; it records and reports nothing, and finds no root on this machine.
public static class TssSdk
{
    // The account's entry (sign-in platform) that TssSdkSetUserInfo names.
    public enum EENTRYID
    {
        QQ_1,
        WX_1,
    }

    public enum EGAMESTATUS
    {
        EGS_FOREGROUND,
        EGS_BACKGROUND,
    }

    public static void TssSdkInit(uint gameId)
    {
    }

    public static void TssSdkSetGameStatus(EGAMESTATUS status)
    {
    }

    public static void TssSdkSetUserInfo(EENTRYID entryId, string appId, string openId)
    {
    }

    public static bool tss_has_root()
    {
        return false;
    }
}
