/*
 * Sets the battle's device parameters, builds an orthographic UI camera, creates one battle scene
 * shared by every menu scene, and shows the menu. initialize must run before update or
 * fixedUpdate, which forward to the current menu scene.
 */
using UnityEngine;

/// <summary>
/// The game's start: the device parameters, the UI camera, the battle's shared state and the menu.
/// </summary>
public class BashGame : IListenerDispatcher
{
	private Main p_main;
	private Camera m_uiCamera;
	private BattleScene m_battleScene;
	private MenuScene m_menuScene;

	public BashGame(Main _main)
	{
		p_main = _main;
	}

	public void initialize()
	{
		// An 800x480 screen gives 0.5 (800 < 1024), and 1024x768 gives 1. A 16:9 camera (1.78)
		// sets the aspect flag and a 4:3 one (1.33) does not.
		BattleParams.SCREENSIZE_MULTIPLIER = (Mathf.Max(Screen.width, Screen.height) < 1024) ? 0.5f : 1f;
		BattleParams.IPHONE_ASPECT_RATIO = Camera.main.aspect > 1.6f;
		BattleParams.LOW_END_SOUND = PmDeviceInfo.memoryCapacity < PmDeviceInfo.QUALITY_LOWEST_MEM_LIMIT;

		GameObject cameraObject = new GameObject("UICamera");
		m_uiCamera = cameraObject.AddComponent<Camera>();
		m_uiCamera.orthographic = true;
		m_uiCamera.orthographicSize = PmDeviceInfo.uiOrthographicSize;
		cameraObject.transform.position = new Vector3(0f, 0f, -10f);
		PmDeviceInfo.calculateWorldPixelsAfterCameraOrthoSizeIsSetup(m_uiCamera);

		m_battleScene = new BattleScene(m_uiCamera);
		EventManager.addEventListener(this, TLEventType.Scene);
		loadMenu();
	}

	private void loadMenu()
	{
		m_menuScene = new MenuScene(m_battleScene, m_uiCamera);
		m_menuScene.load();
		EventManager.dispatchEvent(TLEventType.Scene, "enterMainMenuState");
	}

	public void update()
	{
		m_menuScene.updateVisuals();
	}

	public void fixedUpdate()
	{
		m_menuScene.updateLogic();
	}

	// "back" is the battle's return to the menu.
	public void handleEvent(int _eventIndex)
	{
		// The Scene event "enterMainMenuState" sent by loadMenu also reaches this listener and is
		// ignored here.
		if (EventManager.m_events[_eventIndex].m_message == "back")
		{
			loadMenu();
		}
	}
}
