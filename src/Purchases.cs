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
		if (Singleton != null)
		{
			Destroy(gameObject);
			return;
		}
		
		Singleton = this;
		
		bindStoreKitEvents();
		requestProductList();
	}
	
	public void OnDestroy()
	{
		unbindStoreKitEvents();
	}
	
	public static void restorePurchases()
	{
		Singleton.restorePreviousPurchases();
	}
	
	private void restorePreviousPurchases()
	{
	}
	
	private void requestProductList()
	{
	}
	
	public static void purchaseProduct(string _productID)
	{
		Singleton.purchaseProductByID(_productID);
	}
	
	private void purchaseProductByID(string _productID)
	{
	}
	
	private void bindStoreKitEvents()
	{
	}
	
	private void unbindStoreKitEvents()
	{
	}
	
	private void productListFail(string _errorMessage)
	{
	}
	
	private void purchaseCancelled(string _message)
	{
	}
	
	private void purchaseFailed(string _error)
	{
	}
}
