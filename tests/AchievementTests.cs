/*
 * Exercises LocalAchievements. Each test plays a round by setting BattleScene's static mode and
 * player list, then calling the round-start and game-end tracker hooks. It then checks two things:
 * the state saved through PmSaveInterface, and the progress the Social stub recorded. Event-driven
 * achievements go through EventManager.dispatchEvent instead. A separate check call then moves
 * locally completed entries on to the reported state.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementTests
{
	class TestCharacter : ICharacter
	{
		public int id;
		public bool human;
		public int points;
		public bool helmet;

		public bool isHuman() { return human; }
		public bool getHelmet() { return helmet; }
		public int getPlayerId() { return id; }
		public int getPoints() { return points; }
	}

	/// <summary>
	/// xUnit builds a new instance for every test, so World.reset here gives each test fresh
	/// statics and saves.
	/// </summary>
	public AchievementTests()
	{
		World.reset();
	}

	static TestCharacter player(int _id, bool _human, int _points = 0, bool _helmet = false)
	{
		return new TestCharacter { id = _id, human = _human, points = _points, helmet = _helmet };
	}

	// A round as the battle would report it: m_players by id, the results winner first.
	static void playRound(Modes _mode, params TestCharacter[] _results)
	{
		BattleScene.m_currentMode = _mode;
		// m_players is sorted by id, while the list passed to game end keeps the given order. For
		// example, player(1) then player(0) reaches the trackers winner first but sits second in
		// m_players.
		BattleScene.m_players = _results.OrderBy(c => c.id).Cast<ICharacter>().ToList();
		LocalAchievements.updateAchievementTrackersAtGamePlayRoundStart();
		LocalAchievements.updateAchievementTrackersAtGameEnd(new ArrayList(_results));
	}

	static string[] activeIds()
	{
		return MonoSingleton<LocalAchievements>.m_instance.activeAchievements.Select(a => a.id).ToArray();
	}

	static bool reported(string _id)
	{
		// A report counts only when the stub saw it and the save reached CompletedRemoteReported,
		// so a CompletedLocal entry is not enough.
		return Social.reportedProgress.ContainsKey(_id) && PmSaveInterface.loadValueInt(_id) == (int)AchievementState.CompletedRemoteReported;
	}

	[Theory]
	[InlineData(false, 1)]
	[InlineData(true, 6)]
	public void startLoadsTheAchievementsAndSignsIn(bool _fullGame, int _soloWins)
	{
		Main.IS_FULL_GAME = _fullGame;
		// The game type is saved before World.boot. The expected lists differ by mode: one
		// WinSoloGame entry in the trial, six in the full game.
		Main.saveGameTypeSetting();
		World.boot();
		Assert.True(LocalAchievements.isAuthenticated());
		Assert.Contains("HearWilhelmScream", activeIds());
		Assert.Equal(_soloWins, activeIds().Count(id => id.StartsWith("WinSoloGame")));
	}

	[Fact]
	public void soloWinInOriginalIsSavedAndReported()
	{
		World.boot();
		playRound(Modes.Original, player(1, true, 3000), player(0, false, 1000));
		Assert.True(reported("WinSoloGameOriginal"));
		Assert.False(Social.reportedProgress.ContainsKey("WinSoloGamePhantom"));
		Assert.False(reported("PlayMultiplayerGame"));
	}

	[Fact]
	public void trialKeepsOtherModesLocked()
	{
		World.boot();
		// No full-game setting is made, so only Original's solo win is active, and a Phantom win
		// reports and unlocks nothing.
		playRound(Modes.Phantom, player(0, true, 3000), player(1, false, 1000));
		Assert.False(Social.reportedProgress.ContainsKey("WinSoloGamePhantom"));
		Assert.DoesNotContain("WinSoloGamePhantom", activeIds());
	}

	[Theory]
	[InlineData(4000, true)]
	[InlineData(3999, false)]
	public void winByExactly1000(int _secondPoints, bool _completes)
	{
		World.boot();
		// A 5000 win over 4000 is a margin of exactly 1000 and completes. Against 3999 the margin
		// is 1001 and it does not. The third player's 10 points play no part.
		playRound(Modes.Original, player(0, true, 5000), player(1, false, _secondPoints), player(2, false, 10));
		Assert.Equal(_completes, reported("WinByMinorDifference"));
	}

	[Theory]
	[InlineData(true, true)]
	[InlineData(false, false)]
	public void helmetedHumanWinnerIsUnderdog(bool _helmet, bool _completes)
	{
		World.boot();
		// Both players wear helmets; the result follows only the human winner's helmet.
		playRound(Modes.Original, player(1, true, 3000, _helmet), player(0, false, 1000, true));
		Assert.Equal(_completes, reported("WinAsUnderdog"));
	}

	[Fact]
	public void wilhelmScreamCompletesLocallyThenReports()
	{
		World.boot();
		// The event only saves CompletedLocal. The report, with progress 100, waits for the next
		// checkAndUpdateAchievements.
		EventManager.dispatchEvent(TLEventType.Achievement, "WilhelmScreamed");
		Assert.Equal((int)AchievementState.CompletedLocal, PmSaveInterface.loadValueInt("HearWilhelmScream"));
		Assert.False(Social.reportedProgress.ContainsKey("HearWilhelmScream"));
		LocalAchievements.checkAndUpdateAchievements();
		Assert.True(reported("HearWilhelmScream"));
		Assert.Equal(100, Social.reportedProgress["HearWilhelmScream"]);
	}

	[Fact]
	public void twoHumansFinishingPlayedMultiplayer()
	{
		World.boot();
		// A second human finishing makes this multiplayer, so the human's win does not count as a
		// solo win.
		playRound(Modes.Original, player(0, true, 3000), player(1, true, 1000), player(2, false, 0));
		Assert.True(reported("PlayMultiplayerGame"));
		Assert.False(reported("WinSoloGameOriginal"));
	}

	[Fact]
	public void localCompletionIsReportedAtNextStart()
	{
		// A CompletedLocal left in the save is reported during boot, and the entry drops out of
		// the active list.
		PmSaveInterface.saveValue("WinAsUnderdog", (int)AchievementState.CompletedLocal);
		World.boot();
		Assert.True(reported("WinAsUnderdog"));
		Assert.DoesNotContain("WinAsUnderdog", activeIds());
	}

	[Fact]
	public void gameCenterOpensTheAchievementsView()
	{
		World.boot();
		EventManager.dispatchEvent(TLEventType.Scene, "GameCenter");
		Assert.Contains("Social.ShowAchievementsUI", World.output);
	}
}
