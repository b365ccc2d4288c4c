// Stand-in for Google's in-app billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo), not the plug-in: billing is supported, nothing is owned, and a purchase answers
// unpaid with the failure event unless a test has marked the product paid (GoogleIAB.markPaid).
// Answers come at once, through GoogleIABManager's events.
using System;
using System.Collections.Generic;

public static class GoogleIAB
{
	// Products a test has paid for, and the purchases made of them
	private static List<string> m_paid = new List<string>();
	private static List<GooglePurchase> m_owned = new List<GooglePurchase>();

	/// <summary>
	/// Stand-in only: the next purchase of _sku goes through.
	/// </summary>
	public static void markPaid(string _sku)
	{
		m_paid.Add(_sku);
	}

	public static void init(string _publicKey)
	{
		GoogleIABManager.raiseBillingSupported();
	}

	public static void setAutoVerifySignatures(bool _shouldVerify)
	{
	}

	public static void queryInventory(string[] _skus)
	{
		List<GooglePurchase> owned = m_owned.FindAll(p => Array.IndexOf(_skus, p.productId) >= 0);
		GoogleIABManager.raiseQueryInventorySucceeded(owned, new List<GoogleSkuInfo>());
	}

	public static void purchaseProduct(string _sku)
	{
		if (!m_paid.Remove(_sku))
		{
			Console.WriteLine("GoogleIAB: purchase of " + _sku + " not paid");
			GoogleIABManager.raisePurchaseFailed("Payment not completed for " + _sku);
			return;
		}
		GooglePurchase purchase = new GooglePurchase();
		purchase.productId = _sku;
		purchase.purchaseState = GooglePurchase.GooglePurchaseState.Purchased;
		m_owned.Add(purchase);
		GoogleIABManager.raisePurchaseSucceeded(purchase);
	}
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void raiseBillingSupported()
	{
		billingSupportedEvent?.Invoke();
	}

	internal static void raiseQueryInventorySucceeded(List<GooglePurchase> _purchases, List<GoogleSkuInfo> _skus)
	{
		queryInventorySucceededEvent?.Invoke(_purchases, _skus);
	}

	internal static void raisePurchaseSucceeded(GooglePurchase _purchase)
	{
		purchaseSucceededEvent?.Invoke(_purchase);
	}

	internal static void raisePurchaseFailed(string _error)
	{
		purchaseFailedEvent?.Invoke(_error);
	}
}

public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased
	}

	public string productId;
	public GooglePurchaseState purchaseState;
}

public class GoogleSkuInfo
{
}
