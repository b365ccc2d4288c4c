using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh process for each test: the game and the stand-ins keep static state, so reset puts
/// every static field of both assemblies back as it was when first seen (collections refilled
/// with their first contents), and captures what is printed.
/// </summary>
public static class World
{
	private static List<(FieldInfo field, object value, object[] items)> m_snapshot;
	private static StringWriter m_output;

	public static string output
	{
		get { return m_output.ToString(); }
	}

	public static void reset()
	{
		if (m_snapshot == null)
		{
			m_snapshot = new List<(FieldInfo, object, object[])>();
			foreach (Assembly assembly in new[] { typeof(Main).Assembly, typeof(GameObject).Assembly })
			{
				foreach (Type type in assembly.GetTypes())
				{
					if (type.ContainsGenericParameters)
					{
						continue;
					}
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					{
						if (field.IsLiteral)
						{
							continue;
						}
						object value = field.GetValue(null);
						object[] items = null;
						if (value is IList || value is IDictionary)
						{
							List<object> copy = new List<object>();
							foreach (object item in (IEnumerable)value)
							{
								copy.Add(item);
							}
							items = copy.ToArray();
						}
						m_snapshot.Add((field, value, items));
					}
				}
			}
		}
		foreach ((FieldInfo field, object value, object[] items) in m_snapshot)
		{
			if (items != null && value is IDictionary dictionary)
			{
				dictionary.Clear();
				foreach (DictionaryEntry entry in items)
				{
					dictionary[entry.Key] = entry.Value;
				}
			}
			else if (items != null && value is IList list && !list.IsFixedSize)
			{
				list.Clear();
				foreach (object item in items)
				{
					list.Add(item);
				}
			}
			else if (items != null && value is Array array)
			{
				Array.Copy(items, array, items.Length);
			}
			if (!field.IsInitOnly)
			{
				field.SetValue(null, value);
			}
		}
		restoreGenericSingletons();
		m_output = new StringWriter();
		Console.SetOut(m_output);
	}

	// Closed generic types are not in GetTypes: the one the game uses is reset here.
	private static void restoreGenericSingletons()
	{
		MonoSingleton<LocalAchievements>.m_instance = null;
	}

	/// <summary>
	/// The scene as the host builds it, then the first frame (Main.Start and the menu).
	/// </summary>
	public static void boot()
	{
		Program.buildScene();
		Player.runFrame();
	}

	public static void frames(int _count)
	{
		for (int i = 0; i < _count; i++)
		{
			Player.runFrame();
		}
	}

	public static T get<T>(object _owner, string _field)
	{
		Type type = _owner as Type ?? _owner.GetType();
		object target = _owner is Type ? null : _owner;
		for (; type != null; type = type.BaseType)
		{
			FieldInfo field = type.GetField(_field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (field != null)
			{
				return (T)field.GetValue(target);
			}
		}
		throw new MissingFieldException(_field);
	}
}
