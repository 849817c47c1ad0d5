// Stand-in for the Android native plug-in's billing (Google Play In-app Billing): answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BillingResponseCodes {
  public const int BILLING_RESPONSE_RESULT_OK = 0;
  public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;
  public const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;
  public const int BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE = 4;
  public const int BILLING_RESPONSE_RESULT_DEVELOPER_ERROR = 5;
  public const int BILLING_RESPONSE_RESULT_ERROR = 6;
  public const int BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED = 7;
  public const int BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 8;
  public const int BILLINGHELPERR_USER_CANCELLED = -1005;
}

public class GooglePurchaseTemplate { public string SKU; }

public class GoogleProductTemplate {
  public string SKU, title, description, priceCurrencyCode, originalJson;
  public float price;
  public long priceAmountMicros;
}

public class BillingResult {
  public int response;
  public bool isSuccess;
  public GooglePurchaseTemplate purchase;
}

public class AndroidInventory {
  internal Dictionary<string, GoogleProductTemplate> products = new Dictionary<string, GoogleProductTemplate>();
  internal List<string> purchased = new List<string>();

  public GoogleProductTemplate GetProductDetails(string sku) => products.GetValueOrDefault(sku);

  public bool IsProductPurchased(string sku) => purchased.Contains(sku);

  // Host side (tests only): marks the product bought.
  public void AddPurchase(string sku) { if (!purchased.Contains(sku)) purchased.Add(sku); }
}

public class AndroidInAppPurchaseManager {
  public static Action<BillingResult> ActionBillingSetupFinished = delegate { };
  public static Action<BillingResult> ActionRetrieveProducsFinished = delegate { };
  public static Action<BillingResult> ActionProductConsumed = delegate { };
  public static Action<BillingResult> ActionProductPurchased = delegate { };

  private static AndroidInAppPurchaseManager _instance;
  public static AndroidInAppPurchaseManager Instance {
    get { if (_instance == null) _instance = new AndroidInAppPurchaseManager(); return _instance; }
  }
  public static AndroidInAppPurchaseManager instance => Instance;

  private AndroidInventory _inventory = new AndroidInventory();
  private List<string> _skus = new List<string>();

  public AndroidInventory Inventory => _inventory;
  public AndroidInventory inventory => _inventory;
  public bool IsConnected { get; private set; }
  public bool IsInventoryLoaded { get; private set; }

  public void LoadStore() {
    Debug.Log("[billing] connect");
    IsConnected = true;
    // Reports setup success at once, whereas the real plug-in connects to Google Play billing and
    // answers later.
    ActionBillingSetupFinished(new BillingResult { isSuccess = true });
  }

  public void AddProduct(string sku) {
    Debug.Log("[billing] add product " + sku);
    if (!_skus.Contains(sku)) _skus.Add(sku);
  }

  public void RetrieveProducDetails() {
    Debug.Log("[billing] retrieve " + _skus.Count + " products");
    // Products get only their SKU, with title and price left empty, whereas the real inventory is
    // filled from Google Play.
    foreach (string sku in _skus) _inventory.products.TryAdd(sku, new GoogleProductTemplate { SKU = sku });
    IsInventoryLoaded = true;
    ActionRetrieveProducsFinished(new BillingResult { isSuccess = true });
  }

  public void Purchase(string sku) {
    Debug.Log("[billing] purchase " + sku);
    // Always reports a cancelled purchase without opening anything, whereas the real call opens
    // Google Play's purchase screen.
    ActionProductPurchased(Result(false, BillingResponseCodes.BILLING_RESPONSE_RESULT_USER_CANCELED, sku));
  }

  public void Consume(string sku) {
    Debug.Log("[billing] consume " + sku);
    // Consumes locally only what AddPurchase marked, whereas the real call asks Google Play.
    bool owned = _inventory.purchased.Remove(sku);
    ActionProductConsumed(Result(owned, owned ? BillingResponseCodes.BILLING_RESPONSE_RESULT_OK : BillingResponseCodes.BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED, sku));
  }

  private static BillingResult Result(bool success, int response, string sku) {
    return new BillingResult { isSuccess = success, response = response, purchase = new GooglePurchaseTemplate { SKU = sku } };
  }
}
