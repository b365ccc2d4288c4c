/*
 * Tracks achievements as prefab components that listen for achievement events, record completion
 * locally and report it to the platform's Social service. LocalAchievements keeps only its first
 * instance. At Start it loads the achievement prefabs from the Resources folder, restores each
 * saved state and reports pending completions. It keeps only unfinished achievements in
 * activeAchievements. The gameplay side calls the static round-start and game-end methods, which
 * dispatch GamePlayStarted, SecondPlaceScore and GameEnded. Each achievement reacts in handleEvent
 * and calls markAsLocalComplete, which moves its state from CompletedLocal to
 * CompletedRemoteReported once a report succeeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Base for every achievement: subclasses decide when to call markAsLocalComplete, while this class
/// saves the state under id and reports progress to Social.
/// </summary>
public abstract class Achievement : MonoBehaviour {
	
	/// <summary>
	/// Used both as the save key and as the Social achievement id, so two achievements sharing it
	/// would share one saved state.
	/// </summary>
	public string id = "";

	public AchievementState localState {get;protected set;}

	public abstract double getCurrentPercentage();
	
	public void reportProgress(double _percentage)
	{
		// Any value under 100 sets the in-memory state back to Available; 100 or more marks it
		// CompletedLocal.
		localState = AchievementState.Available;

		if(_percentage >= 100) {
			localState = AchievementState.CompletedLocal;
		}

		// Debug builds and signed-out users skip the report, but the state is still saved, so a
		// CompletedLocal achievement is reported later by loadAchievements or
		// checkAndUpdateAchievements.
		if(Social.localUser.authenticated && !Debug.isDebugBuild) {
			Social.ReportProgress(id, _percentage, reportCallBack);
		}
		saveLocalState();
 	}

	void reportCallBack(bool _reportingWasSuccessful)
	{
		// Only a successful report of a locally completed achievement upgrades it; a failed report
		// leaves CompletedLocal so the next check retries it.
		if(_reportingWasSuccessful && localState == AchievementState.CompletedLocal) {
			localState = AchievementState.CompletedRemoteReported;
			saveLocalState();
		}
  	}

	public void saveLocalState()
	{
		//since we are staying in fully-complete-state, there is no point saving local data anymore
		if(PmSaveInterface.loadValueInt(id) == (int)AchievementState.CompletedRemoteReported) {
			return;
		}
		PmSaveInterface.saveValue(id, (int)localState);
	}
	public virtual void loadLocalState()
	{
		// The stored int is cast straight to the enum, so whatever loadValueInt returns for an
		// unsaved id decides the starting state.
		localState = (AchievementState)PmSaveInterface.loadValueInt(id);
	}
	protected void markAsLocalComplete()
	{
		localState = AchievementState.CompletedLocal;
		saveLocalState();
	}

}

/// <summary>
/// Completes the first time a WilhelmScreamed message arrives; no count is kept.
/// </summary>
public class HearWilhelmScream : Achievement, IListenerDispatcher {

	public HearWilhelmScream() {
	}
	
	public void Awake()
	{
		EventManager.addEventListener(this		, TLEventType.Achievement);
	}

	public override double getCurrentPercentage()
	{
		// All-or-nothing progress: 100 once completed locally or remotely, otherwise 0.
		if(localState == AchievementState.CompletedLocal || localState == AchievementState.CompletedRemoteReported) {
			return 100;
		}
		return 0;
	}
	
	public void handleEvent(int _eventIndex)
	{
		CEvent e = EventManager.m_events[_eventIndex];
		switch (e.m_message) {
		case "WilhelmScreamed":
			markAsLocalComplete();
			break;
		}
	}
}

public class LocalAchievements : MonoSingleton<LocalAchievements> {
	public List<Achievement> activeAchievements;

	public LocalAchievements() {
	}

	/// <summary>
	/// Static so the static checkAndUpdateAchievements can tell whether activeAchievements has been
	/// built.
	/// </summary>
	static bool achievementsLoaded = false;
	public void Awake () {		
		// Later instances destroy their whole GameObject, so only one set of achievement children
		// exists.
		if(m_instance == null) {
			m_instance = this;
		}
		else {
			Destroy(this.gameObject);
			return;
		}
	}

	public void Start()
	{
		// Loads first; a successful authentication callback then destroys and reloads these
		// children.
		loadAchievements();
		authenticate();
	}
	
	public static void checkAndUpdateAchievements()
	{
		if(!achievementsLoaded) {
			return;
		}
		// Entries already upgraded to CompletedRemoteReported stay in the list but are skipped.
		foreach(Achievement a in m_instance.activeAchievements) {
			if(a.localState == AchievementState.CompletedLocal) {
				a.reportProgress(100);
			}
		}
	}
	public static bool isAuthenticated()
	{
		return Social.localUser.authenticated;
	}
	
	public static void authenticate()
	{
		Social.localUser.Authenticate(authenticationCallback);
	}
	
	public static void openAchievementsView()
	{
		// When the user is signed out, this authenticates instead of showing the view; a
		// successful callback reloads achievements but does not open the view.
		if(isAuthenticated()) {
			Social.ShowAchievementsUI();
		}
		else {
			authenticate();
		}
	}
	
	public static void authenticationCallback(bool _authenticationWasSuccessful)
	{
		if(_authenticationWasSuccessful) {
			reloadAchievementsAndReportAllPossible();
		}
	}
	
	public static void updateAchievementTrackersAtGamePlayRoundStart()
	{
		EventManager.dispatchEvent(TLEventType.Achievement, "GamePlayStarted");
	}
	
	/// <summary>
	/// The results are the round's players as ICharacter, the winner first.
	/// </summary>
	public static void updateAchievementTrackersAtGameEnd(System.Collections.ArrayList _orderedResults)
	{
		// SecondPlaceScore is sent before GameEnded and only when there are at least two results;
		// index 0 is read unchecked, so the list must not be empty.
		if(_orderedResults.Count > 1) {
			EventManager.dispatchEvent(TLEventType.Achievement, "SecondPlaceScore", ((ICharacter)_orderedResults[1]).getPoints());
		}
		EventManager.dispatchEvent(TLEventType.Achievement, "GameEnded", ((ICharacter)_orderedResults[0]).getPlayerId());
		checkAndUpdateAchievements();
	}

	private static void reloadAchievementsAndReportAllPossible()
	{
		// Rebuilding re-reads saved states, so every CompletedLocal achievement is reported now
		// that the user is signed in.
		m_instance.destroyChildren();
		m_instance.loadAchievements();
	}
	

	
	void destroyChildren()
	{
		Transform t = this.transform;
		int children = t.GetChildCount();
 		// Unity defers Destroy to the end of the frame, so the child count and indices stay stable
 		// through the loop.
 		for(int i = 0; i < children; i++)
        {
            Destroy(t.GetChild(i).gameObject);
        }
	}
	
	void loadAchievements()
	{
		activeAchievements = new List<Achievement>();
		Object[] allAchievements = Resources.LoadAll("Achievements", typeof(GameObject));
		if(allAchievements == null || allAchievements.Length < 1) {
			return;
		}
		foreach(GameObject go in allAchievements) {
			if(go == null) {
				continue;
			}
			GameObject newAchObj = (GameObject)Instantiate(go);
			// Keeps the prefab name instead of the "(Clone)" suffix Instantiate adds.
			newAchObj.name = go.name;
			newAchObj.transform.parent = this.gameObject.transform;
			
			Achievement a = newAchObj.GetComponent<Achievement>();
			if(a == null) {
				Destroy(newAchObj);
				continue;
			}
			a.loadLocalState();
			// Pending local completions are reported before the filter below.
			if(a.localState == AchievementState.CompletedLocal) {
				a.reportProgress(100);
			}
			// Finished and locked achievements are destroyed, so only those still to be earned
			// listen for events.
			if(a.localState == AchievementState.CompletedRemoteReported || a.localState == AchievementState.Locked) {
				Destroy(a.gameObject);
				continue;
			}
			activeAchievements.Add(a);
		}
		// Unchanged when the folder is empty, since that path returns earlier.
		achievementsLoaded = true;
	}
}

public class PlayMultiplayerGame : Achievement, IListenerDispatcher {

	/// <summary>
	/// Exact match: with the default 2, a round with three humans does not complete it.
	/// </summary>
	public int requiredPlayers = 2;
	public PlayMultiplayerGame() {
	}
	
	public void Awake()
	{
		EventManager.addEventListener(this		, TLEventType.Achievement);
	}
	
	public override double getCurrentPercentage()
	{
		if(localState == AchievementState.CompletedLocal || localState == AchievementState.CompletedRemoteReported) {
			return 100;
		}
		return 0;
	}

	public void handleEvent(int _eventIndex)
	{
		CEvent e = EventManager.m_events[_eventIndex];
		switch (e.m_message) {
		case "GameEnded":
			gameEnded();
			break;
		}
	}

	private void gameEnded()
	{
		// Counts humans when GameEnded arrives; the winner id the event carries is not used.
		int humans = BattleScene.m_players.Where(character => character.isHuman()).Count();
		if(humans == requiredPlayers) {
			markAsLocalComplete();
		}
	}
}

public class WinAsUnderdog : Achievement, IListenerDispatcher {

	/// <summary>
	/// Ids of human players with a helmet at round start, compared with the winner at game end.
	/// </summary>
	private int[] lastRoundStartBullTenorIDs;
	
	//presumes it is set simultaneously with gameEnded
	private int humanWinnerID = -1;

	public WinAsUnderdog() {
	}
	
	public void Awake()
	{
		EventManager.addEventListener(this		, TLEventType.Achievement);
	}
	
	
	public override double getCurrentPercentage()
	{
		if(localState == AchievementState.CompletedLocal || localState == AchievementState.CompletedRemoteReported) {
			return 100;
		}
		return 0;
	}

	public void handleEvent(int _eventIndex)
	{
		CEvent e = EventManager.m_events[_eventIndex];
		switch (e.m_message) {
		case "GamePlayStarted":
			roundStarted();
			break;
		case "GameEnded":
			gameEnded(e.m_int);
			break;
		case "NewGameSetup":
			reset();
			break;
		}
	}
	
	private void roundStarted()
	{
		lastRoundStartBullTenorIDs = BattleScene.m_players.Where(character => character.isHuman() && character.getHelmet()).Select(character => character.getPlayerId()).ToArray();
	}

	private void gameEnded(int _winnerID)
	{
		// A negative id means no winner; a non-human winner leaves any earlier human winner id in
		// place until NewGameSetup.
		if(_winnerID >= 0 && BattleScene.m_players[_winnerID].isHuman()) {
			humanWinnerID = _winnerID;
		}
		checkIfCompleted();
	}
	private void checkIfCompleted()
	{
		if(lastRoundStartBullTenorIDs == null || lastRoundStartBullTenorIDs.Length == 0) {
			return;
		}
		if(humanWinnerID == -1) {
			//no human won the round
			return;
		}
		// For example, recorded ids [0, 2] and winner 2 complete the achievement.
		for(int i = 0; i < lastRoundStartBullTenorIDs.Length; i++) {
			if(lastRoundStartBullTenorIDs[i] == humanWinnerID) {
				markAsLocalComplete();
			}
		}
	}
	
	
	private void reset()
	{
		lastRoundStartBullTenorIDs = null;
		humanWinnerID = -1;
	}
}

public class WinByMinorDifference : Achievement, IListenerDispatcher {

	/// <summary>
	/// Static, so every instance shares one score pair; NewGameSetup clears it.
	/// </summary>
	private static int firstPlaceScore;
	private static int secondPlaceScore;
	private static bool secondPlaceKnown;

	public WinByMinorDifference() {
	}
	
	public void Awake()
	{
		EventManager.addEventListener(this		, TLEventType.Achievement);
	}
	
	
	public override double getCurrentPercentage()
	{
		if(localState == AchievementState.CompletedLocal || localState == AchievementState.CompletedRemoteReported) {
			return 100;
		}
		return 0;
	}
	
	public void handleEvent(int _eventIndex)
	{
		CEvent e = EventManager.m_events[_eventIndex];
		switch (e.m_message) {
		case "GameEnded":
			checkHighestScore(e.m_int);
			break;
		case "SecondPlaceScore":
			checkSecondPlace(e.m_int);
			break;
		case "NewGameSetup":
			reset();
			break;
		}
	}
	
	private void checkHighestScore(int _winnerID)
	{
		if(_winnerID < 0) {
			return;
		}
		// The winner id indexes BattleScene.m_players directly.
		ICharacter resultingChar = BattleScene.m_players[_winnerID];
		if(resultingChar == null) {
			return;
		}
		// Only a human winner's score is stored; otherwise firstPlaceScore keeps its previous
		// value.
		if(resultingChar.isHuman()) {
			firstPlaceScore = resultingChar.getPoints();
		}
		checkIfComplete();
	}
	private void checkIfComplete()
	{
		// Needs a margin of exactly 1000, e.g. 5000 against 4000. The check runs after either
		// event, so the two may arrive in any order, but only once the second place is known.
		if(secondPlaceKnown && firstPlaceScore == (secondPlaceScore + 1000)) {
			markAsLocalComplete();
		}
	}
	private void checkSecondPlace(int _secondPlaceScore)
	{
		secondPlaceScore = _secondPlaceScore;
		secondPlaceKnown = true;
		checkIfComplete();
	}
	
	private void reset()
	{
		firstPlaceScore = 0;
		secondPlaceScore = 0;
		secondPlaceKnown = false;
	}
}

public class WinSoloGameInMode : Achievement, IListenerDispatcher {

	public Modes requiredMode;

	public WinSoloGameInMode() {
	}
	
	public void Awake()
	{
		EventManager.addEventListener(this		, TLEventType.Achievement);
	}
	
	public override double getCurrentPercentage()
	{
		if(localState == AchievementState.CompletedLocal || localState == AchievementState.CompletedRemoteReported) {
			return 100;
		}
		return 0;
	}
	
	public void handleEvent(int _eventIndex)
	{
		CEvent e = EventManager.m_events[_eventIndex];
		switch (e.m_message) {
		case "GameEnded":
			gameEnded(e.m_int);
			break;
		}
	}
	
	private void gameEnded(int _winningPlayerID)
	{
		// A win counts only for a human winner, with exactly one human in the round, in
		// requiredMode.
		int humans = BattleScene.m_players.Where(character => character.isHuman()).Count();
		if(_winningPlayerID < 0) {
			return; //and -1 winner is a draw, so who cares
		}
		if(BattleScene.m_players[_winningPlayerID].isHuman() && humans == 1 && BattleScene.m_currentMode == requiredMode) {
			markAsLocalComplete();
		}
	}
}
