/*
 * Store used where in-app purchase isn't supported: it reports itself available and serves the
 * local product table. Any purchase only shows a not-supported popup.
 */
using UnityEngine;

public class IAPDefault : IAPBase
{
    public IAPDefault()
    {

    }

    public override void BuyProduct(string productId)
    {
        // The dialog appears after a 0.2-second delay instead of during the click.
        Invoke("ShowNotSupportDialog", 0.2f);
    }

    public override bool NeedInGamePurchasePage()
    {
        return true;
    }

    private void ShowNotSupportDialog()
    {
        MenuPopUp.Create(MenuPopUp.eStyle.Done, gameObject, null, null, "IAP Not Support On This Platform");
    }

    public override bool IsAvaiable()
    {
        return true;
    }

    public override string GetRechargeHint(int productIndex)
    {
        // productIndex indexes mProductDataArray, so product data must be loaded and the index in
        // range. The localized template gets Price and then Money.
        return string.Format(Localization.instance.Get("QB2Trophy"), mProductDataArray[productIndex].Price, mProductDataArray[productIndex].Money);
    }

    public override string GetStoreNotAvialableHint()
    {
        return Localization.instance.Get("SKStoreNotAvaiable");
    }
}
