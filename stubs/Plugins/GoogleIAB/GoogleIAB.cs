// Stand-in for the Google Play in-app billing plug-in (GoogleIAB): there is no store on this
// machine. Billing answers "supported", the inventory holds the asked products with no purchase,
// and every purchase is cancelled (unpaid) unless a test's own call has marked it paid with
// PayNextPurchaseByTest. Answers arrive on a later frame through GoogleIABManager, as the store's do.
using System.Collections.Generic;

public static class GoogleIAB
{
	public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;

	static readonly HashSet<string> s_paidByTest = new HashSet<string>();
	static readonly List<GooglePurchase> s_owned = new List<GooglePurchase>();
	static int s_orderCount;

	/// <summary>
	/// Test only: the next purchase of productId is paid. Nothing in the game calls this.
	/// </summary>
	public static void PayNextPurchaseByTest(string productId)
	{
		s_paidByTest.Add(productId);
	}

	public static void init(string publicKey)
	{
		GoogleIABManager.Post(() => GoogleIABManager.Raise(GoogleIABManager.billingSupportedEvent));
	}

	public static void queryInventory(string[] skus)
	{
		var skuInfos = new List<GoogleSkuInfo>();
		foreach (var sku in skus)
		{
			skuInfos.Add(new GoogleSkuInfo { productId = sku, title = sku, description = sku, type = "inapp", price = string.Empty, priceCurrencyCode = string.Empty });
		}
		var purchases = new List<GooglePurchase>(s_owned);
		GoogleIABManager.Post(() => { if (GoogleIABManager.queryInventorySucceededEvent != null) GoogleIABManager.queryInventorySucceededEvent(purchases, skuInfos); });
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (!s_paidByTest.Remove(sku))
		{
			GoogleIABManager.Post(() => { if (GoogleIABManager.purchaseFailedEvent != null) GoogleIABManager.purchaseFailedEvent("User canceled. (response: 1:User Canceled)", BILLING_RESPONSE_RESULT_USER_CANCELED); });
			return;
		}
		var purchase = new GooglePurchase
		{
			packageName = string.Empty,
			orderId = "TEST." + (++s_orderCount),
			productId = sku,
			developerPayload = developerPayload,
			type = "inapp",
			purchaseTime = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
			purchaseState = GooglePurchase.GooglePurchaseState.Purchased,
			purchaseToken = "token." + s_orderCount,
			signature = string.Empty,
		};
		purchase.originalJson = string.Format("{{\"orderId\":\"{0}\",\"productId\":\"{1}\",\"purchaseTime\":{2},\"purchaseState\":0,\"developerPayload\":\"{3}\",\"purchaseToken\":\"{4}\"}}",
			purchase.orderId, purchase.productId, purchase.purchaseTime, developerPayload, purchase.purchaseToken);
		s_owned.Add(purchase);
		GoogleIABManager.Post(() => { if (GoogleIABManager.purchaseSucceededEvent != null) GoogleIABManager.purchaseSucceededEvent(purchase); });
	}

	public static void consumeProduct(string sku)
	{
		var purchase = s_owned.Find(p => p.productId == sku);
		if (purchase == null)
		{
			GoogleIABManager.Post(() => { if (GoogleIABManager.consumePurchaseFailedEvent != null) GoogleIABManager.consumePurchaseFailedEvent("Item not owned"); });
			return;
		}
		s_owned.Remove(purchase);
		GoogleIABManager.Post(() => { if (GoogleIABManager.consumePurchaseSucceededEvent != null) GoogleIABManager.consumePurchaseSucceededEvent(purchase); });
	}
}
