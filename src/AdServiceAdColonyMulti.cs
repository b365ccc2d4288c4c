/*
 * Adapts the AdColony plugin to IAdService. init wires three plugin callbacks, then configures one
 * app with three zones, and getZoneIDForPlacement maps each placement to one of those zones. The
 * CoinGuy placement uses the V4VC (rewarded) calls for both the readiness check and display, and
 * every other placement uses the plain video calls. Video start and finish pause and resume the
 * battle music.
 */
using UnityEngine;

public class AdServiceAdColonyMulti : IAdService
{
	private const string SERVICE_NAME = "AdColonyMulti";
	
	private const string COMMON_VERSION = "version:1.14.17";
		
	private const string ARBITRARY_VERSION = "version:1.14.17,store:google";

	private const string APP_ID = "YOUR_ADCOLONY_APP_ID";
		
	private const string ZONE_ID_BOOTUP = "YOUR_ADCOLONY_BOOTUP_ZONE_ID";
		
	private const string ZONE_ID_PREROLL = "YOUR_ADCOLONY_PREROLL_ZONE_ID";

	private const string ZONE_ID_COINGUY = "";
		
	private const string V4VC_SECRET_KEY = "YOUR_ADCOLONY_V4VC_SECRET_KEY";
	
	bool wasAudioEnabledWhenVideoStarted = true;
	
	public string getName()
	{
		return SERVICE_NAME;
	}
	
	public void init()
	{
		// Assigned with = rather than +=, so calling init again replaces the earlier handlers
		// instead of stacking duplicates.
		AdColony.OnVideoStarted = OnVideoStarted;
		AdColony.OnVideoFinished = OnVideoFinished;
		AdColony.OnV4VCResult = OnV4VCResult;
		
		// Every zone that getZoneIDForPlacement can return appears in this array, in the order
		// bootup, preroll, coin guy.
		AdColony.Configure(ARBITRARY_VERSION, APP_ID, new string[] { ZONE_ID_BOOTUP, ZONE_ID_PREROLL, ZONE_ID_COINGUY });
	}
	
	public bool hasAdReady(AdPlacement _placement)
	{
		string zoneID = getZoneIDForPlacement(_placement);
		if (_placement == AdPlacement.CoinGuy)
		{
			return AdColony.IsV4VCAvailable(zoneID);
		}
		else
		{
			return AdColony.IsVideoAvailable(zoneID);
		}
	}
	
	public void cacheAd(AdPlacement _placement)
	{
		//Not possible on Multi
	}
	
	public void showAd(AdPlacement _placement)
	{
		string zoneID = getZoneIDForPlacement(_placement);
		if (_placement == AdPlacement.CoinGuy)
		{
			AdColony.ShowV4VC(false, zoneID);
		}
		else
		{
			AdColony.ShowVideoAd(zoneID);
		}
	}
	
	/// <summary>
	/// Startup maps to the bootup zone and CoinGuy to its own zone; any other placement, Default
	/// included, falls through to the preroll zone.
	/// </summary>
	private string getZoneIDForPlacement(AdPlacement _placement)
	{
		switch (_placement)
		{
		case AdPlacement.Startup:
			return ZONE_ID_BOOTUP;
			
		case AdPlacement.CoinGuy:
			return ZONE_ID_COINGUY;
			
		default:
			return ZONE_ID_PREROLL;
		}
	}
	
	private void OnVideoStarted()
	{
		BattleScene.pauseMusic();
	}
	
	private void OnVideoFinished()
	{
		BattleScene.resumeMusic();
	}
	
	private void OnV4VCResult(bool _success, string _name, int _amount)
	{
		if (_success)
		{
		}
	}
}
