// The answer to RechargeManager.RequestProductData: the products that the store sells (IAPBase's product data).
public delegate void OnResponseProductInfo(ProductInfo[] products);
