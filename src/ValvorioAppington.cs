using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Appington placements, and the conversion each placement reports once per install.
/// </summary>
public static class ValvorioAppington
{
	public static void playAppingtonPlacementID(string _placementId)
	{
		Appington.control("placement", new Dictionary<string, object> { { "id", _placementId } });
	}

	public static void sendAppingtonOneTimeConversionForPlacementID(string _placementId)
	{
		string key = "appingtonConversion" + _placementId;
		if (PlayerPrefs.HasKey(key))
		{
			return;
		}
		PlayerPrefs.SetInt(key, 1);
		Appington.control("conversion", new Dictionary<string, object> { { "id", _placementId } });
	}
}
