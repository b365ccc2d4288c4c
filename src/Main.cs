/*
 * Bootstraps the game. Awake reads the stored full-game flag, locks the screen to landscape-left,
 * derives the ad and power-up flags from that flag, adds PmDeviceInfo, and builds the game and
 * audio objects. Start initializes those objects, and Update and FixedUpdate drive input, events
 * and the game. The static flags are global state read elsewhere; the purchase setters also
 * persist their results through PmSaveInterface. Pause and resume are forwarded to EventManager as
 * application events.
 */
using UnityEngine;

using System;
using System.Diagnostics;

public class Main : MonoBehaviour
{
	/// <summary>
	/// Public and writable; saveGameTypeSetting stores whatever value it holds at the moment of the
	/// call.
	/// </summary>
	public static bool IS_FULL_GAME = false;
	
	public static bool SHOW_ADS {get; private set;}
	public static bool POWERUPS_UNLOCKED {get; private set;}
	
	public static string APP_ID {get; private set;}
	public static string CHARTBOOST_ID {get; private set;}
	public static string CHARTBOOST_SIGNATURE {get; private set;}
	
	
	
	public static void saveGameTypeSetting()
	{
		int storableValue = (IS_FULL_GAME == true) ? 1 : 0;
		PlayerPrefs.SetInt("IsFullGame", storableValue);
	}
	
	public static void loadGameTypeSetting()
	{	
		// A missing key reads as 0, so a fresh install starts as the non-full game.
		bool isFullGame = (PlayerPrefs.GetInt("IsFullGame") > 0) ? true : false;
		IS_FULL_GAME = isFullGame;
	}
	
	/// <summary>
	/// Because of the Conditional attribute, calls to removeAds are dropped at compile time unless
	/// the USE_ADS symbol is defined. In that case SHOW_ADS and the saved flag stay unchanged.
	/// </summary>
	[System.Diagnostics.Conditional("USE_ADS")]
	public static void removeAds()
	{
		SHOW_ADS = false;
		PmSaveInterface.saveValue ("adRemovalPurchased", true);
	}
	
	/// <summary>
	/// Takes the substring from the first digit, so a value like "OS 6.1.3" becomes "6.1.3" for
	/// System.Version. With no digit, IndexOfAny returns -1 and Substring throws.
	/// </summary>
	public static System.Version getiOSVersion()
	{
		string version = SystemInfo.operatingSystem;
		
		char[] numbers = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
		int trimStart = version.IndexOfAny(numbers);
		
		string valueWithoutApplePrefix = version.Substring(trimStart);
		
		return new System.Version(valueWithoutApplePrefix);
	}
	
	public static void unlockPowerups()
	{
		POWERUPS_UNLOCKED = true;
		PmSaveInterface.saveValue ("powerupsPurchased", true);
	}
	
	private BashGame m_game;
	private AudioManager	m_audioManager;
	
	private void Awake()
	{
		loadGameTypeSetting();
		
		ExtraStatistics.init();
		
		//Set up the device's properties
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		// The full game hides ads and unlocks power-ups. Otherwise ads show and power-ups stay
		// locked until removeAds or unlockPowerups changes them.
		if (IS_FULL_GAME)
		{
			SHOW_ADS = false;
			POWERUPS_UNLOCKED = true;
		}
		else
		{
			SHOW_ADS = true;
			POWERUPS_UNLOCKED = false;
		}
		
		//Add the DeviceInfo
		gameObject.AddComponent<PmDeviceInfo>();
		
		//Create the components required by the game
		m_game = new BashGame(this);
		m_audioManager = new AudioManager(this);
		
		Application.targetFrameRate = 60;
	}
	
	private void Start () 
	{
		Appington.init("YOUR_APPINGTON_APP_ID");
		AnalyticsManager.device();
		useGUILayout = false;
		
		m_game.initialize();
		m_audioManager.initialize();
		
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
	
	// Update is called once per frame
	private void Update () 
	{
		// Touches are updated before events are dispatched and before the game updates, so the
		// game works with this frame's input.
		FTouchManager.update();
		EventManager.update();
		m_game.update();
	}
	
	private void FixedUpdate()
	{
		m_game.fixedUpdate();
	}
	
	private void OnApplicationPause(bool pause)
	{
		if (pause == true)
		{
			EventManager.dispatchEvent(TLEventType.Application, "application pause");
		}
		else
		{
			EventManager.dispatchEvent(TLEventType.Application, "application resume");
		}
	}
}
