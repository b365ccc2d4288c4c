// Plain stand-in for the Unity engine, not the engine: objects, components, coroutines and the live registry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Object has no == overload here, so a destroyed object still compares unequal to null, unlike
	/// Unity, where a destroyed object equals null.
	/// </summary>
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;
		internal bool m_dontDestroyOnLoad;
		static readonly List<Object> s_pendingDestroy = new List<Object>();

		public string name
		{
			get
			{
				Component c = this as Component;
				return c != null && c.gameObject != null ? c.gameObject.name : m_name;
			}
			set
			{
				Component c = this as Component;
				if (c != null && c.gameObject != null)
				{
					c.gameObject.name = value;
				}
				else
				{
					m_name = value;
				}
			}
		}

		// Deferred to the end of the frame (Player.runFrame).
		public static void Destroy(Object obj)
		{
			if (obj != null && !obj.m_destroyed && !s_pendingDestroy.Contains(obj))
			{
				s_pendingDestroy.Add(obj);
			}
		}

		[Obsolete("use Object.Destroy")]
		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (target != null)
			{
				// Only the object passed is flagged. A Component gets the flag on itself, and
				// children keep theirs unset, so LoadLevel still destroys them. In Unity, the call
				// acts on the component's GameObject and keeps a root's whole hierarchy.
				target.m_dontDestroyOnLoad = true;
			}
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.s_live)
			{
				if (type == typeof(GameObject))
				{
					found.Add(go);
				}
				else
				{
					foreach (Component c in go.m_components)
					{
						if (type.IsInstanceOfType(c))
						{
							found.Add(c);
						}
					}
				}
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_destroyed = false;
				copy.m_name = original.m_name + "(Clone)";
				return copy;
			}
			GameObject source = go != null ? go : comp.gameObject;
			List<Component> created = new List<Component>();
			GameObject clone = cloneTree(source, null, created);
			clone.name = source.name + "(Clone)";
			clone.transform.position = source.transform.position;
			foreach (Component c in created)
			{
				Player.send(c, "Awake");
			}
			return go != null ? (Object)clone : clone.m_components[source.m_components.IndexOf(comp)];
		}

		static GameObject cloneTree(GameObject source, Transform parent, List<Component> created)
		{
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.transform.m_parent = parent;
			if (parent != null)
			{
				parent.m_children.Add(clone.transform);
			}
			clone.transform.m_localPosition = source.transform.m_localPosition;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component c in source.m_components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component copy = clone.attach(c.GetType());
				// Shallow copy of every field below Component (the gameObject link is not copied).
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				{
					// Every field is copied, private and non-serialized ones too, and references
					// still point at the source's objects. Unity copies only serialized fields and
					// redirects references inside the copied hierarchy to the copies.
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						f.SetValue(copy, f.GetValue(c));
					}
				}
				created.Add(copy);
			}
			foreach (Transform child in source.transform.m_children)
			{
				cloneTree(child.gameObject, clone.transform, created);
			}
			return clone;
		}

		internal static void processPendingDestroys()
		{
			while (s_pendingDestroy.Count > 0)
			{
				Object obj = s_pendingDestroy[0];
				s_pendingDestroy.RemoveAt(0);
				if (obj is GameObject)
				{
					((GameObject)obj).destroyTree();
				}
				else if (obj is Component && !(obj is Transform))
				{
					((Component)obj).detach();
				}
				else if (!(obj is Transform))
				{
					obj.m_destroyed = true;
				}
			}
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> s_live = new List<GameObject>();
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_live;
		readonly Transform m_transform;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject(string name) : this(name, true)
		{
		}

		// A prefab from Resources is not live: not in the registry, no Awake.
		internal GameObject(string name, bool live)
		{
			this.name = name;
			m_live = live;
			m_transform = (Transform)attach(typeof(Transform));
			if (live)
			{
				s_live.Add(this);
			}
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		/// <summary>
		/// The name is matched exactly against every live object; a name containing '/' is not
		/// walked as a hierarchy path as it is in Unity.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in s_live)
			{
				if (go.name == name)
				{
					return go;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = attach(componentType);
			if (m_live)
			{
				Player.send(c, "Awake");
			}
			return c;
		}

		internal Component attach(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_gameObject = this;
			m_components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		internal void destroyTree()
		{
			if (m_destroyed)
			{
				return;
			}
			m_destroyed = true;
			bool wasLive = m_live;
			m_live = false;
			s_live.Remove(this);
			foreach (Transform child in m_transform.m_children.ToArray())
			{
				child.gameObject.destroyTree();
			}
			if (m_transform.m_parent != null)
			{
				m_transform.m_parent.m_children.Remove(m_transform);
			}
			foreach (Component c in m_components.ToArray())
			{
				c.m_destroyed = true;
				if (wasLive)
				{
					Player.send(c, "OnDestroy");
				}
			}
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_started;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject.transform; }
		}

		internal void detach()
		{
			if (m_destroyed)
			{
				return;
			}
			m_destroyed = true;
			if (m_gameObject.m_components.Remove(this) && m_gameObject.m_live)
			{
				Player.send(this, "OnDestroy");
			}
		}
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			// Setting only stores the flag; no OnEnable or OnDisable message is sent, unlike
			// Unity.
			set { m_enabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		bool m_useGUILayout = true;
		internal readonly List<IEnumerator> m_coroutines = new List<IEnumerator>();

		public bool useGUILayout
		{
			get { return m_useGUILayout; }
			set { m_useGUILayout = value; }
		}

		// Runs to its first yield at once; the player steps it once a frame after Update.
		public void StartCoroutine(IEnumerator routine)
		{
			// Returns nothing, whereas Unity returns a Coroutine handle, and a yielded Coroutine
			// or nested routine is not awaited by the player.
			if (routine.MoveNext())
			{
				m_coroutines.Add(routine);
			}
		}

		public void StopAllCoroutines()
		{
			m_coroutines.Clear();
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float m_until;

		public WaitForSeconds(float seconds)
		{
			m_until = Time.time + seconds;
		}
	}

	// Positions are kept local to the parent; world = parent world + parent world scale * local (no rotation).
	public class Transform : Component
	{
		internal Vector3 m_localPosition;
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localScale = Vector3.one;

		public Vector3 position
		{
			get
			{
				if (m_parent == null)
				{
					return m_localPosition;
				}
				Vector3 s = m_parent.worldScale();
				Vector3 p = m_parent.position;
				return new Vector3(p.x + s.x * m_localPosition.x, p.y + s.y * m_localPosition.y, p.z + s.z * m_localPosition.z);
			}
			set
			{
				if (m_parent == null)
				{
					m_localPosition = value;
					return;
				}
				Vector3 s = m_parent.worldScale();
				Vector3 p = m_parent.position;
				m_localPosition = new Vector3(div(value.x - p.x, s.x), div(value.y - p.y, s.y), div(value.z - p.z, s.z));
			}
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		// Setting keeps the world position, as Unity does.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 world = position;
				if (m_parent != null)
				{
					m_parent.m_children.Remove(this);
				}
				m_parent = value;
				if (value != null)
				{
					value.m_children.Add(this);
				}
				position = world;
			}
		}

		[Obsolete("use Transform.childCount")]
		public int GetChildCount()
		{
			return m_children.Count;
		}

		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		Vector3 worldScale()
		{
			Vector3 s = m_localScale;
			for (Transform t = m_parent; t != null; t = t.m_parent)
			{
				s = new Vector3(s.x * t.m_localScale.x, s.y * t.m_localScale.y, s.z * t.m_localScale.z);
			}
			return s;
		}

		static float div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}
	}
}
