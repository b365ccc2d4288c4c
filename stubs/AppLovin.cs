using System;

// Stand-in for the AppLovin ad plug-in (not the SDK): a preloaded interstitial is ready until
// shown; preloading and showing print a line.
public static class AppLovin
{
	private static bool m_interstitialReady = false;

	public static void InitializeSdk()
	{
	}

	public static void PreloadInterstitial()
	{
		m_interstitialReady = true;
		Console.WriteLine("AppLovin: interstitial preloaded");
	}

	public static bool HasPreloadedInterstitial()
	{
		return m_interstitialReady;
	}

	public static void ShowInterstitial()
	{
		if (!m_interstitialReady)
		{
			return;
		}
		m_interstitialReady = false;
		Console.WriteLine("AppLovin: interstitial shown");
	}
}
