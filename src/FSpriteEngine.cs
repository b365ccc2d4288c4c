/*
 * Keeps sprites in a fixed array whose indexes are their ids, moves them with position tweens and
 * draws them all as one mesh. addSprite takes the first free slot, so a removed id can come back
 * for a new sprite, and the setters ignore a free or out-of-range id. Parent and child links make
 * position, scale, rotation, colour and alpha changes spread down the tree. update must run each
 * frame: it advances the tweens, then rebuilds the whole mesh from the visible sprites.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One sprite: a frame of the engine's texture, placed in the local space of the engine's game object.
/// </summary>
public class FSprite
{
	/// <summary>
	/// Moving this with setSpritePosition moves the children by the same amount.
	/// </summary>
	public Vector3 globalPos;
	/// <summary>
	/// Only the z angle, used for drawing in 2D mode.
	/// </summary>
	public float angle;
	/// <summary>
	/// Used for drawing outside 2D mode, and the base that setSpriteRotation measures the
	/// children's turn from.
	/// </summary>
	public Quaternion rotation = Quaternion.identity;
	public FFrame frame;
	public float width;
	public float height;
	public float scale = 1f;
	public float order;
	public Color color = Color.white;
	public bool visible = true;
	/// <summary>
	/// -1 while the sprite has no parent.
	/// </summary>
	public int parent = -1;
	public List<int> children = new List<int>();
}

/// <summary>
/// A position tween on a sprite or entity id: it waits out its delay, then runs its duration.
/// </summary>
internal class FTween
{
	public int id;
	public TweenStyle style;
	public Vector3 from;
	public Vector3 to;
	public float duration;
	public float delay;
	public float time;

	public FTween(int _id, TweenStyle _style, Vector3 _from, Vector3 _to, float _duration, float _delay)
	{
		id = _id;
		style = _style;
		from = _from;
		to = _to;
		duration = _duration;
		delay = _delay;
	}

	public bool done
	{
		// With delay 0.5 and duration 1, done once 1.5 seconds have passed.
		get { return time >= delay + duration; }
	}

	// Advances by Time.deltaTime: false while the delay runs, else the value now.
	public bool advance(out Vector3 _value)
	{
		time += Time.deltaTime;
		_value = to;
		if(time < delay)
			return false;
		// t is the share of the duration that has run, capped at 1; a zero duration jumps straight
		// to the end.
		float t = duration > 0f ? Mathf.Min((time - delay) / duration, 1f) : 1f;
		float r = 2f - 2f * t;
		// in_out_cubic eases both ends: t = 0.25 gives 4 x 0.25^3 = 0.0625, and t = 0.75 gives r =
		// 0.5 and 1 - 0.125 / 2 = 0.9375. Any other style stays linear.
		if(style == TweenStyle.in_out_cubic)
			t = t < 0.5f ? 4f * t * t * t : 1f - r * r * r * 0.5f;
		// At t = 1 the value is left as exactly to, not a computed blend.
		if(t < 1f)
			_value = from + (to - from) * t;
		return true;
	}
}

/// <summary>
/// Sprites of one texture drawn as one mesh. Children follow their parent's position, rotation,
/// scale and colour; visibility and order only when asked.
/// </summary>
public class FSpriteEngine
{
	public GameObject m_gameObject;
	public MeshFilter m_meshFilter;
	public Mesh m_mesh;
	public FSprite[] m_sprites;
	public float m_globalScale = 1f;
	public bool m_2dMode;
	private Material m_material;
	private int m_textureWidth;
	private int m_textureHeight;
	private bool m_useDynamicMeshResize;
	/// <summary>
	/// Keyed by sprite id; removeSprite drops a sprite's tweens so a reused id does not inherit
	/// them.
	/// </summary>
	private List<FTween> m_tweens = new List<FTween>();

	public FSpriteEngine(string _materialPath, Camera _cam, int _layer, int _maxSprites, int _textureWidth, int _textureHeight, bool _useDynamicMeshResize, bool _2dMode)
	{
		m_gameObject = new GameObject("FSpriteEngine");
		m_gameObject.layer = _layer;
		m_meshFilter = m_gameObject.AddComponent<MeshFilter>();
		m_mesh = new Mesh();
		m_meshFilter.mesh = m_mesh;
		m_material = Resources.Load(_materialPath) as Material;
		m_gameObject.AddComponent<MeshRenderer>().material = m_material;
		m_sprites = new FSprite[_maxSprites];
		m_textureWidth = _textureWidth;
		m_textureHeight = _textureHeight;
		m_useDynamicMeshResize = _useDynamicMeshResize;
		m_2dMode = _2dMode;
	}

	// The live sprite with this id, or null: callers pass -1 and ids of removed sprites.
	private FSprite sprite(int _id)
	{
		return _id >= 0 && _id < m_sprites.Length ? m_sprites[_id] : null;
	}

	public int addSprite(float _x, float _y, float _z, FFrame _frame)
	{
		// Returns -1 when every slot is taken.
		for(int i = 0; i < m_sprites.Length; i++)
		{
			if(m_sprites[i] == null)
			{
				FSprite s = new FSprite();
				s.globalPos = new Vector3(_x, _y, _z);
				s.frame = _frame;
				// Size starts as the frame's; setSpriteDimensions can change it later.
				s.width = _frame.width;
				s.height = _frame.height;
				m_sprites[i] = s;
				return i;
			}
		}
		return -1;
	}

	public void removeSprite(int _id)
	{
		FSprite s = sprite(_id);
		if(s == null)
			return;
		// Children go first, and each one removes itself from this sprite's child list, which is
		// why the child loop below walks a copy.
		removeAndDeleteAllChildrenFromSprite(_id);
		FSprite p = sprite(s.parent);
		if(p != null)
			p.children.Remove(_id);
		removeTweens(_id);
		m_sprites[_id] = null;
	}

	public void addChildToSprite(int _parent, int _child, bool _b1, bool _b2, bool _b3, bool _b4)
	{
		FSprite p = sprite(_parent);
		FSprite c = sprite(_child);
		if(p == null || c == null)
			return;
		// The child keeps its current position and only follows the parent's later changes.
		c.parent = _parent;
		p.children.Add(_child);
	}

	public void removeAndDeleteAllChildrenFromSprite(int _id)
	{
		FSprite s = sprite(_id);
		if(s == null)
			return;
		foreach(int child in s.children.ToArray())
			removeSprite(child);
	}

	public void setSpritePosition(int _id, Vector3 _pos, bool _withChildren)
	{
		FSprite s = sprite(_id);
		if(s == null)
			return;
		// Children move by the same delta. A parent going from (0,0) to (5,0) takes a child at
		// (2,3) to (7,3), and that child's children move along with it.
		Vector3 delta = _pos - s.globalPos;
		s.globalPos = _pos;
		if(_withChildren)
			foreach(int child in s.children)
				setSpritePosition(child, m_sprites[child].globalPos + delta, true);
	}

	public void setSpriteOrder(int _id, float _order, bool _withChildren)
	{
		FSprite s = sprite(_id);
		if(s == null)
			return;
		s.order = _order;
		if(_withChildren)
			foreach(int child in s.children)
				setSpriteOrder(child, _order, true);
	}

	public void setSpriteDimensions(int _id, float _width, float _height)
	{
		FSprite s = sprite(_id);
		if(s == null)
			return;
		s.width = _width;
		s.height = _height;
	}

	// Children keep their own scale; their distance from this sprite scales with it.
	public void setSpriteScale(int _id, float _scale)
	{
		FSprite s = sprite(_id);
		if(s == null)
			return;
		// Going from scale 1 to 2 puts a child that was 3 units to the right at 6 units; from
		// scale 0 the ratio is 1 and the children stay put.
		float ratio = s.scale != 0f ? _scale / s.scale : 1f;
		s.scale = _scale;
		foreach(int child in s.children)
			setSpritePosition(child, s.globalPos + (m_sprites[child].globalPos - s.globalPos) * ratio, true);
	}

	// Children keep their own rotation and turn around this sprite with it.
	public void setSpriteRotation(int _id, Vector3 _euler)
	{
		FSprite s = sprite(_id);
		if(s == null)
			return;
		Quaternion newRotation = Quaternion.Euler(_euler);
		// turn is the rotation from the old angle to the new one; going from 0 to 90 degrees about
		// z carries a child offset of (1,0,0) to (0,1,0).
		Quaternion turn = newRotation * Quaternion.Inverse(s.rotation);
		s.angle = _euler.z;
		s.rotation = newRotation;
		foreach(int child in s.children)
			setSpritePosition(child, s.globalPos + turn * (m_sprites[child].globalPos - s.globalPos), true);
	}

	/// <summary>
	/// Each direct child gets this absolute rotation, which turns its own children around it; this
	/// sprite stays as it is.
	/// </summary>
	public void setSpriteChildRotation(int _id, Vector3 _euler)
	{
		FSprite s = sprite(_id);
		if(s == null)
			return;
		foreach(int child in s.children)
			setSpriteRotation(child, _euler);
	}

	public void setSpriteChildScale(int _id, float _scale)
	{
		FSprite s = sprite(_id);
		if(s == null)
			return;
		foreach(int child in s.children)
			setSpriteScale(child, _scale);
	}

	public void setSpriteColor(int _id, Color _color, bool _b)
	{
		FSprite s = sprite(_id);
		if(s == null)
			return;
		s.color = _color;
		// The whole colour, alpha included, replaces each descendant's colour.
		foreach(int child in s.children)
			setSpriteColor(child, _color, _b);
	}

	public void setSpriteAlpha(int _id, float _alpha)
	{
		FSprite s = sprite(_id);
		if(s == null)
			return;
		// Only alpha changes, here and in every descendant.
		s.color.a = _alpha;
		foreach(int child in s.children)
			setSpriteAlpha(child, _alpha);
	}

	public void setSpriteVisibility(int _id, bool _visible, bool _withChildren)
	{
		FSprite s = sprite(_id);
		if(s == null)
			return;
		s.visible = _visible;
		if(_withChildren)
			foreach(int child in s.children)
				setSpriteVisibility(child, _visible, true);
	}

	public void addTweenToSprite(int _id, TweenProperty _property, TweenStyle _style, Vector3 _from, Vector3 _to, float _duration, float _delay)
	{
		// Every tween drives position through setSpritePosition with children, so the whole
		// subtree moves along.
		if(sprite(_id) != null)
			m_tweens.Add(new FTween(_id, _style, _from, _to, _duration, _delay));
	}

	public void removeTweens(int _id)
	{
		m_tweens.RemoveAll(t => t.id == _id);
	}

	/// <summary>
	/// Advances the tweens, then writes the mesh: four vertices per visible sprite, lowest order first.
	/// </summary>
	public void update()
	{
		foreach(FTween tween in m_tweens.ToArray())
		{
			Vector3 value;
			if(tween.advance(out value))
				setSpritePosition(tween.id, value, true);
		}
		m_tweens.RemoveAll(t => t.done);

		List<int> shown = new List<int>();
		for(int i = 0; i < m_sprites.Length; i++)
			if(m_sprites[i] != null && m_sprites[i].visible)
				shown.Add(i);
		// Equal orders fall back to the id, so overlapping sprites keep the same draw order from
		// frame to frame.
		shown.Sort((a, b) => m_sprites[a].order != m_sprites[b].order ? m_sprites[a].order.CompareTo(m_sprites[b].order) : a.CompareTo(b));

		// A fixed size mesh keeps room for every sprite; the unused quads stay empty.
		int quads = m_useDynamicMeshResize ? shown.Count : m_sprites.Length;
		Vector3[] vertices = new Vector3[quads * 4];
		Vector2[] uv = new Vector2[quads * 4];
		Color[] colors = new Color[quads * 4];
		// Unused quads keep zero vertices and triangles that all point at vertex 0, so they cover
		// no area.
		int[] triangles = new int[quads * 6];
		for(int n = 0; n < shown.Count; n++)
		{
			FSprite s = m_sprites[shown[n]];
			// 2D mode rotates only by angle about z; otherwise the full rotation is used.
			Quaternion rot = m_2dMode ? Quaternion.Euler(0f, 0f, s.angle) : s.rotation;
			// Half extents: a 64x32 sprite at scale 1 with global scale 0.5 gives w = 16 and h =
			// 8.
			float w = s.width * 0.5f * s.scale * m_globalScale;
			float h = s.height * 0.5f * s.scale * m_globalScale;
			int v = n * 4;
			// Corners run bottom-left, top-left, top-right, bottom-right, matching the UV corners
			// below.
			vertices[v] = s.globalPos + rot * new Vector3(-w, -h, 0f);
			vertices[v + 1] = s.globalPos + rot * new Vector3(-w, h, 0f);
			vertices[v + 2] = s.globalPos + rot * new Vector3(w, h, 0f);
			vertices[v + 3] = s.globalPos + rot * new Vector3(w, -h, 0f);

			// Frames count y from the texture's top, UVs from its bottom.
			float u0 = s.frame.x / m_textureWidth;
			float u1 = (s.frame.x + s.frame.width) / m_textureWidth;
			float v0 = 1f - (s.frame.y + s.frame.height) / m_textureHeight;
			float v1 = 1f - s.frame.y / m_textureHeight;
			// A flip swaps the texture edges, mirroring the frame on that axis.
			if(s.frame.flipX)
			{
				float u = u0; u0 = u1; u1 = u;
			}
			if(s.frame.flipY)
			{
				float vv = v0; v0 = v1; v1 = vv;
			}
			uv[v] = new Vector2(u0, v0);
			uv[v + 1] = new Vector2(u0, v1);
			uv[v + 2] = new Vector2(u1, v1);
			uv[v + 3] = new Vector2(u1, v0);

			for(int k = 0; k < 4; k++)
				colors[v + k] = s.color;

			// Each quad has two triangles, 0-1-2 and 0-2-3, wound clockwise when seen from
			// negative z.
			int t = n * 6;
			triangles[t] = v;
			triangles[t + 1] = v + 1;
			triangles[t + 2] = v + 2;
			triangles[t + 3] = v;
			triangles[t + 4] = v + 2;
			triangles[t + 5] = v + 3;
		}
		// Clear comes first so the old triangles never index past the new vertex array, which may
		// be shorter.
		m_mesh.Clear();
		m_mesh.vertices = vertices;
		m_mesh.uv = uv;
		m_mesh.colors = colors;
		m_mesh.triangles = triangles;
	}

	public void clear()
	{
		// Frees every id and drops all tweens; the mesh keeps its old content until the next
		// update.
		System.Array.Clear(m_sprites, 0, m_sprites.Length);
		m_tweens.Clear();
	}

	public void destroy()
	{
		clear();
		Object.Destroy(m_gameObject);
	}

	public void setEngineGlobalScale(float _scale)
	{
		// Scales every sprite's drawn size at the next update; positions stay where they are.
		m_globalScale = _scale;
	}

	/// <summary>
	/// A new game object placed like the engine's, drawing the engine's mesh with its material.
	/// </summary>
	public GameObject cloneAsGameObject()
	{
		GameObject clone = new GameObject("FSpriteEngineClone");
		clone.layer = m_gameObject.layer;
		clone.transform.position = m_gameObject.transform.position;
		clone.transform.localScale = m_gameObject.transform.localScale;
		// The clone shares this Mesh object, so later engine updates show in the clone too; its
		// position and scale are copied only now.
		clone.AddComponent<MeshFilter>().mesh = m_mesh;
		clone.AddComponent<MeshRenderer>().material = m_material;
		return clone;
	}
}
