/*
 * A lazily created single instance that hands every store call to one IAPBase component. Init must
 * run first: it finds or creates a persistent "IAPManager" object and attaches GoogleWallet to it.
 */
using UnityEngine;

public class RechargeManager
{
	private static RechargeManager sInstance;
	
	private IAPBase mIAPBase;

    public RechargeManager()
    {

    }

    public static RechargeManager Instance
    {
        get
        {
            // Not locked; meant for use from the main thread.
            if (sInstance == null)
            {
                sInstance = new RechargeManager();
            }
            return sInstance;
        }
    }

    public void Init()
    {
        GameObject go = GameObject.Find("IAPManager");

        if (go == null)
        {
            go = new GameObject("IAPManager");
            // Keeps the store object and its pending callbacks alive across scene loads.
            Object.DontDestroyOnLoad(go);

            // mIAPBase is set only when this call creates the object. If "IAPManager" already
            // exists, the field keeps its old value.
            mIAPBase = go.AddComponent<GoogleWallet>();
        }
    }

    public void RequestProductData(OnResponseProductInfo callback)
    {
        // Fails if Init hasn't set mIAPBase.
        mIAPBase.RequestProductData(callback);
    }

    public void BuyProduct(string productId)
    {
        mIAPBase.BuyProduct(productId);
    }

    public bool NeedInGamePurchasePage()
    {
        return mIAPBase.NeedInGamePurchasePage();
    }

    public bool IsAvaiable()
    {
        return mIAPBase.IsAvaiable();
    }

    public string GetRechargeHint(int productIndex)
    {
        return mIAPBase.GetRechargeHint(productIndex);
    }

    public string GetStoreNotAvialableHint()
    {
        return mIAPBase.GetStoreNotAvialableHint();
    }
}
