using System;
using System.Collections.Generic;

// Stand-in for the AdColony ad plug-in (not the SDK): every configured zone has a video ready;
// showing one prints a line and calls the game's callbacks.
public static class AdColony
{
	public static Action OnVideoStarted;
	public static Action OnVideoFinished;
	public static Action<bool, string, int> OnV4VCResult;

	private static List<string> m_zones = new List<string>();

	public static void Configure(string _version, string _appId, string[] _zoneIds)
	{
		m_zones = new List<string>(_zoneIds);
	}

	public static bool IsVideoAvailable(string _zoneId)
	{
		return m_zones.Contains(_zoneId);
	}

	public static bool IsV4VCAvailable(string _zoneId)
	{
		return m_zones.Contains(_zoneId);
	}

	public static void ShowVideoAd(string _zoneId)
	{
		if (!IsVideoAvailable(_zoneId))
		{
			return;
		}
		Console.WriteLine("AdColony: video ad in zone " + _zoneId);
		OnVideoStarted?.Invoke();
		OnVideoFinished?.Invoke();
	}

	public static void ShowV4VC(bool _popups, string _zoneId)
	{
		if (!IsV4VCAvailable(_zoneId))
		{
			return;
		}
		Console.WriteLine("AdColony: V4VC video in zone " + _zoneId);
		OnVideoStarted?.Invoke();
		OnV4VCResult?.Invoke(true, "", 0);
		OnVideoFinished?.Invoke();
	}
}
