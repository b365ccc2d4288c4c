/*
 * Sets up a 1024x768 device with a given memory size, lists the two scene builders and loads the
 * first, then runs the game from standard input. Each line is split into words and the first word
 * picks a command. Commands feed touches or keys to Input and step the player with
 * Player.runFrame, so each simulated action becomes one or more whole frames. The loop ends on
 * "quit", at end of input, or once Application.hasQuit is set.
 */
using System;
using UnityEngine;

/// <summary>
/// Does the Unity player's part: the device, the scenes (the boot scene, then the game scene),
/// then frames and input read from standard input, one command a line.
/// </summary>
public static class Program
{
	private const int DRAG_FRAMES = 10;
	private const int DEFAULT_MEMORY = 1024;

	// The device, the scenes handed to the stand-in, and the boot scene loaded.
	public static void start(int _memory)
	{
		Screen.width = 1024;
		Screen.height = 768;
		SystemInfo.systemMemorySize = _memory;
		// Order matters: LoadLevel(0) below runs buildBootScene, and index 1 is buildScene.
		Application.scenes = new Action[] { buildBootScene, buildScene };
		Application.LoadLevel(0);
	}

	public static void buildBootScene()
	{
		new GameObject("LoadNextSceneOnStart").AddComponent<LoadNextSceneOnStart>();
	}

	public static void buildScene()
	{
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>().orthographic = true;
		new GameObject("LoadingPlane");

		GameObject main = new GameObject("Main");
		main.AddComponent<Main>();
		main.AddComponent<DoNotDestroyOnLoad>();

		new GameObject("AppSuspension").AddComponent<AppSuspension>();
		new GameObject("PerPlatformStoreSelector").AddComponent<PerPlatformStoreSelector>();
		new GameObject("ValvorioAdManager").AddComponent<ValvorioAdManager>();
		new GameObject("LocalAchievements").AddComponent<LocalAchievements>();
		new GameObject("Purchases").AddComponent<Purchases>();
	}

	/// <summary>
	/// Two frames: one where the touch begins and one where it ends at the same point.
	/// </summary>
	public static void tap(float _x, float _y)
	{
		Input.feedTouch(new Vector2(_x, _y), TouchPhase.Began);
		Player.runFrame();
		Input.feedTouch(new Vector2(_x, _y), TouchPhase.Ended);
		Player.runFrame();
	}

	public static void drag(float _x1, float _y1, float _x2, float _y2)
	{
		Input.feedTouch(new Vector2(_x1, _y1), TouchPhase.Began);
		Player.runFrame();
		// Ten Moved frames along a straight line. A drag from (0,0) to (100,0) passes x = 10, 20,
		// ..., 100, so the last Moved frame already sits on the end point and the whole drag takes
		// 12 frames.
		for (int i = 1; i <= DRAG_FRAMES; i++)
		{
			float t = (float)i / DRAG_FRAMES;
			Input.feedTouch(new Vector2(_x1 + (_x2 - _x1) * t, _y1 + (_y2 - _y1) * t), TouchPhase.Moved);
			Player.runFrame();
		}
		Input.feedTouch(new Vector2(_x2, _y2), TouchPhase.Ended);
		Player.runFrame();
	}

	public static void Main(string[] _args)
	{
		// Memory in MB defaults to 1024 when no argument is given; int.Parse throws on a
		// non-numeric one.
		start(_args.Length > 0 ? int.Parse(_args[0]) : DEFAULT_MEMORY);
		Player.runFrame();
		string line;
		while (!Application.hasQuit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			switch (words[0])
			{
			case "frames":
				for (int i = int.Parse(words[1]); i > 0 && !Application.hasQuit; i--)
				{
					Player.runFrame();
				}
				break;
			case "tap":
				tap(float.Parse(words[1]), float.Parse(words[2]));
				break;
			case "drag":
				drag(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]), float.Parse(words[4]));
				break;
			case "back":
				Input.feedKey(KeyCode.Escape);
				Player.runFrame();
				break;
			case "pause":
				Player.sendApplicationPause(true);
				break;
			case "resume":
				Player.sendApplicationPause(false);
				break;
			case "answer":
				// Takes the rest of the trimmed line, so "answer  Not now" passes "Not now" with
				// its inner space kept.
				EtceteraAndroid.answerAlert(line.Trim().Substring("answer".Length).Trim());
				Player.runFrame();
				break;
			case "quit":
				return;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
			}
		}
	}
}
