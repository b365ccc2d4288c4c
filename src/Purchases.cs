/*
 * Drives StoreKit purchases of the single RemoveAds product through one static instance. Awake
 * keeps the first instance and destroys later duplicates, then subscribes to StoreKit events and
 * requests product data; a failed product request is retried a limited number of times. The static
 * purchase and restore calls forward to that instance. A successful RemoveAds transaction turns
 * ads off through ValvorioAdManager, while cancellations and failures are only logged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Purchases : MonoBehaviour
{
	private static readonly List<string> productIDs = new List<string>{"RemoveAds"};
	
	private static Purchases Singleton = null;
	private const int PRODUCT_LIST_RETRY_MAX_AMOUNT = 4;
	private int productListRequestRetriesRemaining = PRODUCT_LIST_RETRY_MAX_AMOUNT;
	
	public void Awake()
	{
		// A duplicate destroys its GameObject before binding, so only the first instance
		// subscribes to StoreKit events.
		if (Singleton != null)
		{
			Destroy(gameObject);
			return;
		}
		
		Singleton = this;
		
		bindStoreKitEvents();
		requestProductList();
	}
	
	/// <summary>
	/// A duplicate destroyed in Awake also reaches here; removing handlers it never added leaves
	/// the first instance's subscriptions untouched.
	/// </summary>
	public void OnDestroy()
	{
		unbindStoreKitEvents();
	}
	
	/// <summary>
	/// Needs an instance whose Awake has run; before that Singleton is null and this call throws.
	/// </summary>
	public static void restorePurchases()
	{
		Singleton.restorePreviousPurchases();
	}
	
	private void restorePreviousPurchases()
	{
		StoreKitBinding.restoreCompletedTransactions();
	}
	
	private void requestProductList()
	{
		StoreKitBinding.requestProductData(productIDs.ToArray());
	}
	
	public static void purchaseProduct(string _productID)
	{
		Singleton.purchaseProductByID(_productID);
	}
	
	private void purchaseProductByID(string _productID)
	{
		StoreKitBinding.purchaseProduct(_productID, 1);
	}
	
	private void bindStoreKitEvents()
	{
		StoreKitManager.productListRequestFailedEvent += productListFail;
		StoreKitManager.purchaseSuccessfulEvent += purchaseSuccessful;
		StoreKitManager.purchaseCancelledEvent += purchaseCancelled;
		StoreKitManager.purchaseFailedEvent += purchaseFailed;
	}
	
	private void unbindStoreKitEvents()
	{
		StoreKitManager.productListRequestFailedEvent -= productListFail;
		StoreKitManager.purchaseSuccessfulEvent -= purchaseSuccessful;
		StoreKitManager.purchaseCancelledEvent -= purchaseCancelled;
		StoreKitManager.purchaseFailedEvent -= purchaseFailed;
	}
	
	private void productListFail(string _errorMessage)
	{
		// With the counter starting at 4, there is the initial request plus four retries, five
		// requests in all; a fifth failure is ignored.
		if (productListRequestRetriesRemaining > 0)
		{
			productListRequestRetriesRemaining--;
			requestProductList();
		}
	}
	
	// A restored purchase arrives here too.
	private void purchaseSuccessful(StoreKitTransaction _transaction)
	{
		if (_transaction.productIdentifier == "RemoveAds")
		{
			ValvorioAdManager.disableAds();
		}
	}
	
	private void purchaseCancelled(string _message)
	{
		Debug.Log("Purchase cancelled: " + _message);
	}
	
	private void purchaseFailed(string _error)
	{
		Debug.Log("Purchase failed: " + _error);
	}
}
