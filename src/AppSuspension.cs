/*
 * Turns Unity's focus and pause callbacks into single suspend and resume events. Both callbacks
 * can report the same change, so appIsActive records the current state and an event fires only
 * when that state actually flips. Each event is raised only if it has subscribers.
 */
using UnityEngine;

public class AppSuspension : MonoBehaviour
{
	public static event System.Action suspendingAppEvent;
	public static event System.Action resumingAppEvent;
	
	private bool appIsActive = true;
	
	private void OnApplicationFocus(bool _hasFocus)
	{
		if (_hasFocus)
			backInApp();
		else
			leavingApp();
	}
	
	private void OnApplicationPause(bool _paused)
	{
		if (_paused)
			leavingApp();
		else
			backInApp();
	}
	
	private void leavingApp()
	{
		if (appIsActive == false)
			return;
		
		appIsActive = false;
		
		if (suspendingAppEvent != null)
			suspendingAppEvent();
	}
	
	private void backInApp()
	{
		if (appIsActive == true)
			return;
		
		appIsActive = true;
		
		if (resumingAppEvent != null)
			resumingAppEvent();
	}
}
