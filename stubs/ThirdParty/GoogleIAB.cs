// Stand-in for the Prime31 Google In-App Billing plug-in (GoogleIAB, GoogleIABManager, GoogleSkuInfo).
// No store is reached: every answer is given at once, through the manager's events, and a purchase
// is always cancelled (unpaid).
using System;
using System.Collections.Generic;

public class GoogleSkuInfo
{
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

	internal static void RaisePurchaseCancelled(string sku)
	{
		if (purchaseCancelledEvent != null)
		{
			purchaseCancelledEvent(sku);
		}
	}
}

public static class GoogleIAB
{
	public static void init(string publicKey)
	{
		GoogleIABManager.RaiseBillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> list = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			list.Add(new GoogleSkuInfo());
		}
		GoogleIABManager.RaiseQueryInventorySucceeded(list);
	}

	public static void purchaseProduct(string sku)
	{
		GoogleIABManager.RaisePurchaseCancelled(sku);
	}

	// nothing is ever bought, so there is nothing to consume
	public static void consumeProduct(string sku)
	{
	}
}
