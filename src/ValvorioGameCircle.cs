/*
 * Tracks GameCircle's service status and whether the local player is signed in. authenticate does
 * nothing when already authenticated or while initializing, and calls initialize when
 * uninitialized or unavailable. Otherwise it shows the GameCircle overlay and checks the player
 * again on app resume. Once the service reports ready, the profile, leaderboard and achievement
 * clients are initialized, popups are set to bottom centre and the local player's profile is
 * requested. The answer sets isAuthenticated and passes it to LocalAchievements.
 */
using UnityEngine;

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
		// Both service handlers unsubscribe both events, so only the first service answer is
		// handled.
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
		// A null profile is handled as a failed request.
		if(_profile == null) {
			userRequestFailedHandler("null profile");
			return;
		}
		isAuthenticated = true;
		LocalAchievements.authenticationCallback(isAuthenticated);
		// A signed-in player is checked again after each app resume.
		AppSuspension.resumingAppEvent += checkAuthenticationAfterResumeHandler;
	}
	
	private static void checkAuthenticationAfterResumeHandler()
	{
		// Re-subscribes both, since whichever answer comes removes both handlers.
		AGSProfilesClient.PlayerAliasFailedEvent += userRequestFailedHandler;
		AGSProfilesClient.PlayerAliasReceivedEvent += userRequestReceivedHandler;
		AGSProfilesClient.RequestLocalPlayerProfile();
	}
}
