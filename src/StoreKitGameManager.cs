using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's own wrapper around Google in-app billing, kept in the boot scene. Once billing is
/// reported supported it asks for the candy packs' product info itself; StoreScreen only waits for
/// State to reach ENDED and then reads SkusList and PurchaseState.
/// </summary>
public class StoreKitGameManager : MonoBehaviour
{
	public enum StoreKitGameManagerState
	{
		NONE,
		STARTED,
		ENDED
	}

	public enum StoreKitPurchaseState
	{
		NONE,
		AWAITING_CONFIRMATION,
		CANCELLED,
		FAILED,
		SUCCESSFUL
	}

	// product ids of the four candy packs, in UpgradeItemType order (CANDY_PACK_1 .. CANDY_PACK_4)
	private static string[] CANDY_PACK_SKUS = { "candy_pack_1", "candy_pack_2", "candy_pack_3", "candy_pack_4" };

	private bool m_isGoogleIABillingSupported;
	private StoreKitGameManagerState m_state;
	private StoreKitPurchaseState m_purchaseState;
	private List<GoogleSkuInfo> m_skusList;

	private static StoreKitGameManager _instance = null;

	void Awake()
	{
		// GameManager.Start reaches the instance, so it is claimed here rather than in Start.
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);

			m_isGoogleIABillingSupported = false;
			m_state = StoreKitGameManagerState.NONE;
			m_purchaseState = StoreKitPurchaseState.NONE;
			m_skusList = null;

			GoogleIABManager.billingSupportedEvent += BillingSupported;
			GoogleIABManager.billingNotSupportedEvent += BillingNotSupported;
			GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceeded;
			GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailed;
			GoogleIABManager.purchaseSucceededEvent += PurchaseSucceeded;
			GoogleIABManager.purchaseCancelledEvent += PurchaseCancelled;
			GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
			GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceeded;
		}
	}

	public static StoreKitGameManager Instance
	{
		get { return _instance; }
	}

	public bool isGoogleIABillingSupported
	{
		get { return m_isGoogleIABillingSupported; }
		set { m_isGoogleIABillingSupported = value; }
	}

	public StoreKitGameManagerState State
	{
		get { return m_state; }
		set { m_state = value; }
	}

	public StoreKitPurchaseState PurchaseState
	{
		get { return m_purchaseState; }
	}

	// null until the product info has been fetched
	public List<GoogleSkuInfo> SkusList
	{
		get { return m_skusList; }
	}

	public void Purchase(UpgradeItemType type)
	{
		m_state = StoreKitGameManagerState.STARTED;
		m_purchaseState = StoreKitPurchaseState.AWAITING_CONFIRMATION;

		// only the candy packs are bought through the store (StoreScreen sends the rest to candy)
		GoogleIAB.purchaseProduct(CANDY_PACK_SKUS[(int)type - (int)UpgradeItemType.CANDY_PACK_1]);
	}

	void BillingSupported()
	{
		m_isGoogleIABillingSupported = true;

		// get the product info once, the store screen waits for it
		m_state = StoreKitGameManagerState.STARTED;
		GoogleIAB.queryInventory(CANDY_PACK_SKUS);
	}

	void BillingNotSupported(string error)
	{
		m_isGoogleIABillingSupported = false;
		m_state = StoreKitGameManagerState.ENDED;
	}

	void QueryInventorySucceeded(List<GoogleSkuInfo> skus)
	{
		m_skusList = skus;
		m_state = StoreKitGameManagerState.ENDED;
	}

	void QueryInventoryFailed(string error)
	{
		m_skusList = null;
		m_state = StoreKitGameManagerState.ENDED;
	}

	void PurchaseSucceeded(string sku)
	{
		// candy packs are consumables: the purchase counts once it is consumed
		GoogleIAB.consumeProduct(sku);
	}

	void ConsumePurchaseSucceeded(string sku)
	{
		m_purchaseState = StoreKitPurchaseState.SUCCESSFUL;
		m_state = StoreKitGameManagerState.ENDED;
	}

	void PurchaseCancelled(string sku)
	{
		m_purchaseState = StoreKitPurchaseState.CANCELLED;
		m_state = StoreKitGameManagerState.ENDED;
	}

	void PurchaseFailed(string error)
	{
		m_purchaseState = StoreKitPurchaseState.FAILED;
		m_state = StoreKitGameManagerState.ENDED;
	}
}
