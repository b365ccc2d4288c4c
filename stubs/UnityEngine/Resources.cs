// Plain stand-in for the Unity engine, not the engine: assets loaded from the folder "Resources"
// beside the program (AppContext.BaseDirectory).
//
// A path names a file by its path under Resources without the extension, with forward slashes
// (matched ignoring case). The extension gives the asset; other files are ignored:
//   .txt .fnt .bytes .json .xml   TextAsset with the file's UTF-8 text
//   .mat                          Material (the file is a placeholder)
//   .wav .ogg .mp3                AudioClip (the file is a placeholder)
//   .prefab                       GameObject prefab in this plain text form:
//     the first non-blank line is a component type name (a type in any loaded assembly), then
//     field=value lines set public instance fields of that component (string, int, float,
//     double, bool, enum by name; values are trimmed); blank lines and lines starting with #
//     are skipped. For example:
//       WinSoloGame
//       id=win_solo_original
//       requiredMode=Original
//     A prefab is not live (not found by Find, no Awake); Instantiate makes a live copy with the
//     fields set before its Awake. An unknown type or field is logged and skipped.
// An asset is named after its file and loaded once; later loads give the same object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (string file in files())
			{
				string withoutExtension = file.Substring(0, file.Length - Path.GetExtension(file).Length);
				Object asset = string.Equals(withoutExtension, path, StringComparison.OrdinalIgnoreCase) ? load(file, systemTypeInstance) : null;
				if (asset != null)
				{
					return asset;
				}
			}
			return null;
		}

		// Every matching file in the folder and its subfolders.
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string prefix = path.Trim('/').Length == 0 ? "" : path.Trim('/') + "/";
			List<Object> found = new List<Object>();
			foreach (string file in files())
			{
				Object asset = file.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? load(file, systemTypeInstance) : null;
				if (asset != null)
				{
					found.Add(asset);
				}
			}
			return found.ToArray();
		}

		public static void UnloadUnusedAssets()
		{
		}

		static string root()
		{
			return Path.Combine(AppContext.BaseDirectory, "Resources");
		}

		// Paths under Resources with forward slashes, in ordinal order.
		static List<string> files()
		{
			List<string> list = new List<string>();
			if (Directory.Exists(root()))
			{
				foreach (string f in Directory.GetFiles(root(), "*", SearchOption.AllDirectories))
				{
					list.Add(Path.GetRelativePath(root(), f).Replace('\\', '/'));
				}
			}
			list.Sort(StringComparer.Ordinal);
			return list;
		}

		static Type assetType(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
			case ".txt":
			case ".fnt":
			case ".bytes":
			case ".json":
			case ".xml":
				return typeof(TextAsset);
			case ".mat":
				return typeof(Material);
			case ".wav":
			case ".ogg":
			case ".mp3":
				return typeof(AudioClip);
			case ".prefab":
				return typeof(GameObject);
			}
			return null;
		}

		static Object load(string file, Type wanted)
		{
			Type type = assetType(file);
			if (type == null || !wanted.IsAssignableFrom(type))
			{
				return null;
			}
			Object asset;
			if (s_loaded.TryGetValue(file, out asset))
			{
				return asset;
			}
			string full = Path.Combine(root(), file);
			string name = Path.GetFileNameWithoutExtension(file);
			if (type == typeof(TextAsset))
			{
				asset = new TextAsset { text = File.ReadAllText(full, Encoding.UTF8) };
			}
			else if (type == typeof(GameObject))
			{
				asset = loadPrefab(full, name);
			}
			else
			{
				asset = (Object)Activator.CreateInstance(type);
			}
			asset.name = name;
			s_loaded[file] = asset;
			return asset;
		}

		static GameObject loadPrefab(string full, string name)
		{
			GameObject prefab = new GameObject(name, false);
			Component component = null;
			bool typeRead = false;
			foreach (string raw in File.ReadAllLines(full, Encoding.UTF8))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				if (!typeRead)
				{
					typeRead = true;
					Type type = findType(line);
					if (type != null && typeof(Component).IsAssignableFrom(type))
					{
						component = prefab.attach(type);
					}
					else
					{
						Debug.LogWarning("Resources: no component type " + line + " for prefab " + name);
					}
					continue;
				}
				if (component == null)
				{
					continue;
				}
				int eq = line.IndexOf('=');
				FieldInfo field = eq > 0 ? component.GetType().GetField(line.Substring(0, eq).Trim(), BindingFlags.Instance | BindingFlags.Public) : null;
				if (field == null)
				{
					Debug.LogWarning("Resources: no field for " + line + " in prefab " + name);
					continue;
				}
				string value = line.Substring(eq + 1).Trim();
				field.SetValue(component, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value) : Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
			}
			return prefab;
		}

		static Type findType(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(name);
				if (type != null)
				{
					return type;
				}
			}
			return null;
		}
	}
}
