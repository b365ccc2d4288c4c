// Plain stand-in for the Unity engine, not the engine: the device, the application and the log.
using System;

namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum iPhoneGeneration
	{
		Unknown = 0,
		iPhone = 1,
		iPhone3G = 2,
		iPhone3GS = 3,
		iPodTouch1Gen = 4,
		iPodTouch2Gen = 5,
		iPodTouch3Gen = 6,
		iPad1Gen = 7,
		iPhone4 = 8,
		iPodTouch4Gen = 9,
		iPad2Gen = 10,
		iPhone4S = 11,
		iPad3Gen = 12,
		iPhone5 = 13,
		iPodTouch5Gen = 14,
		iPadMini1Gen = 15,
		iPad4Gen = 16,
		iPhone5C = 17,
		iPhone5S = 18,
		iPadAir1 = 19,
		iPadMini2Gen = 20,
		iPhoneUnknown = 10001,
		iPadUnknown = 10002,
		iPodTouchUnknown = 10003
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

		public static void LogError(object message)
		{
			Log(message);
		}
	}
}
