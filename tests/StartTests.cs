/*
 * Checks the game's start-up behaviour from end to end: boot-scene timing, the menu's first and
 * later states, launch counting on pause and resume, device-dependent battle parameters, the
 * back-key quit alert, saved settings and UI sizes. Each test builds the scene, advances whole
 * frames through Player.runFrame, and reads private fields by name through World.get. Renaming a
 * field such as m_game or m_menuScene therefore breaks these helpers only when the tests run.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests
{
	public StartTests()
	{
		// xUnit creates a new instance for each test, so this reset runs before every test and
		// keeps static state from leaking between them.
		World.reset();
	}

	private static BashGame game()
	{
		// Reads the private m_game field of the Main component, so it fails if the object named
		// Main has not been loaded yet.
		return World.get<BashGame>(GameObject.Find("Main").GetComponent<Main>(), "m_game");
	}

	private static IState menuState()
	{
		return World.get<StateMachine>(World.get<MenuScene>(game(), "m_menuScene"), "m_UIstateMachine").getCurrentState();
	}

	private static int alerts()
	{
		// Counts the alert markers in everything printed since the last reset: output holding two
		// markers splits into three pieces, which gives 2.
		return World.output.Split("Alert:").Length - 1;
	}

	private static void back()
	{
		// Running one frame lets the game handle the Escape key that was just fed in.
		Input.feedKey(KeyCode.Escape);
		Player.runFrame();
	}

	[Fact]
	public void theBootSceneLoadsTheGameAfterAFifthOfASecondOrOnceTheLowMemoryAlertIsAnswered()
	{
		// The load must happen between frame 12 and frame 15, so changing the boot delay moves it
		// outside the window these checks allow.
		Program.start(1024);
		World.frames(12);
		Assert.Null(GameObject.Find("Main"));
		World.frames(3);
		Assert.Contains("Analytics: device", World.output);
		Assert.Null(GameObject.Find("LoadNextSceneOnStart"));
		Assert.Equal(0, alerts());

		World.reset();
		// With 128 the low-memory alert appears, and loading waits on it for all 60 frames;
		// answering OK lets the load continue on the next frame.
		Program.start(128);
		World.frames(60);
		Assert.Equal(1, alerts());
		Assert.Null(GameObject.Find("Main"));
		EtceteraAndroid.answerAlert("OK");
		Player.runFrame();
		Assert.NotNull(GameObject.Find("Main"));
		Assert.Null(GameObject.Find("LoadNextSceneOnStart"));
	}

	[Fact]
	public void firstMenuEntryOpensTheBriefingAndALaterOneTheLevelList()
	{
		World.boot();
		MenuScene first = World.get<MenuScene>(game(), "m_menuScene");
		Assert.IsType<BriefingState>(menuState());
		// m_channels is static, so World.get is given the type itself and reads the field with no
		// instance.
		AudioSource music = World.get<Dictionary<string, AudioSource>>(typeof(AudioManager), "m_channels")["music1"];
		Assert.True(music.isPlaying && music.clip == BattleScene.m_sound_title_music);
		World.frames(50);
		// After 50 frames the title music is expected to sit near 0.5, within a margin of 0.1
		// either way.
		Assert.InRange(music.volume, 0.4f, 0.6f);
		// The battle's return to the menu, as levelSelected queues it
		first.levelSelected(Modes.Jarlsberg);
		World.frames(30);
		// levelSelected replaces the menu scene, and the new one must open on the sliding level
		// list instead of the briefing.
		Assert.NotSame(first, World.get<MenuScene>(game(), "m_menuScene"));
		Assert.IsType<SlidingMenuState>(menuState());
	}

	[Fact]
	public void applicationPauseSetsLaunchedBeforeAndAResumedLaunchCountsAReturn()
	{
		World.boot();
		// launchedBefore reads 0 until the first pause stores 1.
		Assert.Equal(0, PmSaveInterface.loadValueInt("launchedBefore"));
		Player.sendApplicationPause(true);
		Assert.Equal(1, PmSaveInterface.loadValueInt("launchedBefore"));
		Assert.Equal(0, ExtraStatistics.returnsToGameTotal);
		Player.sendApplicationPause(false);
		Assert.Equal(1, ExtraStatistics.returnsToGameTotal);
		// Back at the level list, the Facebook and Credits buttons now slide in
		World.get<MenuScene>(game(), "m_menuScene").levelSelected(Modes.Jarlsberg);
		World.frames(30);
		Assert.True(World.get<MenuScene>(game(), "m_menuScene").m_faceCreditsButtonsShown);

		World.reset();
		// With launchedBefore already saved, boot itself counts the return, with no pause needed.
		PmSaveInterface.saveValue("launchedBefore", 1);
		World.boot();
		Assert.Equal(1, ExtraStatistics.returnsToGameTotal);
	}

	[Theory]
	[InlineData(800, 480, 256, 0.5f, true, true)]
	[InlineData(2048, 1152, 1024, 1f, true, false)]
	[InlineData(1024, 768, 1024, 1f, false, false)]
	public void battleParamsFollowTheDevice(int _width, int _height, int _memory, float _multiplier, bool _wide, bool _lowEndSound)
	{
		// Screen and memory are set after the scene is built but before its first frame, so the
		// parameters are worked out from these values.
		Program.buildScene();
		Screen.width = _width;
		Screen.height = _height;
		PmDeviceInfo.memoryCapacity = _memory;
		Player.runFrame();
		Assert.Equal(_multiplier, BattleParams.SCREENSIZE_MULTIPLIER);
		Assert.Equal(_wide, BattleParams.IPHONE_ASPECT_RATIO);
		Assert.Equal(_lowEndSound, BattleParams.LOW_END_SOUND);
	}

	[Fact]
	public void theBackKeyQuitsOnlyWhileEnabledAndOnlyOnTheConfirmingButton()
	{
		// First launch: the briefing, where the back key does nothing
		World.boot();
		back();
		Assert.Equal(0, alerts());

		World.reset();
		// Marking an earlier launch skips the briefing, so the back key raises the quit alert.
		PmSaveInterface.saveValue("EverLaunchedVersion15", 1);
		World.boot();
		back();
		Assert.Equal(1, alerts());
		EtceteraAndroid.answerAlert("Cancel");
		Player.runFrame();
		Assert.False(Application.hasQuit);
		back();
		Assert.Equal(2, alerts());
		EtceteraAndroid.answerAlert("Quit");
		// hasQuit is checked with no frame run after the answer.
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void mainKeepsItsSettingsInTheSaveAndReadsTheIOSVersion()
	{
		Main.IS_FULL_GAME = true;
		Main.saveGameTypeSetting();
		// The flag is cleared after saving, so the true value after boot can only come from the
		// save.
		Main.IS_FULL_GAME = false;
		World.boot();
		Assert.True(Main.IS_FULL_GAME && Main.POWERUPS_UNLOCKED && !Main.SHOW_ADS);
		Main.unlockPowerups();
		Assert.True(PmSaveInterface.loadValueBool("powerupsPurchased"));
		SystemInfo.operatingSystem = "iPhone OS 6.1.3";
		// 'iPhone OS 6.1.3' parses to version 6.1.3.
		Assert.Equal(new System.Version(6, 1, 3), Main.getiOSVersion());
	}

	[Fact]
	public void saveInterfaceKeepsEachKindOfValue()
	{
		Assert.False(PmSaveInterface.keyExistsBool("flag"));
		PmSaveInterface.saveValue("text", "words");
		PmSaveInterface.saveValue("count", 7);
		PmSaveInterface.saveValue("ratio", 2.5f);
		PmSaveInterface.saveValue("flag", false);
		Assert.Equal("words", PmSaveInterface.loadValueString("text"));
		Assert.Equal(7, PmSaveInterface.loadValueInt("count"));
		Assert.Equal(2.5f, PmSaveInterface.loadValueFloat("ratio"));
		Assert.False(PmSaveInterface.loadValueBool("flag"));
		// Saving false must still make the key exist, so existence and value are checked
		// separately.
		Assert.True(PmSaveInterface.keyExistsBool("flag"));
		PmSaveInterface.saveValue("flag", true);
		Assert.True(PmSaveInterface.loadValueBool("flag"));
	}

	[Fact]
	public void deviceInfoGivesTheUISizesForAFourThreeAndAWideScreen()
	{
		World.boot();
		// The UI is 1024 by 768, and the size is 384, which is half the UI height.
		Assert.Equal(384f, PmDeviceInfo.uiOrthographicSize, 3);
		Assert.Equal(384f, World.get<Camera>(game(), "m_uiCamera").orthographicSize, 3);
		Assert.Equal((1024, 768), (PmDeviceInfo.screenWidthUI, PmDeviceInfo.screenHeightUI));

		Screen.width = 1136;
		Screen.height = 640;
		// A new PmDeviceInfo recomputes the sizes for 1136 by 640: the UI is 960 by 640, and the
		// size is 320 × 1024 / 960, about 341.33.
		new GameObject("Device").AddComponent<PmDeviceInfo>();
		Assert.Equal(320f * 1024f / 960f, PmDeviceInfo.uiOrthographicSize, 3);
		Assert.Equal((960, 640), (PmDeviceInfo.screenWidthUI, PmDeviceInfo.screenHeightUI));
	}

	[Fact]
	public void appSuspensionSendsOneSuspendAndOneResumePerChange()
	{
		World.boot();
		int suspends = 0;
		int resumes = 0;
		AppSuspension.suspendingAppEvent += () => suspends++;
		AppSuspension.resumingAppEvent += () => resumes++;
		Player.sendApplicationFocus(false);
		Player.sendApplicationPause(true);
		// Losing focus and then pausing give one suspend in total, not two.
		Assert.Equal((1, 0), (suspends, resumes));
		Player.sendApplicationPause(false);
		Player.sendApplicationFocus(true);
		Assert.Equal((1, 1), (suspends, resumes));
		Player.sendApplicationPause(true);
		Assert.Equal((2, 1), (suspends, resumes));
	}
}
