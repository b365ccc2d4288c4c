using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Entities: a position that carries their sprites (on any sprite engine) and their game object.
/// update() moves them by the distance the entity moved since, so offsets set on the sprites stay.
/// </summary>
public class FEntityEngine
{
	internal class FEntity
	{
		public Vector3 position;
		// Where the sprites and the object were last carried to.
		public Vector3 carried;
		public float order;
		public float visualScale = 1f;
		public List<KeyValuePair<FSpriteEngine, int>> sprites = new List<KeyValuePair<FSpriteEngine, int>>();
		public GameObject gameObject;
	}

	public Camera m_camera;
	internal FEntity[] m_entities;
	private int m_layer;
	private List<FTween> m_tweens = new List<FTween>();

	public FEntityEngine(int _maxEntities, Camera _camera, int _layer)
	{
		m_entities = new FEntity[_maxEntities];
		m_camera = _camera;
		m_layer = _layer;
	}

	// The live entity with this id, or null: callers pass -1 and ids of removed entities.
	private FEntity entity(int _id)
	{
		return _id >= 0 && _id < m_entities.Length ? m_entities[_id] : null;
	}

	public int addEntity(EntityType _type)
	{
		return addEntity(_type, Vector3.zero, false);
	}

	public int addEntity(EntityType _type, Vector3 _position, bool _b)
	{
		for(int i = 0; i < m_entities.Length; i++)
		{
			if(m_entities[i] == null)
			{
				FEntity e = new FEntity();
				e.position = _position;
				e.carried = _position;
				m_entities[i] = e;
				return i;
			}
		}
		return -1;
	}

	public void removeEntity(int _id)
	{
		FEntity e = entity(_id);
		if(e == null)
			return;
		foreach(KeyValuePair<FSpriteEngine, int> s in e.sprites)
			s.Key.removeSprite(s.Value);
		if(e.gameObject != null)
			Object.Destroy(e.gameObject);
		removeEntityTweens(_id);
		m_entities[_id] = null;
	}

	public int createEntitySprite(int _entityId, FSpriteEngine _engine, Vector3 _localPosition, FFrame _frame)
	{
		FEntity e = entity(_entityId);
		if(e == null)
			return -1;
		carry(e);
		Vector3 pos = e.position + _localPosition;
		int spriteId = _engine.addSprite(pos.x, pos.y, pos.z, _frame);
		if(spriteId >= 0)
		{
			e.sprites.Add(new KeyValuePair<FSpriteEngine, int>(_engine, spriteId));
			_engine.setSpriteScale(spriteId, e.visualScale);
			_engine.setSpriteOrder(spriteId, e.order, true);
		}
		return spriteId;
	}

	/// <summary>
	/// The entity keeps its own copy of the object, moved by the entity's position.
	/// </summary>
	public void createEntityGameObject(int _entityId, GameObject _obj, int _i, string _name)
	{
		FEntity e = entity(_entityId);
		if(e == null)
			return;
		carry(e);
		e.gameObject = (GameObject)Object.Instantiate(_obj);
		e.gameObject.name = _name;
		e.gameObject.layer = m_layer;
		e.gameObject.transform.position = _obj.transform.position + e.position;
	}

	public void setEntityPosition(int _id, Vector3 _position)
	{
		FEntity e = entity(_id);
		if(e != null)
			e.position = _position;
	}

	public Vector3 getEntityPosition(int _id)
	{
		return m_entities[_id].position;
	}

	public void setEntityOrder(int _id, float _order)
	{
		FEntity e = entity(_id);
		if(e == null)
			return;
		e.order = _order;
		foreach(KeyValuePair<FSpriteEngine, int> s in e.sprites)
			s.Key.setSpriteOrder(s.Value, _order, true);
	}

	public void setEntityVisualScale(int _id, float _scale)
	{
		FEntity e = entity(_id);
		if(e == null)
			return;
		e.visualScale = _scale;
		foreach(KeyValuePair<FSpriteEngine, int> s in e.sprites)
			s.Key.setSpriteScale(s.Value, _scale);
	}

	public void addEntityTween(int _id, TweenProperty _property, TweenStyle _style, Vector3 _from, Vector3 _to, float _duration, float _delay)
	{
		if(entity(_id) != null)
			m_tweens.Add(new FTween(_id, _style, _from, _to, _duration, _delay));
	}

	public void removeEntityTweens(int _id)
	{
		m_tweens.RemoveAll(t => t.id == _id);
	}

	public void update()
	{
		foreach(FTween tween in m_tweens.ToArray())
		{
			Vector3 value;
			if(tween.advance(out value))
				m_entities[tween.id].position = value;
		}
		m_tweens.RemoveAll(t => t.done);
		foreach(FEntity e in m_entities)
			if(e != null)
				carry(e);
	}

	// Moves the entity's sprites and object by the distance it moved since they were last carried.
	private void carry(FEntity _e)
	{
		Vector3 delta = _e.position - _e.carried;
		_e.carried = _e.position;
		if(delta == Vector3.zero)
			return;
		foreach(KeyValuePair<FSpriteEngine, int> s in _e.sprites)
		{
			FSprite sprite = s.Key.m_sprites[s.Value];
			if(sprite != null)
				s.Key.setSpritePosition(s.Value, sprite.globalPos + delta, true);
		}
		if(_e.gameObject != null)
			_e.gameObject.transform.position = _e.gameObject.transform.position + delta;
	}
}
