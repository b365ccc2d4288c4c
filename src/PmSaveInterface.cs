/*
 * Provides thin static wrappers over PlayerPrefs for strings, ints, floats and bools. Bools are
 * stored as the ints 1 and 0, so loadValueBool treats any positive int as true and a missing key
 * as false.
 */
using UnityEngine;

public class PmSaveInterface : MonoBehaviour
{
	public static void saveValue(string _key, string _value)
	{
		PlayerPrefs.SetString(_key, _value);
	}
	
	public static void saveValue(string _key, int _value)
	{
		PlayerPrefs.SetInt(_key, _value);
	}

	public static void saveValue(string _key, float _value)
	{
		PlayerPrefs.SetFloat(_key, _value);
	}
	
	public static void saveValue(string _key, bool _value)
	{
		if (_value == true)
			saveValue(_key, 1);
		else
			saveValue(_key, 0);
	}

	public static string loadValueString(string _key)
	{
		return PlayerPrefs.GetString(_key);
	}

	public static int loadValueInt(string _key)
	{
		return PlayerPrefs.GetInt(_key);
	}

	public static float loadValueFloat(string _key)
	{
		return PlayerPrefs.GetFloat(_key);
	}

	public static bool loadValueBool(string _key)
	{
		if (PlayerPrefs.GetInt(_key) > 0)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Reads with a default of -1, so an absent key yields false while a stored 0 or 1 yields true.
	/// A stored negative int also reads as absent.
	/// </summary>
	public static bool keyExistsBool(string _key)
	{
		return (PlayerPrefs.GetInt(_key, -1) > -1) ? true : false;
	}
}
