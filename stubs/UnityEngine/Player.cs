// Plain stand-in for the Unity engine, not the engine: the frame loop the host drives, and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Stand-in only: the host and tests call it in place of the Unity player.
	public static class Player
	{
		static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

		public static void runFrame()
		{
			List<MonoBehaviour> behaviours = liveBehaviours();
			foreach (MonoBehaviour b in behaviours)
			{
				if (!b.m_started && !b.m_destroyed && b.enabled)
				{
					b.m_started = true;
					send(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.m_started && !b.m_destroyed && b.enabled)
				{
					// FixedUpdate runs exactly once a frame here; Unity runs it zero or more times
					// a frame to keep pace with its fixed timestep.
					send(b, "FixedUpdate");
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.m_started && !b.m_destroyed && b.enabled)
				{
					send(b, "Update");
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				foreach (IEnumerator routine in b.m_coroutines.ToArray())
				{
					// Only WaitForSeconds delays a step; any other yielded value, a nested
					// IEnumerator included, resumes on the next frame, unlike Unity, which waits
					// for a nested routine to finish.
					WaitForSeconds wait = routine.Current as WaitForSeconds;
					if (!b.m_destroyed && b.m_coroutines.Contains(routine) && (wait == null || Time.time >= wait.m_until) && !routine.MoveNext())
					{
						b.m_coroutines.Remove(routine);
					}
				}
			}
			Object.processPendingDestroys();
			Time.time += Time.deltaTime;
			Input.clearFrame();
		}

		public static void sendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in liveBehaviours())
			{
				send(b, "OnApplicationPause", paused);
			}
		}

		public static void sendApplicationFocus(bool focused)
		{
			foreach (MonoBehaviour b in liveBehaviours())
			{
				send(b, "OnApplicationFocus", focused);
			}
		}

		static List<MonoBehaviour> liveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.s_live.ToArray())
			{
				foreach (Component c in go.m_components)
				{
					if (c is MonoBehaviour)
					{
						list.Add((MonoBehaviour)c);
					}
				}
			}
			return list;
		}

		// Calls the method Unity would call by name (any visibility, on the type or a base type).
		internal static void send(Component target, string message, params object[] args)
		{
			Type type = target.GetType();
			(Type, string) key = (type, message);
			MethodInfo method;
			if (!s_messages.TryGetValue(key, out method))
			{
				Type[] parameters = args.Length == 0 ? Type.EmptyTypes : new Type[] { typeof(bool) };
				for (Type t = type; method == null && t != null; t = t.BaseType)
				{
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
				}
				s_messages[key] = method;
			}
			if (method != null)
			{
				method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime
		{
			// Fixed at one sixtieth of a second whatever the real frame time, unlike Unity's
			// measured value.
			get { return 1f / 60f; }
		}

		public static float time { get; internal set; }
	}
}
