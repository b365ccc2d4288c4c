/*
 * Boots as a later launch, with both launch prefs set before World.boot in the constructor. It
 * then checks the title music fade and where the level list places the Facebook and credits
 * buttons. MenuScene is reached through private fields via World.get.
 */
using UnityEngine;
using Xunit;

public class MenuSlipTests
{
	public MenuSlipTests()
	{
		World.reset();
		PlayerPrefs.SetInt("EverLaunchedVersion15", 1);
		PlayerPrefs.SetInt("launchedBefore", 1);
		World.boot();
	}

	private static MenuScene menu()
	{
		return World.get<MenuScene>(World.get<BashGame>(GameObject.Find("Main").GetComponent<Main>(), "m_game"), "m_menuScene");
	}

	[Fact]
	public void titleMusicFadeStopsAtFullVolume()
	{
		AudioSource music = GameObject.Find("Main").GetComponent<AudioSource>();
		World.frames(150);
		Assert.Equal(1f, music.volume);
		music.volume = 0.5f;
		World.frames(10);
		// Once full volume is reached, the fade no longer drives the volume, so a volume set
		// afterwards stays.
		Assert.Equal(0.5f, music.volume);
	}

	[Fact]
	public void firstLevelListOfALaterLaunchShowsFacebookAndCredits()
	{
		World.frames(30);
		MenuScene scene = menu();
		Assert.IsType<SlidingMenuState>(World.get<StateMachine>(scene, "m_UIstateMachine").getCurrentState());
		Assert.Equal(MenuUILayout.facebookButtonPosition, scene.entityEngine.getEntityPosition(World.get<FaceCreditsButton>(scene, "m_facebookButton").entityId));
		Assert.Equal(MenuUILayout.creditsButtonPosition, scene.entityEngine.getEntityPosition(World.get<FaceCreditsButton>(scene, "m_creditsButton").entityId));
	}
}
