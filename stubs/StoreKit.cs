using System;
using System.Collections.Generic;

// Stand-in for the iOS StoreKit plug-in (not Apple's store): billing is supported and nothing is
// owned; a purchase fails and a restore restores nothing unless a test marks the product paid.
public static class StoreKitBinding
{
	/// <summary>Set by a test: product requests fail while true.</summary>
	public static bool failProductRequests = false;

	private static List<string> m_paid = new List<string>();

	/// <summary>Called by a test only.</summary>
	public static void markPaid(string _productId)
	{
		m_paid.Add(_productId);
	}

	public static void requestProductData(string[] _productIds)
	{
		Console.WriteLine("StoreKit: product data requested for " + string.Join(", ", _productIds));
		if (failProductRequests)
		{
			StoreKitManager.productListRequestFailedEvent?.Invoke("request failed");
		}
	}

	public static void purchaseProduct(string _productId, int _quantity)
	{
		if (m_paid.Contains(_productId))
		{
			StoreKitManager.purchaseSuccessfulEvent?.Invoke(new StoreKitTransaction(_productId));
			return;
		}
		StoreKitManager.purchaseFailedEvent?.Invoke("payment not made for " + _productId);
	}

	public static void restoreCompletedTransactions()
	{
		foreach (string productId in m_paid.ToArray())
		{
			StoreKitManager.purchaseSuccessfulEvent?.Invoke(new StoreKitTransaction(productId));
		}
	}
}

public static class StoreKitManager
{
	public static Action<string> productListRequestFailedEvent;
	public static Action<StoreKitTransaction> purchaseSuccessfulEvent;
	public static Action<string> purchaseCancelledEvent;
	public static Action<string> purchaseFailedEvent;
}

public class StoreKitTransaction
{
	public string productIdentifier;

	public StoreKitTransaction(string _productIdentifier)
	{
		productIdentifier = _productIdentifier;
	}
}
