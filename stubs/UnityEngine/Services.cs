// Plain stand-in for the Unity engine, not the engine: saved preferences and game services.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Kept in memory for the process.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

		public static void SetInt(string key, int value)
		{
			s_values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			s_values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			s_values[key] = value;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static bool HasKey(string key)
		{
			return s_values.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return s_values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	// The local user is not signed in until Authenticate, which always succeeds here.
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Console.WriteLine("Social: signed in");
				if (callback != null)
				{
					callback(true);
				}
			}
		}

		static readonly ILocalUser s_localUser = new LocalUser();

		// Stand-in only: the last progress reported per achievement id.
		public static readonly Dictionary<string, double> reportedProgress = new Dictionary<string, double>();

		public static ILocalUser localUser
		{
			get { return s_localUser; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			reportedProgress[achievementID] = progress;
			if (callback != null)
			{
				callback(true);
			}
		}

		/// <summary>
		/// Unity opens the platform's achievements view here; this stub only writes a console line.
		/// </summary>
		public static void ShowAchievementsUI()
		{
			Console.WriteLine("Social.ShowAchievementsUI");
		}
	}
}
