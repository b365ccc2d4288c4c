/*
 * Wraps the AppLovin interstitial calls behind IAdService. The placement argument is ignored
 * throughout, so every placement shares one interstitial that cacheAd preloads and showAd
 * displays.
 */
using UnityEngine;

public class AdServiceAppLovinMulti : IAdService
{
#region Constants
	/// Service name for internal use
	private const string SERVICE_NAME = "AppLovinMulti";
	
	private const string SDK_KEY = "YOUR_APPLOVIN_SDK_KEY";
	
#endregion Constants
	
	public string getName()
	{
		return SERVICE_NAME;
	}
	
	public void init()
	{
		AppLovin.InitializeSdk();
	}
	
	public bool hasAdReady(AdPlacement _placement)
	{
		return AppLovin.HasPreloadedInterstitial();
	}
	
	public void cacheAd(AdPlacement _placement)
	{
		AppLovin.PreloadInterstitial();
	}
	
	public void showAd(AdPlacement _placement)
	{
		AppLovin.ShowInterstitial();
	}
}
