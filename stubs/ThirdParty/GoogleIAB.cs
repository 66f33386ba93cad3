// Stand-in for the Prime31 Google In-App Billing plug-in (GoogleIAB, GoogleIABManager, GoogleSkuInfo).
// No store is reached: every answer is given at once, through the manager's events, and a purchase
// is always cancelled (unpaid) unless a test's own code set AnswerPaidForTests.
using System;
using System.Collections.Generic;

public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public string price;
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> consumePurchaseSucceededEvent;

	internal static void RaiseBillingSupported()
	{
		if (billingSupportedEvent != null)
		{
			billingSupportedEvent();
		}
	}

	internal static void RaiseQueryInventorySucceeded(List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null)
		{
			queryInventorySucceededEvent(skus);
		}
	}

	internal static void RaisePurchaseSucceeded(string sku)
	{
		if (purchaseSucceededEvent != null)
		{
			purchaseSucceededEvent(sku);
		}
	}

	internal static void RaisePurchaseCancelled(string sku)
	{
		if (purchaseCancelledEvent != null)
		{
			purchaseCancelledEvent(sku);
		}
	}

	internal static void RaiseConsumePurchaseSucceeded(string sku)
	{
		if (consumePurchaseSucceededEvent != null)
		{
			consumePurchaseSucceededEvent(sku);
		}
	}
}

public static class GoogleIAB
{
	// Only a test's own code sets this; the game and the player never do.
	public static bool AnswerPaidForTests;

	public static void init(string publicKey)
	{
		GoogleIABManager.RaiseBillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> list = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			GoogleSkuInfo info = new GoogleSkuInfo();
			info.productId = sku;
			info.title = sku;
			info.price = string.Empty;
			list.Add(info);
		}
		GoogleIABManager.RaiseQueryInventorySucceeded(list);
	}

	public static void purchaseProduct(string sku)
	{
		if (AnswerPaidForTests)
		{
			GoogleIABManager.RaisePurchaseSucceeded(sku);
		}
		else
		{
			GoogleIABManager.RaisePurchaseCancelled(sku);
		}
	}

	public static void consumeProduct(string sku)
	{
		GoogleIABManager.RaiseConsumePurchaseSucceeded(sku);
	}
}
