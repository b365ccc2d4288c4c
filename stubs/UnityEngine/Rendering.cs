// Plain stand-in for the Unity engine, not the engine: camera, meshes and materials. Nothing is drawn.
using System;

namespace UnityEngine
{
	// Always uses orthographic math, centred on transform.position; screen origin bottom-left.
	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.s_live)
				{
					Camera cam = go.tag == "MainCamera" ? go.GetComponent<Camera>() : null;
					if (cam != null)
					{
						return cam;
					}
				}
				return null;
			}
		}

		[Obsolete("use Camera.main")]
		public static Camera mainCamera
		{
			get { return main; }
		}

		/// <summary>
		/// Read-only and always the screen ratio here, unlike Unity, where aspect can be set.
		/// </summary>
		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float units = 2f * orthographicSize / Screen.height;
			return new Vector3(c.x + (position.x - Screen.width * 0.5f) * units, c.y + (position.y - Screen.height * 0.5f) * units, c.z + position.z);
		}
	}

	// The arrays are copied in and out, as Unity does.
	public class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		Vector2[] m_uv = new Vector2[0];
		Color[] m_colors = new Color[0];
		int[] m_triangles = new int[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])m_vertices.Clone(); }
			set { m_vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])m_uv.Clone(); }
			set { m_uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		}

		public Color[] colors
		{
			get { return (Color[])m_colors.Clone(); }
			set { m_colors = value == null ? new Color[0] : (Color[])value.Clone(); }
		}

		public int[] triangles
		{
			get { return (int[])m_triangles.Clone(); }
			set { m_triangles = value == null ? new int[0] : (int[])value.Clone(); }
		}

		public void Clear()
		{
			m_vertices = new Vector3[0];
			m_uv = new Vector2[0];
			m_colors = new Color[0];
			m_triangles = new int[0];
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_mesh;

		// Gives a new empty mesh when there is none.
		public Mesh mesh
		{
			get
			{
				if (m_mesh == null)
				{
					m_mesh = new Mesh();
				}
				return m_mesh;
			}
			set { m_mesh = value; }
		}
	}

	public class Material : Object
	{
	}

	public class Renderer : Component
	{
		/// <summary>
		/// Gives back the very object that was set, unlike Unity, whose getter gives the renderer
		/// its own copy of the shared material on first use.
		/// </summary>
		public Material material { get; set; }
	}

	public class MeshRenderer : Renderer
	{
	}
}
