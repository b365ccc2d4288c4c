/*
 * Runs the one-time full-game unlock purchase through Google Play billing on Android. Awake
 * removes the component in the full game, in the editor and off Android; otherwise it keeps the
 * object across scenes and starts billing. Only when billing is reported as supported does the
 * component become the static Instance and subscribe to inventory and purchase events. A purchase
 * first queries inventory: an owned full-game SKU unlocks at once, and otherwise the purchase is
 * started. Results go to the CustomBriefingState passed in, and purchaseOnGoing blocks a second
 * flow meanwhile.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StoreGooglePlay : MonoBehaviour
{
	private const string FULL_GAME_SKU = "valvorio.opera.fullgame";
	private const string GOOGLE_APP_LICENSING_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	
	private const string TEXT_STORE_UNAVAILABLE = 
		"Purchase failed.\n\n" +
		"\n" +
		"Store unavailable.\n\n" +
		"Tap to return to menu.\n\n";
	
	private const string TEXT_CANCELLED = 
		"Purchase cancelled.\n\n" +
		"\n" +
		"Use unlock card\n" +
		"in menu to unlock later.\n\n" +
		"Tap to return to menu.\n\n";
	
	/// <summary>
	/// The billing error text is inserted at {0}.
	/// </summary>
	private const string FORMAT_TEXT_OTHER_ERROR = 
		"Purchase failed.\n\n" +
		"{0}\n\n" +
		"Use unlock card\n" +
		"in menu to try again.\n\n" +
		"Tap to return to menu.\n\n";
	
	private static readonly string[] PRODUCT_SKU_LIST = new string[]
	{
		FULL_GAME_SKU
	};
	
	private static StoreGooglePlay Instance = null;
	
	/// <summary>
	/// Handlers that the inventory gateways forward to. They are set before each query, so the same
	/// inventory event can be routed to different handling.
	/// </summary>
	Action<List<GooglePurchase>, List<GoogleSkuInfo>> productListSuccessAction;
	Action<string> productListFailAction;
	
	/// <summary>
	/// True from the start of a flow until it succeeds or errors. It turns repeated buy presses
	/// into no-ops and is exposed through areRequestsOngoing.
	/// </summary>
	bool purchaseOnGoing = false;
	
	CustomBriefingState unlockState;
	
	private void Awake()
	{
		if (Main.IS_FULL_GAME)
		{
			// DestroyObject on this removes only the component, not its GameObject.
			DestroyObject(this);
			return;
		}
		
		if(Application.isEditor == true || Application.platform != RuntimePlatform.Android)
		{
			DestroyObject(this);
			return;
		}
		
		GameObject.DontDestroyOnLoad(gameObject);
		
		// Subscribed before init so that whichever billing result arrives is caught.
		GoogleIABManager.billingSupportedEvent += billingSupportedCallback;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedCallback;
		GoogleIAB.init(GOOGLE_APP_LICENSING_KEY);
	}
	
	private void OnDestroy()
	{
		unsubscribeEvents();
	}
	
	private void billingSupportedCallback()
	{
		// Each billing-result handler removes both handlers, so only the first result is acted on.
		GoogleIABManager.billingSupportedEvent -= billingSupportedCallback;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedCallback;
		
		// Instance is set only here, so the static entry points treat the store as unavailable
		// until billing is confirmed.
		Instance = this;
		GoogleIAB.setAutoVerifySignatures(true);
		subscribeToEvents();
	}
	
	private void billingNotSupportedCallback(string _errorMessage)
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedCallback;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedCallback;
		
		DestroyObject(this);
	}
	
	private void subscribeToEvents()
	{
		GoogleIABManager.queryInventorySucceededEvent += QueryOnSuccessGateway;
		GoogleIABManager.queryInventoryFailedEvent += QueryOnFailureGateway;
		GoogleIABManager.purchaseSucceededEvent += PurchaseOnSuccess;
		GoogleIABManager.purchaseFailedEvent += PurchaseOnFailure;
	}
	
	private void unsubscribeEvents()
	{
		// Removes every handler this class may have added; removing one that was never added, as
		// when billing was unsupported, has no effect.
		GoogleIABManager.billingSupportedEvent -= billingSupportedCallback;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedCallback;
		GoogleIABManager.queryInventorySucceededEvent -= QueryOnSuccessGateway;
		GoogleIABManager.queryInventoryFailedEvent -= QueryOnFailureGateway;
		GoogleIABManager.purchaseSucceededEvent -= PurchaseOnSuccess;
		GoogleIABManager.purchaseFailedEvent -= PurchaseOnFailure;
	}
	
	public static bool areRequestsOngoing()
	{
		if (Instance == null)
			return false;
		
		return Instance.purchaseOnGoing;
	}
	
	public static void unlockStateExited()
	{
		if (Instance == null)
			return;
		
		Instance.unlockState = null;
	}
	
	public static void startFullUnlockPurchase(CustomBriefingState _unlockState)
	{
		// Without a confirmed billing instance, the screen gets the store-unavailable text and is
		// released at once. Otherwise it shows a waiting message and the flow starts.
		if(Instance != null)
		{
			Instance.unlockState = _unlockState;
			_unlockState.setMainText("Purchasing...\nPlease wait...");
			Instance.buyButtonPressedStartPurchaseFlow();
		}
		else
		{
			_unlockState.setMainText(TEXT_STORE_UNAVAILABLE);
			_unlockState.releaseAfterNotCompletingPurchase();
		}
	}
	
	private void buyButtonPressedStartPurchaseFlow()
	{
		// A flow already in progress ignores this press, although the caller has already replaced
		// unlockState.
		if (purchaseOnGoing == true)
			return;
		
		purchaseOnGoing = true;
		
		// Routes the coming inventory result to the old-purchase check before the query is sent.
		productListSuccessAction = QueryOnSuccessLookingForOldPurchases;
		productListFailAction = QueryOnFailureLookingForOldPurchases;
		GoogleIAB.queryInventory(PRODUCT_SKU_LIST);
	}
	
	private void displayErrorAndReleaseUnlockScreen(string _errorMessage)
	{
		purchaseOnGoing = false;
		
		string messageToDisplay = String.Empty;
		// Any message containing "cancel" in any letter case shows the cancelled text; anything
		// else is embedded in the general error text.
		if (_errorMessage.ToUpper().Contains("CANCEL"))
		{
			messageToDisplay = TEXT_CANCELLED;
		}
		else
		{
			messageToDisplay = String.Format(FORMAT_TEXT_OTHER_ERROR, _errorMessage);
		}
		
		unlockState.setMainText(messageToDisplay);
		unlockState.releaseAfterNotCompletingPurchase();
	}
	
	//Success on the first queryProductList, so we check if the user has item available, if it does no need to purchase
	public void QueryOnSuccessLookingForOldPurchases(List<GooglePurchase> _products, List<GoogleSkuInfo> _skuData)
	{
		bool purchasedExists = false;
		
		// Only an entry whose product ID is the full-game SKU and whose state is Purchased counts.
		// Other products, or that SKU in any other state, lead to a new purchase.
		foreach( GooglePurchase product in _products )
		{
			bool productStatePurchased = ( product.purchaseState == GooglePurchase.GooglePurchaseState.Purchased );
			if (product.productId == FULL_GAME_SKU && productStatePurchased)
			{
				purchasedExists = true;
				break;
			}
		}
		
		if (purchasedExists == true)
		{
			purchaseOnGoing = false;
			// purchaseOnGoing is cleared before unlocking, the same as in PurchaseOnSuccess.
			unlockState.unlockAfterSuccessfulPurchase();
		}
		else
			startPurchase();
	}
	
	//Failure on the first queryProductList
	private void QueryOnFailureLookingForOldPurchases(string _errorMessage)
	{
		displayErrorAndReleaseUnlockScreen(_errorMessage);
	}
	
	//This methods are here to bypass the fact that when events are properly called from Java side, a new instance of the event is sent
	// due to a marshaling call.
	private void QueryOnSuccessGateway(List<GooglePurchase> _products, List<GoogleSkuInfo> _skuData)
	{
		// Dispatches to whichever handler buyButtonPressedStartPurchaseFlow stored most recently.
		productListSuccessAction(_products, _skuData);
	}
	
	private void QueryOnFailureGateway(string _errorMessage)
	{
		productListFailAction(_errorMessage);
	}
	
	private void startPurchase()
	{
		// The result arrives through PurchaseOnSuccess or PurchaseOnFailure, which were subscribed
		// when billing was confirmed.
		GoogleIAB.purchaseProduct(FULL_GAME_SKU);
	}
	
	private void PurchaseOnSuccess(GooglePurchase _purchase)
	{
		purchaseOnGoing = false;
		unlockState.unlockAfterSuccessfulPurchase();
		
		// Sent only for new purchases; an owned SKU found by the inventory query unlocks without
		// it.
		ValvorioAppington.sendAppingtonOneTimeConversionForPlacementID("5");
	}
	
	private void PurchaseOnFailure(string _errorMessage)
	{
		// A failure message containing "cancel" is shown as a cancellation by
		// displayErrorAndReleaseUnlockScreen.
		displayErrorAndReleaseUnlockScreen(_errorMessage);
	}
}
