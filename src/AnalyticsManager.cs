using UnityEngine;

public enum OneTimeEvents
{
	Menu
}

/// <summary>
/// No analytics service is named in the source: each event is one log line.
/// </summary>
public static class AnalyticsManager
{
	public static void device()
	{
		send("device " + SystemInfo.operatingSystem + ", " + SystemInfo.systemMemorySize + " MB, " + Screen.width + "x" + Screen.height);
	}

	public static void programSelected()
	{
		send("program selected");
	}

	public static void facebookSelected()
	{
		send("facebook selected");
	}

	public static void creditsSelected()
	{
		send("credits selected");
	}

	public static void modeSelected(Modes _mode)
	{
		send("mode selected " + _mode);
	}

	// Sent only the first time per install.
	public static void oneTimeEvent(OneTimeEvents _event)
	{
		string key = "oneTimeEvent" + _event;
		if (PlayerPrefs.HasKey(key))
		{
			return;
		}
		PlayerPrefs.SetInt(key, 1);
		send("first " + _event);
	}

	private static void send(string _event)
	{
		Debug.Log("Analytics: " + _event);
	}
}
