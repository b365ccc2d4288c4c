/*
 * Meets IAdService without doing anything. hasAdReady always returns false, so any caller that
 * checks readiness first never shows an ad from it, and the private suspension and resume hooks
 * are empty.
 */
using UnityEngine;

public class AdServiceVungleAndroid : IAdService
{
	private const string SERVICE_NAME = "VungleAndroid";
	
	private const string APP_ID = "YOUR_VUNGLE_APP_ID";
	
	public string getName()
	{
		return SERVICE_NAME;
	}
	
	public void init()
	{
	}
	
	public bool hasAdReady(AdPlacement _placement)
	{
		return false;
	}
	
	public void cacheAd(AdPlacement _placement)
	{
	}
	
	public void showAd(AdPlacement _placement)
	{
	}
	
	private void appSuspension()
	{
	}
	
	private void appResume()
	{
	}
}
