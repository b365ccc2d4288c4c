using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Each achievement keeps its state in local saves under its id, so the id must be unique among
/// achievements.
/// </summary>
public abstract class Achievement : MonoBehaviour {
	
	public string id = "";

	public AchievementState localState {get;protected set;}

	public abstract double getCurrentPercentage();
	
	/// <summary>
	/// The state is reset to Available and raised to CompletedLocal only at 100 or more. A lower
	/// value can therefore overwrite a local completion unless the save check below blocks it.
	/// </summary>
	public void reportProgress(double _percentage)
	{
		localState = AchievementState.Available;

		if(_percentage >= 100) {
			localState = AchievementState.CompletedLocal;
		}

		// The report goes to game services only when signed in and not in a debug build. The local
		// save happens in every case.
		if(Social.localUser.authenticated && !Debug.isDebugBuild) {
			Social.ReportProgress(id, _percentage, reportCallBack);
		}
		saveLocalState();
 	}

	/// <summary>
	/// A successful callback only upgrades CompletedLocal. Partial progress keeps its state.
	/// </summary>
	void reportCallBack(bool _reportingWasSuccessful)
	{
		if(_reportingWasSuccessful && localState == AchievementState.CompletedLocal) {
			localState = AchievementState.CompletedRemoteReported;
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
		localState = (AchievementState)PmSaveInterface.loadValueInt(id);
	}
	/// <summary>
	/// This saves only. Reporting to game services happens when loadAchievements sees
	/// CompletedLocal.
	/// </summary>
	protected void markAsLocalComplete()
	{
		localState = AchievementState.CompletedLocal;
		saveLocalState();
	}

}

public class HearWilhelmScream : Achievement, IListenerDispatcher {

	public HearWilhelmScream() {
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

	static bool achievementsLoaded = false;
	public void Awake () {		
		// The first instance wins, and any later copy destroys its whole game object.
		if(MonoSingleton<LocalAchievements>.m_instance == null) {
			MonoSingleton<LocalAchievements>.m_instance = this;
		}
		else {
			Destroy(this.gameObject);
			return;
		}
	}
	
	public static void checkAndUpdateAchievements()
	{
	}
	public static bool isAuthenticated()
	{
		return false;
	}
	
	public static void authenticate()
	{
	}
	
	public static void openAchievementsView()
	{
	}
	
	public static void authenticationCallback(bool _authenticationWasSuccessful)
	{
	}
	
	public static void updateAchievementTrackersAtGamePlayRoundStart()
	{
	}
	
	public static void updateAchievementTrackersAtGameEnd(System.Collections.ArrayList _orderedResults)
	{
	}

	private static void reloadAchievementsAndReportAllPossible()
	{
	}
	

	
	void destroyChildren()
	{
		Transform t = this.transform;
		int children = t.GetChildCount();
 		// The child count is read once. Destroy is deferred to the end of the frame, so indices
 		// stay valid during the loop.
 		for(int i = 0; i < children; i++)
        {
            Destroy(t.GetChild(i).gameObject);
        }
	}
	
	void loadAchievements()
	{
		activeAchievements = new List<Achievement>();
		// Prefabs without an Achievement component are destroyed.
		Object[] allAchievements = Resources.LoadAll("Achievements", typeof(GameObject));
		if(allAchievements == null || allAchievements.Length < 1) {
			return;
		}
		foreach(GameObject go in allAchievements) {
			if(go == null) {
				continue;
			}
			GameObject newAchObj = (GameObject)Instantiate(go);
			newAchObj.name = go.name;
			newAchObj.transform.parent = this.gameObject.transform;
			
			Achievement a = newAchObj.GetComponent<Achievement>();
			if(a == null) {
				Destroy(newAchObj);
				continue;
			}
			a.loadLocalState();
			// Local completions are re-reported on every load. The remote callback may arrive
			// later, so the achievement can still be kept as active for this session.
			if(a.localState == AchievementState.CompletedLocal) {
				a.reportProgress(100);
			}
			// Already reported or Locked achievements do not need tracking.
			if(a.localState == AchievementState.CompletedRemoteReported || a.localState == AchievementState.Locked) {
				Destroy(a.gameObject);
				continue;
			}
			activeAchievements.Add(a);
		}
		achievementsLoaded = true;
	}
}

public class PlayMultiplayerGame : Achievement, IListenerDispatcher {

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
		// The match must be exact. For example, with requiredPlayers 2, a game with 3 humans does
		// not count.
		int humans = BattleScene.m_players.Where(character => { ICharacter resicharacter = (ICharacter)character; return resicharacter.isHuman(); }).Count();
		if(humans == requiredPlayers) {
			markAsLocalComplete();
		}
	}
}

public static class ValvorioGameCircle {
	
	private static GameObject managerObjectInstance = null;
	
	public static GameCircleStatus status { get; private set; }
	public static bool isAuthenticated { get; private set; }

	public static void initialize()
	{
	}
	
	public static void authenticate()
	{
		if(isAuthenticated) {
			return;
		}
		// A second init is skipped while initializing. Uninitialized or unavailable services get
		// initialized. A ready service shows the overlay and rechecks the profile on resume.
		switch(status) {
			case GameCircleStatus.Initializing:
			//we dont want to execute multiple inits, since androids native sdk might conflict
			return;
			//gamecircle is NOT inited already
			case GameCircleStatus.Uninitialized:
			case GameCircleStatus.Unavailable:
			initialize();
			return;
			default:
			AppSuspension.resumingAppEvent += checkAuthenticationAfterResumeHandler;
			AGSClient.ShowGameCircleOverlay();
			return;
		}
		
		
	}
	private static void serviceNotReadyHandler(string _errorMessage)
	{
		// Each handler unsubscribes both, so only the first of ready or not-ready is handled,
		// once.
		AGSClient.ServiceReadyEvent -= serviceReadyHandler;
		AGSClient.ServiceNotReadyEvent -= serviceNotReadyHandler;
		status = GameCircleStatus.Unavailable;
	}
	private static void serviceReadyHandler()
	{
		AGSClient.ServiceReadyEvent -= serviceReadyHandler;
		AGSClient.ServiceNotReadyEvent -= serviceNotReadyHandler;
		AGSProfilesClient.Initialize();
		AGSLeaderboardsClient.Initialize();
		AGSAchievementsClient.Initialize();
		AGSClient.SetPopUpEnabled (true);
		AGSClient.SetPopUpLocation(GameCirclePopupLocation.BOTTOM_CENTER);
		status = GameCircleStatus.Ready;
		AGSProfilesClient.PlayerAliasFailedEvent += userRequestFailedHandler;
		AGSProfilesClient.PlayerAliasReceivedEvent += userRequestReceivedHandler;
		AGSProfilesClient.RequestLocalPlayerProfile();
	}
	private static void userRequestFailedHandler(string _errorMessage)
	{
		AGSProfilesClient.PlayerAliasFailedEvent -= userRequestFailedHandler;
		AGSProfilesClient.PlayerAliasReceivedEvent -= userRequestReceivedHandler;
		isAuthenticated = false;
		LocalAchievements.authenticationCallback(isAuthenticated);
	}
	private static void userRequestReceivedHandler(AGSProfile _profile)
	{
		AGSProfilesClient.PlayerAliasFailedEvent -= userRequestFailedHandler;
		AGSProfilesClient.PlayerAliasReceivedEvent -= userRequestReceivedHandler;
		// A null profile counts as a failed sign-in.
		if(_profile == null) {
			userRequestFailedHandler("null profile");
			return;
		}
		isAuthenticated = true;
		LocalAchievements.authenticationCallback(isAuthenticated);
		// After sign-in, each resume asks for the profile again, so a sign-out in the overlay is
		// noticed.
		AppSuspension.resumingAppEvent += checkAuthenticationAfterResumeHandler;
	}
	
	private static void checkAuthenticationAfterResumeHandler()
	{
		// Subscribing happens before the request so a fast reply is not missed.
		AGSProfilesClient.PlayerAliasFailedEvent += userRequestFailedHandler;
		AGSProfilesClient.PlayerAliasReceivedEvent += userRequestReceivedHandler;
		AGSProfilesClient.RequestLocalPlayerProfile();
	}
}

public class WinAsUnderdog : Achievement, IListenerDispatcher {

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
		// Records the player ids of humans wearing a helmet when the round starts.
		lastRoundStartBullTenorIDs = BattleScene.m_players.Where(character => { ICharacter resicharacter = (ICharacter)character; return resicharacter.isHuman() && resicharacter.getHelmet(); }).Select<ICharacter, int>(character => { ICharacter resicharacter = (ICharacter)character; return resicharacter.getPlayerId(); }).ToArray<int>();
	}

	private void gameEnded(int _winnerID)
	{
		// A negative id means no winner. Only a human winner is recorded, and it stays until
		// NewGameSetup.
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
	/// These are static, so all instances share the two scores.
	/// </summary>
	private static int firstPlaceScore;
	private static int secondPlaceScore;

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
		ICharacter resultingChar = (ICharacter)BattleScene.m_players[_winnerID];
		if(resultingChar == null) {
			return;
		}
		if(resultingChar.isHuman()) {
			firstPlaceScore = resultingChar.getPoints();
		}
		checkIfComplete();
	}
	private void checkIfComplete()
	{
		// Needs a margin of exactly 1000, e.g. 5000 against 4000. The check runs after either
		// event, so the two may arrive in any order.
		if(firstPlaceScore == (secondPlaceScore + 1000)) {
			markAsLocalComplete();
		}
	}
	private void checkSecondPlace(int _secondPlaceScore)
	{
		secondPlaceScore = _secondPlaceScore;
		checkIfComplete();
	}
	
	private void reset()
	{
		firstPlaceScore = 0;
		secondPlaceScore = 0;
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
		int humans = BattleScene.m_players.Where(character => { ICharacter resicharacter = (ICharacter)character; return resicharacter.isHuman(); }).Count();
		if(_winningPlayerID < 0) {
			return; //and -1 winner is a draw, so who cares
		}
		// Needs a human winner, exactly one human in the game, and the required mode.
		if(BattleScene.m_players[_winningPlayerID].isHuman() && humans == 1 && BattleScene.m_currentMode == requiredMode) {
			markAsLocalComplete();
		}
	}
}
