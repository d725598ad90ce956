using Protocol;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class TipsTests
{
    // A server's answer shows as the menus' popups show it: the tip's format with the server's arguments. A tip that
    // the tips' table marks a success (a newer client exists, 5090) counts as a success.
    [Fact]
    public void TipShowsItsFormatFilledWithTheServersArguments()
    {
        // A fresh scene holding only ssGame, with the texts in English.
        PlayerLoop.Reset();
        new GameObject("ssGame").AddComponent<ssGame>();
        Localization.instance.currentLanguage = "English";
        PromptInfo info = new PromptInfo();
        info.wID = (ushort)ENMCLIENTERRORCODE.ERR_CLIENT_GOLD_NOT_ENOUGH;
        // One argument, of type 1, read as an unsigned value: 300.
        info.stArgs.bNum = 1;
        info.stArgs.astArgs[0].bType = 1;
        info.stArgs.astArgs[0].stValue.dwUintValue = 300;

        Assert.Equal("Not enough gold: 300 needed.", ssUtil.GetTipsString(info));
        Assert.False(ssUtil.IsSuccessfulResponse(info));
        // ID 0 counts as a success.
        info.wID = 0;
        Assert.True(ssUtil.IsSuccessfulResponse(info));
        info.wID = (ushort)ENMCLIENTERRORCODE.ERR_CLIENT_HAS_NEW_CLIENT_VERSION;
        Assert.True(ssUtil.IsSuccessfulResponse(info));
    }
}
