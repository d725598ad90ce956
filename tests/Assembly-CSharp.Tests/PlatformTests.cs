using SSGamePlugin;
using UnityEngine;
using Xunit;

// Sign-in and billing through the game's WGPlatform and RechargeManager, answered by the Java plugin's stand-in
// (registered here as the host registers it).
[Collection("engine")]
public class PlatformTests
{
    static WGPlatform.AuthRet SignIn()
    {
        PlayerLoop.Reset();
        SSGamePluginManager.Register();
        WGPlatform platform = new GameObject(SSGamePluginManager.PlatformObject).AddComponent<WGPlatform>();
        WGPlatform.AuthRet answer = null;
        // The callback only stores the answer; it stays null if none came in that frame.
        platform.AuthRequest(WGPlatform.ePlat.WXPLATID, delegate(WGPlatform.AuthRet ret) { answer = ret; });
        PlayerLoop.RunFrame(0.02f);
        return answer;
    }

    [Fact]
    public void AuthRequestSignsInTheStandInAccount()
    {
        WGPlatform.AuthRet answer = SignIn();
        Assert.Equal((int)WGPlatform.eFlag.eFlag_Succ, answer.flag);
        Assert.Equal(SSGamePluginManager.OpenId, answer.open_id);
        Assert.NotEqual(string.Empty, answer.GetWXRefresh());
        Assert.Same(answer, LoginInfo.Instance.GetAuthRet());
    }

    [Fact]
    public void PurchaseStaysUnpaid()
    {
        SignIn();
        new GameObject("ssGame").AddComponent<ssGame>();
        Localization.instance.currentLanguage = "English";
        GameObject uiCamera = new GameObject("UICamera");
        uiCamera.AddComponent<Camera>();
        uiCamera.tag = "UICamera";
        RechargeManager.Instance.Init();
        ProductInfo[] products = null;
        RechargeManager.Instance.RequestProductData(delegate(ProductInfo[] p) { products = p; });
        // At most 100 frames of 0.02 s, 2 s of game time, stopping at the first frame that brings
        // the list.
        for (int frame = 0; frame < 100 && products == null; frame++)   // the store answers after a moment
            PlayerLoop.RunFrame(0.02f);
        Assert.Equal("diamond60", products[0].ProductId);

        // Two frames after the buy, the popup's left message carries the failure.
        RechargeManager.Instance.BuyProduct(products[0].ProductId);
        PlayerLoop.RunFrame(0.02f);
        PlayerLoop.RunFrame(0.02f);
        MenuPopUp failure = GameObject.Find("MenuPopUp(Clone)").GetComponent<MenuPopUp>();
        Assert.Equal("Payment failed(3)", failure.m_MsgLeft.text);
    }
}
