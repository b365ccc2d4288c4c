/*
 * Chooses and shows interstitial ads across several IAdService implementations, through a static
 * facade over one instance. Awake skips all setup when an ads-removed flag is stored; otherwise it
 * creates the services, registers one of them for incentivized ads too, shuffles the normal list
 * and inits each service. A show request tries incentivized services first when asked, then the
 * normal list, and takes the first service with an ad ready. On failure, a one-second timer
 * retries until an ad shows or abortIncomingAdDisplay clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ValvorioAdManager : MonoBehaviour
{
	/// <summary>
	/// Set by disableAds and never reset in this class; every public entry point checks it first.
	/// </summary>
	public static bool adsDisabled {get; private set;}
	private const string ADS_REMOVED_KEY = "adsRemoved";
	
	public const AdPlacement DEFAULT_AD_PLACEMENT = AdPlacement.Preroll;
	
	private static ValvorioAdManager Instance = null;
	
	private GameObject clippyObject;
	
	private List<IAdService> adServices;
	private List<IAdService> adServicesIncentivized;
	private Timer retryTimer;
	
	
	private void Awake()
	{
		// With the flag already stored, Instance stays null and no services are created, so the
		// static calls return early or report Fail.
		if (PlayerPrefs.HasKey(ADS_REMOVED_KEY) == true)
		{
			disableAds();
			return;
		}
		
		retryTimer = Timer.create();
		adServices = new List<IAdService>();
		adServicesIncentivized = new List<IAdService>();
		
		// AdServiceAdColonyMulti goes into both lists and AdServiceAppLovinMulti only into the
		// normal list.
		loadService<AdServiceAdColonyMulti>(true);
		loadService<AdServiceAppLovinMulti>(false);
		
		// Only the normal list is shuffled, which changes which service is tried first; the
		// incentivized list keeps its order.
		shufflePriorityList();
		
		foreach(IAdService service in adServices)
		{
			service.init();
		}
		
		Instance = this;
	}
	
	private void shufflePriorityList()
	{
		IAdService[] shuffledArray = MiscTools.shuffleArray<IAdService>(adServices.ToArray());
		adServices = new List<IAdService>(shuffledArray);
	}
	
	private void Start()
	{
		cacheMoreApps();
		
		if (adsDisabled == true)
			return;
		
		cacheOneInterstitial(AdPlacement.Preroll);
	}
	
	public static void disableAds()
	{
		if (adsDisabled == true)
			return;
		
		// repeatedTryToShow does not check adsDisabled, so the pending retry timer is cleared
		// here.
		abortIncomingAdDisplay();
		
		adsDisabled = true;
		// Persisted so that the next Awake disables ads before creating any service.
		PlayerPrefs.SetInt(ADS_REMOVED_KEY, 1);
	}
	
	public static void showMoreApps()
	{
		if (Instance == null)
			return;
		
		Instance.openMoreGamesView();
	}
	
	public static void cacheInterstitials(AdPlacement _placement = AdPlacement.Default)
	{
		if (adsDisabled == true)
			return;
		
		if (Instance == null)
			return;
		
		Instance.cacheOneInterstitial(_placement);
	}
	
	public static AdDisplayResult show(AdPlacement _placement = AdPlacement.Default, AdDisplayResult _preferredResult = AdDisplayResult.NormalShown)
	{
		if (adsDisabled == true)
			return AdDisplayResult.Fail;
		
		if (Instance == null)
			return AdDisplayResult.Fail;
		
		// Reshuffled after each attempt, so the next call may prefer a different service.
		AdDisplayResult returnValue = Instance.displayAndReload(_placement, _preferredResult);
		Instance.shufflePriorityList();
		
		return returnValue;
	}

	public static void abortIncomingAdDisplay()
	{
		if (Instance == null)
			return;
		
		Instance.cancelAttemptingToShowAd();
	}
	
	public static bool hasMoreAppsCacheReady()
	{
		return false;
	}
	
	public static bool hasAnyInterstitialsReady(AdPlacement _placement)
	{
		if (adsDisabled == true)
			return false;
		
		if (Instance == null)
			return false;
		
		return Instance.hasAnyInterstitialReady(_placement);
	}
	
	private AdDisplayResult displayAndReload(AdPlacement _placement, AdDisplayResult _preferredResult = AdDisplayResult.NormalShown)
	{
		// When incentivized is preferred and no incentivized service is ready, a normal ad is
		// tried and reported as NormalShown.
		if (_preferredResult == AdDisplayResult.IncentivizedShown)
		{
			AdDisplayResult incentivizedResult = showAdOnFirstAvailableServiceAndReCache(_placement, ref adServicesIncentivized, AdDisplayResult.IncentivizedShown);
			if (incentivizedResult != AdDisplayResult.Fail)
				return incentivizedResult;
		}
		
		AdDisplayResult result = showAdOnFirstAvailableServiceAndReCache(_placement, ref adServices, AdDisplayResult.NormalShown);
		
		if (result != AdDisplayResult.Fail)
			return result;
		
		// The caller receives Fail even though the timer may still show an ad later.
		retryTimer.setTimer(1.0f, () => { repeatedTryToShow(_placement, _preferredResult); });
		
		return AdDisplayResult.Fail;
	}
	
	private AdDisplayResult showAdOnFirstAvailableServiceAndReCache(AdPlacement _placement, ref List<IAdService> _serviceList, AdDisplayResult _successCode)
	{
		foreach(IAdService service in _serviceList)
		{
			if (service.hasAdReady(_placement) == false)
				continue;
			
			service.showAd(_placement);
			
			// Startup ads are not re-cached after showing; any other placement asks the same
			// service to cache again.
			if (_placement != AdPlacement.Startup)
			{
				service.cacheAd(_placement);
			}
			
			return _successCode;
		}
		
		return AdDisplayResult.Fail;
	}
	
	/// <summary>
	/// Follows the same order as displayAndReload but reschedules itself every second until a
	/// service shows an ad; on success the timer is cleared with resetClear.
	/// </summary>
	private void repeatedTryToShow(AdPlacement _placement, AdDisplayResult _desiredResult)
	{
		AdDisplayResult result = AdDisplayResult.Fail;
		
		if (_desiredResult == AdDisplayResult.IncentivizedShown)
		{
			result = showAdOnFirstAvailableServiceAndReCache(_placement, ref adServicesIncentivized, _desiredResult);
		}
		
		if (result == AdDisplayResult.Fail)
		{
			result = showAdOnFirstAvailableServiceAndReCache(_placement, ref adServices, AdDisplayResult.NormalShown);
		}
		
		if (result != AdDisplayResult.Fail)
		{
			retryTimer.resetClear();
			return;
		}
		
		retryTimer.setTimer(1.0f, () => { repeatedTryToShow(_placement, _desiredResult); });
	}
	
	private void cancelAttemptingToShowAd()
	{
		if (retryTimer == null)
			return;
		
		retryTimer.resetClear();
	}
	
	private void loadService<T>(bool _isIncentivizedAdSupported = false) where T : IAdService
	{
		// Activator.CreateInstance needs T to have a public parameterless constructor, and each
		// call creates a new service object.
		IAdService service = (IAdService)System.Activator.CreateInstance(typeof(T));
		
		adServices.Add(service);
		if (_isIncentivizedAdSupported == true)
			adServicesIncentivized.Add(service);
	}
	
	private bool hasAnyInterstitialReady(AdPlacement _placement)
	{
		if (adsDisabled == true)
			return false;
		
		foreach(IAdService service in adServices)
		{
			if (service.hasAdReady(_placement) == false)
				continue;
			
			return true;
		}
		return false;
	}
	
	private void cacheOneInterstitial(AdPlacement _placement)
	{
		if (adsDisabled == true)
			return;
		
		// Asks every service that lacks a ready ad for this placement to cache one, not just the
		// first such service.
		foreach(IAdService service in adServices)
		{
			if (service.hasAdReady(_placement) == true)
				continue;
			
			service.cacheAd(_placement);
		}
	}
	
	private void cacheMoreApps()
	{
		
	}
	
	private void openMoreGamesView()
	{
		// Shows a normal interstitial only when one is already ready, so this path does not
		// normally start the retry timer.
		if (hasAnyInterstitialReady(AdPlacement.Preroll) == true)
			displayAndReload(AdPlacement.Preroll, AdDisplayResult.NormalShown);
	}
}
