/*
 * Meets IAdService without doing anything: init, cacheAd and showAd are empty and hasAdReady
 * always returns false, so readiness checks always pass it by.
 */
using UnityEngine;

public class AdServicePlayHavenAndroid : IAdService
{
	private const string SERVICE_NAME = "PlayHavenAndroid";
	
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
}
