// Plain stand-in for the Unity engine, not the engine: the device, the application and the log.
using System;

namespace UnityEngine
{
	public enum ScreenOrientation
	{
		LandscapeLeft = 3
	}

	public enum RuntimePlatform
	{
		Android = 11
	}

	public enum iPhoneGeneration
	{
		Unknown = 0
	}

	// Settable by the host and tests (the device).
	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
	}

	// Settable by the host and tests (the device).
	public static class SystemInfo
	{
		public static int systemMemorySize { get; set; } = 1024;
		public static string operatingSystem { get; set; } = "Android OS 4.4.2 / API-19";
	}

	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static int targetFrameRate { get; set; } = -1;

		// Stand-in only: set by Quit; the host ends when it sees it.
		public static bool hasQuit { get; set; }

		// Stand-in only: the builders of the scenes by index, handed in by the host.
		public static Action[] scenes { get; set; }

		public static int loadedLevel { get; private set; }

		// The objects not marked DontDestroyOnLoad go at the end of the frame; the scene is built at once.
		public static void LoadLevel(int index)
		{
			foreach (GameObject go in GameObject.s_live)
			{
				if (!go.m_dontDestroyOnLoad)
				{
					Object.Destroy(go);
				}
			}
			loadedLevel = index;
			scenes[index]();
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}

		public static void Quit()
		{
			hasQuit = true;
			Console.WriteLine("Application.Quit");
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild
		{
			get { return false; }
		}

		public static void Log(object message)
		{
			Console.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			Log(message);
		}
	}
}
