// Plain stand-in for the Unity engine, not the engine: touches and keys the host feeds in.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Ended
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	// What is fed is visible until the end of the next Player.runFrame.
	public static class Input
	{
		static readonly List<Touch> s_touches = new List<Touch>();
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();

		public static int touchCount
		{
			get { return s_touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return s_touches[index];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_keys.Contains(key);
		}

		// Stand-in only.
		public static void feedTouch(Vector2 position, TouchPhase phase)
		{
			Touch t = new Touch();
			t.position = position;
			t.phase = phase;
			s_touches.Add(t);
		}

		// Stand-in only.
		public static void feedKey(KeyCode key)
		{
			s_keys.Add(key);
		}

		internal static void clearFrame()
		{
			s_touches.Clear();
			s_keys.Clear();
		}
	}
}
