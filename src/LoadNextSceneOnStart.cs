/*
 * Advances to the next scene in build order once this scene starts. On devices reporting less than
 * 200 MB of system memory, it first shows an Android alert and loads only when the user taps or
 * cancels it. Otherwise it waits 0.2 seconds in a coroutine.
 */
using UnityEngine;
using System.Collections;

public class LoadNextSceneOnStart : MonoBehaviour
{
	private const int CRITICAL_MEMORY_LIMIT = 200;
	
	private void Start()
	{
		int systemMemory = SystemInfo.systemMemorySize;
		if (systemMemory < CRITICAL_MEMORY_LIMIT)
		{
			EtceteraAndroidManager.alertButtonClickedEvent += releaseWait;
			EtceteraAndroidManager.alertCancelledEvent += releaseWait;
			EtceteraAndroid.showAlert("Warning!", "Device memory very low; game might not start - " + systemMemory, "OK");
		}
		else
		{
			StartCoroutine(delayedLoad());
		}
	}
	
	/// <summary>
	/// Matches the string signature that the alert events expect; the button name is ignored.
	/// </summary>
	private void releaseWait(string _buttonName)
	{
		releaseWait();
	}
	
	private void releaseWait()
	{
		// Both handlers are removed so a later alert cannot load another level, and any pending
		// delayedLoad is stopped so the scene is not loaded twice.
		EtceteraAndroidManager.alertButtonClickedEvent -= releaseWait;
		EtceteraAndroidManager.alertCancelledEvent -= releaseWait;
		StopAllCoroutines();
		
		Application.LoadLevel(Application.loadedLevel + 1);
	}
	
	private IEnumerator delayedLoad()
	{
		yield return new WaitForSeconds(0.2f);
		Application.LoadLevel(Application.loadedLevel + 1);
	}
}
