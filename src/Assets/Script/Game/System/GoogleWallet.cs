/*
 * Connects the store screens to an Android Java plugin through JNI for listing products and buying
 * them. RequestProductData merges the local product table with prices from the plugin and caches
 * the result in mDataValid. Until a reply arrives, it shows a loading popup and runs a 15-second
 * timeout. A purchase moves through order, payment and goods-distribution handlers. Each handler
 * releases the current loading popup before it shows the next popup or ends the diamond-purchase
 * perf report. Because the callback in mCallBack is kept until a reply succeeds, a retry after a
 * timeout reuses it.
 */
using UnityEngine;
using System;

public class GoogleWallet : IAPBase
{
	/// <summary>
	/// Callback saved while a product query is pending, cleared only after a valid reply is
	/// handled.
	/// </summary>
	private OnResponseProductInfo mCallBack;
    private MenuPopUp mHintPopUp;
    /// <summary>
    /// Set once plugin prices have been merged; after that RequestProductData answers from the
    /// cached array with no plugin call.
    /// </summary>
    private bool mDataValid = false;

    public GoogleWallet() : base()
    {

    }

    /// <summary>
    /// Asks the plugin on each call; gives the same result as IsAvaiable.
    /// </summary>
    public bool IsAvailable()
    {
        return GWIsAvaiable();
    }

    public override void Awake()
    {
        base.Awake();
		GWInit();
    }

    public override void RequestProductData(OnResponseProductInfo callback)
    {
        // Cached path: the callback gets the array at once, with no loading popup and no timeout.
        if (mDataValid)
        {
            if (callback != null)
            {
                callback(mProductDataArray);
            }
        }
        else
        {
            SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_QUERY_DIAMONDS);
            mCallBack = callback;

            // Loads the local table with every product marked invalid until the plugin confirms
            // it.
            LoadIAPData(true);

            string productList = string.Empty;

            // Joins the lowercased table ids with '|', e.g. keys "a" and "b" give "a|b".
            foreach (string key in mProductDatas.Keys)
            {
                if (string.IsNullOrEmpty(productList))
                {
                    productList += key;
                }
                else
                {
                    productList = productList + '|' + key;
                }
            }

            MenuLoading.Create(Localization.instance.Get("StoreGetProductList"));
            // Must be scheduled before the request so GWResponseValidProductData can cancel it.
            Invoke("GWRequestProductDataTimeOutCheck", 15.0f);
            GWRequestProductData(productList);
        }
    }

    public override void BuyProduct(string productId)
    {
        MenuLoading.Create(Localization.instance.Get("WGPayOrder"));
        GWPayWithProductId(productId);
    }

    public override bool NeedInGamePurchasePage()
    {
        return true;
    }

    public override bool IsAvaiable()
    {
        return GWIsAvaiable();
    }

    public override string GetStoreNotAvialableHint()
    {
        return Localization.instance.Get("GPNotAvailable");
    }

    public override string GetRechargeHint(int productIndex)
    {
        return null;
    }

    /// <summary>
    /// Parses a reply of id_price entries joined by '|', e.g. "gold1_0.99|gold2_4.99" sets gold1's
    /// Price to "0.99" and marks it Valid. Entries that don't split into exactly two parts on '_'
    /// are skipped. Ids must match the lowercased table keys.
    /// </summary>
    void GWResponseValidProductData(string dataList)
    {
        if (dataList.Equals(string.Empty))
        {
            return;
        }

        // Ignores later replies so the callback fires only once per successful query.
        if (mDataValid)
        {
            return;
        }

        // A reply after the timeout has fired still gets through here and closes the loading
        // popup.
        CancelInvoke("GWRequestProductDataTimeOutCheck");

        MenuLoading.ReleaseObject();

        ssLogger.Log("GWResponseValidProductData data list = " + dataList);

        string[] p = dataList.Split('|');

        foreach (string info in p)
        {
            string[] t = info.Split('_');

            if (t.Length == 2)
            {
                ProductInfo pi = mProductDatas[t[0]];
                pi.Price = t[1];
                pi.Valid = true;

                ssLogger.Log("product identify : " + t[0] + " product price = " + t[1]);
            }
        }

        mDataValid = true;

        if (mCallBack != null)
        {
            mCallBack(mProductDataArray);
        }
        
        mCallBack = null;
        SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_QUERY_DIAMONDS, p.Length > 0 ? 0 : -1);
    }

    /// <summary>
    /// Order placed: the loading text changes to the payment step.
    /// </summary>
    void onOrderFinish()
    {
        SystemUtil.MTAButtonReport("buy_diamond_order_success");
        MenuLoading.ReleaseObject();
        MenuLoading.Create(Localization.instance.Get("WGPayPayment"));
    }

    void onOrderFailue(string errorMessage)
    {
        SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_DIAMONDS, -1);
        ssLogger.LogWarning("onOrderFailue: " + errorMessage);
        MenuLoading.ReleaseObject();
        MenuPopUp.Create(MenuPopUp.eStyle.Done, null, null, null, Localization.instance.Get("WGPayOrderFailue"));
    }

    void onIAPPayFinish()
    {
        SystemUtil.MTAButtonReport("buy_diamond_pay_success");
        MenuLoading.ReleaseObject();
        MenuLoading.Create(Localization.instance.Get("WGPayDistributeGoods"));
    }

    void onIAPPayFailue(string errorcode)
    {
        SystemUtil.MTAButtonReport("buy_diamond_pay_failure");
        SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_DIAMONDS, -1);
        ssLogger.LogWarning("GoogleWallet_onIAPPayFailue");
        MenuLoading.ReleaseObject();
        // errorcode must be an integer string for int.Parse.
        MenuPopUp.Create(MenuPopUp.eStyle.Done, null, null, null, this.getErrorMessage(int.Parse(errorcode)));
    }

    private string getErrorMessage(int code)
    {
        // Default text has the code appended, e.g. code 42 gives the localized failure text plus
        // "(42)". The cases below replace it with text that shows no code.
        string result = Localization.instance.Get("WGPayPaymentFailue") + "(" + code + ")";

        switch (code)
        {
            case -1005:
                {
                    result = Localization.instance.Get("GPUserCancel");
                }
                break;
            case 100001:
                {
                    result = Localization.instance.Get("GPLoginExpiry");
                }
                break;
            case 100002:
                {
                    result = Localization.instance.Get("GPIAPFailQuery");
                }
                break;
            case 100003:
                {
                    result = Localization.instance.Get("GPIAPItemOwned");
                }
                break;
        }

        return result;
    }

    void onDistributeGoodsFailue(string errorMessage)
    {
        SystemUtil.MTAButtonReport("buy_diamond_failure");
        SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_DIAMONDS, -1);
        ssLogger.LogWarning("onDistributeGoodsFailue: " + errorMessage);
        // The message is comma-separated and only the first field is read as the code. A
        // non-numeric field leaves errorCode at 0, because TryParse overwrites the out value.
        string[] s = errorMessage.Split(',');
        int errorCode = -12345;
        int.TryParse(s[0], out errorCode);

        string message = Localization.instance.Get("WGPayRetryDistributeGoods");

        MenuLoading.ReleaseObject();

        if (errorCode == 10001)//上次发货失败
        {
            // The Yes choice names RestoreFailueDistributeGoods on this object as the action.
            MenuPopUp.Create(MenuPopUp.eStyle.YesNo, gameObject, "RestoreFailueDistributeGoods", string.Empty, message);
        }
        else
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, null, null, message);
        }
    }

    void onDistributeGoodsFinish()
    {
        SystemUtil.MTAButtonReport("buy_diamond_success");
        SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_DIAMONDS, 0);
        MenuLoading.ReleaseObject();
        // Last purchase step: refreshes the player's trophy data from the server.
        ssPlayerInfo.RequestGetTrophy(true);
    }

    void GWRequestProductDataTimeOutCheck()
    {
        if (!mDataValid)
        {
            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_QUERY_DIAMONDS, -1);
            MenuLoading.ReleaseObject();
            // If the plugin still reports support, the user may retry with the saved callback or
            // close the shop. Otherwise only a failure notice is shown.
            if (IsAvailable())
            {
                MenuPopUp.Create(MenuPopUp.eStyle.RetryCancel, gameObject, "RetryGetProductData", "CloseIAPPage", Localization.instance.Get("StoreGetProductListTimeOut"));
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, gameObject, string.Empty, string.Empty, Localization.instance.Get("StoreGetProductListFailure"));
            }
        }
    }

    void CloseIAPPage()
    {
        if (MenuShopGold.Instance != null)
        {
            MenuShopGold.Instance.SendMessage("OnExit");
        }
    }

    /// <summary>
    /// Reuses mCallBack, which survives a timeout because it is cleared only on success.
    /// </summary>
    void RetryGetProductData()
    {
        RequestProductData(mCallBack);
    }

    static public bool GWIsAvaiable()
    {
        //call java 
        IntPtr class_ssGamePlugin = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        // JNI signature "()Z": no arguments, returns a boolean.
        System.IntPtr GetIsSupportGoogleWallet = AndroidJNI.GetStaticMethodID(class_ssGamePlugin, "GetIsSupportGoogleWallet", "()Z");
        jvalue[] arg = new jvalue[0];

        return AndroidJNI.CallStaticBooleanMethod(class_ssGamePlugin, GetIsSupportGoogleWallet, arg);
    }

    static public void GWInit()
	{
    }

    static public void GWRequestProductData(string productList)
    {
        IntPtr class_ssGamePlugin = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
        // Signature takes one Java String and returns void; the '|'-joined id list is passed.
        IntPtr methodRequestProductData = AndroidJNI.GetStaticMethodID(class_ssGamePlugin, "getSkuDetails", "(Ljava/lang/String;)V");

        jvalue[] args = new jvalue[1];
        args[0].l = AndroidJNI.NewStringUTF(productList);

        AndroidJNI.CallStaticVoidMethod(class_ssGamePlugin, methodRequestProductData, args);
    }

	public void GWPayWithProductId(string pid)
	{
		WGPlatform.AuthRet ret = LoginInfo.Instance.GetAuthRet();

		string appID = ret.GetPayPf();
		string appKey = ret.pf_key;
		IntPtr class_ssGamePlugin = AndroidJNI.FindClass("com/tencent/game/infiniteracer/SSGamePluginManager");
		IntPtr methodJumpToServer = AndroidJNI.GetStaticMethodID(class_ssGamePlugin, "launchGooglePlay", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");

		jvalue[] args = new jvalue[8];
        // Quick-login pay sends QKPurchaseID and fixed literal token and session values instead of
        // the auth result's fields.
        string sId = ssGame.UseQuickLoginPay ? QKPurchaseID : ret.open_id;
        string sToken = ssGame.UseQuickLoginPay ? "openKey" : ret.GetPayToken();

        string sessionid = ssGame.UseQuickLoginPay ? "hy_gameid" : ret.GetSessionId();
        string sessiontype = ssGame.UseQuickLoginPay ? "st_dummy" : ret.GetSessionType();

        // The first argument is the product's Money from the local table, so pid must be a key
        // loaded by LoadIAPData.
        args[0].l = AndroidJNI.NewStringUTF(mProductDatas[pid].Money.ToString());
		args[1].l = AndroidJNI.NewStringUTF(sId);
		args[2].l = AndroidJNI.NewStringUTF(sToken);
        args[3].l = AndroidJNI.NewStringUTF(ret.GetPayPf());
        args[4].l = AndroidJNI.NewStringUTF(ret.pf_key);
		args[5].l = AndroidJNI.NewStringUTF(pid);
		args[6].l = AndroidJNI.NewStringUTF(sessionid);
		args[7].l = AndroidJNI.NewStringUTF(sessiontype);

		AndroidJNI.CallStaticVoidMethod(class_ssGamePlugin, methodJumpToServer, args);
	}
}
