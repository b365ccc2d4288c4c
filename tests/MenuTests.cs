/*
 * Drives the menu as a player would. Taps and drags go to screen pixels, and World.frames lets the
 * transitions run. Private state such as the UI state machine, the level list and the frame's
 * texts is read with World.get by field name. The test class itself listens to Scene events, so
 * the messages it records show when a mode was started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TLUtilities;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu's screens, the level list and the purchase, through MenuScene as BashGame loads it.
/// Screen pixels: cards at y 324, the centred one at x 512, the next one right at x 992.
/// </summary>
public class MenuTests : IListenerDispatcher
{
	private List<string> m_scene = new List<string>();

	public MenuTests()
	{
		World.reset();
	}

	void IListenerDispatcher.handleEvent(int _eventIndex)
	{
		// Only messages are recorded; the tests look for "to setup".
		m_scene.Add(EventManager.m_events[_eventIndex].m_message);
	}

	private static MenuScene menu()
	{
		return World.get<MenuScene>(World.get<BashGame>(GameObject.Find("Main").GetComponent<Main>(), "m_game"), "m_menuScene");
	}

	private static IState state()
	{
		return World.get<StateMachine>(menu(), "m_UIstateMachine").getCurrentState();
	}

	private static List<ListCard> cards()
	{
		return World.get<List<ListCard>>(World.get<SlidingMenuState>(menu(), "m_slidingState").m_levelList, "m_items");
	}

	private static string texts()
	{
		MenuStateFrame frame = World.get<MenuStateFrame>(state(), "m_frame");
		// Every text shown by the current state's frame, joined with '|' for Contains checks.
		return string.Join("|", World.get<Dictionary<int, string>>(frame, "m_texts").Values);
	}

	// Starts at the level list (not the first launch), listening to the Scene events.
	private void bootAtList(bool _launchedBefore = false)
	{
		PlayerPrefs.SetInt("EverLaunchedVersion15", 1);
		// A set EverLaunchedVersion15 skips the first-launch slides. The credits and Facebook
		// tests also need launchedBefore.
		PlayerPrefs.SetInt("launchedBefore", _launchedBefore ? 1 : 0);
		World.boot();
		World.frames(20);
		// Listening starts after boot and 20 frames, so Scene events raised during boot are not
		// recorded.
		EventManager.addEventListener(this, TLEventType.Scene);
		Assert.IsType<SlidingMenuState>(state());
	}

	private static void tapCard(int _stepsRight)
	{
		for (int i = 0; i < _stepsRight; i++)
		{
			// Each tap on the card right of centre (x 992) moves the list one step. The centred
			// card at x 512 is tapped last.
			Program.tap(992, 324);
			World.frames(20);
		}
		Program.tap(512, 324);
		World.frames(30);
	}

	private static void openOfferAndBuy()
	{
		menu().customBriefingSelected();
		World.frames(20);
		Assert.Contains("Get the full game", texts());
		Program.tap(512, 194);
		World.frames(5);
	}

	[Fact]
	public void firstLaunchShowsTheBriefingSlidesThenTheLevelList()
	{
		World.boot();
		World.frames(20);
		Assert.IsType<BriefingState>(state());
		Assert.Equal(TextStrings.briefingSlides[0], texts());
		// Each tap on the briefing moves on one slide, and the second tap leaves for the level
		// list.
		Program.tap(300, 300);
		Assert.Equal(TextStrings.briefingSlides[1], texts());
		Program.tap(300, 300);
		World.frames(20);
		Assert.IsType<SlidingMenuState>(state());
		Assert.Equal(1, PlayerPrefs.GetInt("EverLaunchedVersion15"));
	}

	[Fact]
	public void creditsButtonShowsTheCreditsAndExitGoesBack()
	{
		bootAtList(true);
		Program.tap(952, 694);
		World.frames(20);
		Assert.IsType<CreditsState>(state());
		string shown = texts();
		foreach (string text in new[] { TextStrings.creditsHeading, TextStrings.creditsNamesProgramming, TextStrings.creditsTitleProducer, TextStrings.creditsNamesDesign, TextStrings.smallPrint })
		{
			Assert.Contains(text, shown);
		}
		Program.tap(942, 644);
		World.frames(20);
		Assert.IsType<SlidingMenuState>(state());
	}

	[Fact]
	public void trialListLocksAllButOriginalAndTodaysModeAndEndsWithTheBuyCard()
	{
		bootAtList();
		List<ListCard> list = cards();
		Assert.Equal(8, list.Count);
		Assert.IsType<BriefingCard>(list[0]);
		Assert.IsType<BuyFullGameCard>(list[7]);
		Assert.False(list[1].locked);
		// The trial list is a briefing card, six modes and a buy card. It should hold four locked
		// cards, five on a Monday, with the Original card open.
		Assert.Equal(DateTime.Now.DayOfWeek == DayOfWeek.Monday ? 5 : 4, list.Count(c => c.locked));
		Assert.All(list, c => Assert.True(c.spriteId >= 0));
	}

	[Fact]
	public void fullGameListHasEveryModeOpenAndNoBuyCard()
	{
		PlayerPrefs.SetInt("IsFullGame", 1);
		bootAtList();
		List<ListCard> list = cards();
		// In the full game the buy card is dropped, leaving seven cards.
		Assert.Equal(7, list.Count);
		Assert.DoesNotContain(list, c => c.locked || c is BuyFullGameCard);
	}

	[Fact]
	public void tappingAnOpenCardStartsItsMode()
	{
		bootAtList();
		BattleScene.m_currentMode = Modes.Jarlsberg;
		// A drag of a bit more than one card snaps to the next card (Original)
		Program.drag(800, 324, 300, 324);
		World.frames(20);
		tapCard(0);
		Assert.Equal(Modes.Original, BattleScene.m_currentMode);
		Assert.Contains("to setup", m_scene);
	}

	[Fact]
	public void aLockedCardOpensTheOffer()
	{
		bootAtList();
		// Two steps, or three on a Tuesday, so that the centred card is a locked one.
		tapCard(DateTime.Now.DayOfWeek == DayOfWeek.Tuesday ? 3 : 2);
		Assert.IsType<CustomBriefingState>(state());
		Assert.Contains("opens\nin the full game", texts());
		Assert.DoesNotContain("to setup", m_scene);
	}

	[Fact]
	public void anUnpaidPurchaseFailsAndTheNextTapGoesBack()
	{
		bootAtList();
		openOfferAndBuy();
		// An unpaid purchase keeps the offer screen up with the failure text. The next tap
		// anywhere returns to the list, with the trial and its eight cards unchanged.
		Assert.StartsWith("Purchase failed.\n\nPayment not completed", texts());
		Assert.IsType<CustomBriefingState>(state());
		Program.tap(300, 300);
		World.frames(20);
		Assert.IsType<SlidingMenuState>(state());
		Assert.False(Main.IS_FULL_GAME);
		Assert.Equal(0, PlayerPrefs.GetInt("IsFullGame"));
		Assert.Equal(8, cards().Count);
	}

	[Fact]
	public void aPaidPurchaseMakesAndSavesTheFullGame()
	{
		bootAtList();
		// The product is marked paid before buying, so the purchase succeeds and the list is
		// rebuilt with every card open.
		GoogleIAB.markPaid("valvorio.opera.fullgame");
		openOfferAndBuy();
		Assert.True(Main.IS_FULL_GAME);
		Assert.Equal(1, PlayerPrefs.GetInt("IsFullGame"));
		World.frames(20);
		Assert.IsType<SlidingMenuState>(state());
		Assert.Equal(7, cards().Count);
		Assert.DoesNotContain(cards(), c => c.locked);
	}

	[Fact]
	public void theTrialNagsOnTheReturnAndOffersContinueAfterAWait()
	{
		bootAtList();
		tapCard(1);
		Assert.Contains("to setup", m_scene);
		EventManager.dispatchEvent(TLEventType.Scene, "back");
		World.frames(20);
		Assert.IsType<CustomBriefingState>(state());
		Assert.Contains("Enjoying the opera?", texts());
		Assert.DoesNotContain("CONTINUE", texts());
		// CONTINUE is not offered at first; it appears only after the wait, and the tap at y 89
		// takes it.
		World.frames(180);
		Assert.Contains("CONTINUE", texts());
		Program.tap(512, 89);
		World.frames(20);
		Assert.IsType<SlidingMenuState>(state());
	}

	[Fact]
	public void theTipJarShowsAndItsExitGoesBack()
	{
		bootAtList();
		menu().tipJarStateSelected();
		World.frames(20);
		Assert.IsType<TipJarState>(state());
		// An id other than -1 shows that the tip jar created its background entity.
		Assert.NotEqual(-1, World.get<int>(state(), "backgroundEntityID"));
		Program.tap(512, 384);
		World.frames(20);
		Assert.IsType<SlidingMenuState>(state());
	}

	[Fact]
	public void exitCampaignMenuStartsOriginal()
	{
		bootAtList();
		BattleScene.m_currentMode = Modes.Jarlsberg;
		// This State event starts the Original mode from any mode, just as tapping its card would.
		EventManager.dispatchEvent(TLEventType.State, "exitCampaignMenu");
		World.frames(30);
		Assert.Equal(Modes.Original, BattleScene.m_currentMode);
		Assert.Contains("to setup", m_scene);
	}

	[Fact]
	public void facebookOpensThePageAndRemembersTheVisit()
	{
		bootAtList(true);
		Program.tap(72, 684);
		Assert.Contains("OpenURL: https://", World.output);
		// The tap both opens the page and saves FBvisited as 1.
		Assert.Equal(1, PlayerPrefs.GetInt("FBvisited"));
	}
}
