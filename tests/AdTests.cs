/*
 * Tests the ValvorioAdManager and the RemoveAds purchase. They judge what happened only by the
 * lines the ad and store stubs write to World.output. Time passes through World.frames: a failed
 * show schedules a retry, and abortIncomingAdDisplay and disableAds cancel it. The adsRemoved pref
 * carries the disabled state into the next boot.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdTests
{
	public AdTests()
	{
		World.reset();
	}

	// The manager before its first frame (no preroll cached yet), with no AdColony zone.
	static void startWithoutAds()
	{
		new GameObject("ValvorioAdManager").AddComponent<ValvorioAdManager>();
		AdColony.Configure("", "", new string[0]);
	}

	static bool adShown()
	{
		// Either network's show line counts as an ad having been shown.
		return World.output.Contains("AppLovin: interstitial shown") || World.output.Contains("AdColony: video ad");
	}

	[Fact]
	public void startCachesAPrerollAndShowsIt()
	{
		World.boot();
		Assert.Contains("AppLovin: interstitial preloaded", World.output);
		// Boot has already preloaded an interstitial, so the preroll shows at once.
		Assert.Equal(AdDisplayResult.NormalShown, ValvorioAdManager.show(AdPlacement.Preroll));
		Assert.True(adShown());
	}

	[Fact]
	public void failsWithoutAdThenRetryShowsOneOnceCached()
	{
		startWithoutAds();
		Assert.Equal(AdDisplayResult.Fail, ValvorioAdManager.show(AdPlacement.Preroll));
		// The first frame's Start caches a preroll; the retry comes a second after the failure.
		World.frames(30);
		Assert.Contains("AppLovin: interstitial preloaded", World.output);
		Assert.False(adShown());
		// The extra 40 frames carry time past the one-second retry, which then shows the cached
		// preroll.
		World.frames(40);
		Assert.Contains("AppLovin: interstitial shown", World.output);
	}

	[Fact]
	public void abortStopsTheRetry()
	{
		startWithoutAds();
		Assert.Equal(AdDisplayResult.Fail, ValvorioAdManager.show(AdPlacement.Preroll));
		// The abort cancels only the retry. An interstitial is still cached afterwards, so nothing
		// but the abort keeps it from showing.
		ValvorioAdManager.abortIncomingAdDisplay();
		World.frames(120);
		Assert.True(ValvorioAdManager.hasAnyInterstitialsReady(AdPlacement.Preroll));
		Assert.False(adShown());
	}

	[Fact]
	public void incentivizedGoesToAdColonyFirst()
	{
		World.boot();
		// Naming IncentivizedShown sends the request to an AdColony V4VC video and not to an
		// interstitial.
		Assert.Equal(AdDisplayResult.IncentivizedShown, ValvorioAdManager.show(AdPlacement.CoinGuy, AdDisplayResult.IncentivizedShown));
		Assert.Contains("AdColony: V4VC video", World.output);
		Assert.False(adShown());
	}

	[Fact]
	public void disableAdsStopsEveryAdAndIsRemembered()
	{
		startWithoutAds();
		ValvorioAdManager.show(AdPlacement.Preroll);
		ValvorioAdManager.disableAds();
		World.frames(120);
		Assert.False(adShown());
		Assert.False(ValvorioAdManager.hasAnyInterstitialsReady(AdPlacement.Preroll));
		int saved = PlayerPrefs.GetInt("adsRemoved");
		// The next start keeps the saves.
		World.reset();
		// The saved flag is written back after World.reset, so the second boot starts with ads
		// removed. Both placements then fail without either network writing a line.
		PlayerPrefs.SetInt("adsRemoved", saved);
		World.boot();
		Assert.Equal(AdDisplayResult.Fail, ValvorioAdManager.show(AdPlacement.Preroll));
		Assert.Equal(AdDisplayResult.Fail, ValvorioAdManager.show(AdPlacement.CoinGuy, AdDisplayResult.IncentivizedShown));
		Assert.DoesNotContain("AdColony", World.output);
		Assert.DoesNotContain("AppLovin", World.output);
	}

	[Theory]
	[InlineData(false, 1)]
	[InlineData(true, 5)]
	public void productListRequestRetriesUpToItsLimit(bool _failing, int _requests)
	{
		// A product request that succeeds is made once. One that keeps failing is made five times
		// in all.
		StoreKitBinding.failProductRequests = _failing;
		World.boot();
		Assert.Equal(_requests, Regex.Matches(World.output, "StoreKit: product data requested for RemoveAds").Count);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void paidRemoveAdsRestoreDisablesAds(bool _paid)
	{
		World.boot();
		if (_paid)
		{
			StoreKitBinding.markPaid("RemoveAds");
		}
		// The restore disables ads only when the RemoveAds product was paid.
		EventManager.dispatchEvent(TLEventType.Scene, "RestorePurchases");
		Assert.Equal(_paid, ValvorioAdManager.adsDisabled);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void paidRemoveAdsPurchaseDisablesAds(bool _paid)
	{
		World.boot();
		if (_paid)
		{
			StoreKitBinding.markPaid("RemoveAds");
		}
		// Paid, the purchase disables ads; unpaid, it writes a "Purchase failed: " line and leaves
		// ads on.
		Purchases.purchaseProduct("RemoveAds");
		Assert.Equal(_paid, ValvorioAdManager.adsDisabled);
		Assert.Equal(!_paid, World.output.Contains("Purchase failed: "));
	}
}
