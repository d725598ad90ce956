/*
 * Defines the product record and the abstract store base that loads the shared product table.
 * LoadIAPData builds it once from a binary resource into a dictionary keyed by lowercased product
 * name, plus an array snapshot of it. Subclasses implement purchase, availability and hint
 * methods, and may override RequestProductData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProductInfo
{
    public string ProductId;
    public string Money;
    public string Price;
    public string Description;
    /// <summary>
    /// False means the store hasn't confirmed the product yet.
    /// </summary>
    public bool Valid = false;
}

public abstract class IAPBase : MonoBehaviour
{
    protected ProductInfo[] mProductDataArray;
    protected Dictionary<string, ProductInfo> mProductDatas = new Dictionary<string, ProductInfo>();

    public abstract void BuyProduct(string productId);
    public abstract bool NeedInGamePurchasePage();
    public abstract bool IsAvaiable();
    public abstract string GetRechargeHint(int productIndex);
    public abstract string GetStoreNotAvialableHint();

    protected IAPBase()
    {

    }
    
    public virtual void Awake()
    {
        ssLogger.Log(GetType() + " Init");
    }

    protected void LoadIAPData(bool needValidProduct)
    {
        // Loads only once; later calls keep the existing data, even if needValidProduct differs.
        if (mProductDataArray == null)
        {
            TextAsset txt = Resources.Load("LocalConfig/IapProductData") as TextAsset;
            SSRes.IapProductData[] a = ResourceManager.GetTDRData<SSRes.IapProductData>(txt.bytes);

            if (a.Length > 0)
            {
                foreach (SSRes.IapProductData rawData in a)
                {
                    ProductInfo product = new ProductInfo();
                    // Keys are lowercased, so lookups by store ids must use lowercase. A repeated
                    // name overwrites the earlier entry.
                    string identify = StringUtility.UTF8BytesToString(ref rawData.szProductName).ToLower();
                    
                    product.ProductId = identify;
					product.Money = rawData.iMoney.ToString();
					product.Price = rawData.iPrice.ToString();
					product.Valid = needValidProduct ? false : true;

                    mProductDatas[identify] = product;
                }
            }

            // Array snapshot in the dictionary's value order, shared with callbacks.
            mProductDataArray = new ProductInfo[mProductDatas.Count];
            mProductDatas.Values.CopyTo(mProductDataArray, 0);

            Resources.UnloadAsset(txt);
        }
    }

    public virtual void RequestProductData(OnResponseProductInfo callback)
    {
        // Base behaviour: products count as valid at once and the callback runs synchronously.
        LoadIAPData(false);

        if (callback != null)
        {
            callback(mProductDataArray);
        }
    }

    protected string QKPurchaseID
    {
        get
        {
            string id = string.Empty;
            if (ssGame.UseQuickLoginPay && LoginInfo.Instance.IsLogin())
            {
                // Zero-pads GUID to 27 digits, e.g. 42 gives "G_uid" followed by 25 zeros and
                // "42". Empty unless quick-login pay is on and the user is logged in.
                id = "G_uid" + LoginInfo.Instance.GUID.ToString("D27");
            }
            return id;
        }
    }
}
