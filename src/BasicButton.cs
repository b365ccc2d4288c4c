using UnityEngine;

/// <summary>
/// A release inside the frame-sized area around its entity dispatches its event on
/// TLEventType.State. It makes its entity; the caller adds the sprite.
/// </summary>
public class BasicButton : IFTouchReceiver
{
	protected IScene p_scene;
	protected int m_entityId;
	protected TLEventType m_eventType = TLEventType.State;
	private FEntityEngine m_entityEngine;
	private FSpriteEngine m_spriteEngine;
	private FFrame m_frame;
	private string m_eventToDispatch;
	// The entity made for this button: a later entity may get the same id.
	private FEntityEngine.FEntity m_entity;

	public BasicButton(IScene _scene, FEntityEngine _entityEngine, FSpriteEngine _spriteEngine, FFrame _frame, string _eventToDispatch)
	{
		p_scene = _scene;
		m_entityEngine = _entityEngine;
		m_spriteEngine = _spriteEngine;
		m_frame = _frame;
		m_eventToDispatch = _eventToDispatch;
		m_entityId = m_entityEngine.addEntity(EntityType.Effect);
		if(m_entityId >= 0)
			m_entity = m_entityEngine.m_entities[m_entityId];
		FTouchManager.addReceiver(this);
	}

	public int entityId
	{
		get { return m_entityId; }
		set { m_entityId = value; }
	}

	public FEntityEngine entityEngine
	{
		get { return m_entityEngine; }
	}

	public Camera touchCamera
	{
		get { return m_entityEngine.m_camera; }
	}

	public void touchPressed(Vector3 _worldPos)
	{
		alive();
	}

	public void touchDragged(Vector3 _worldPos)
	{
		alive();
	}

	public void touchReleased(Vector3 _worldPos)
	{
		if(!alive())
			return;
		// Into the sprite engine's local space, where the entity lives.
		Transform t = m_spriteEngine.m_gameObject.transform;
		Vector3 local = _worldPos - t.position;
		local.x /= t.localScale.x;
		local.y /= t.localScale.y;
		Vector3 pos = m_entityEngine.getEntityPosition(m_entityId);
		if(Mathf.Abs(local.x - pos.x) <= m_frame.width * 0.5f * m_entity.visualScale && Mathf.Abs(local.y - pos.y) <= m_frame.height * 0.5f * m_entity.visualScale)
			EventManager.dispatchEvent(m_eventType, m_eventToDispatch);
	}

	// Once its entity is gone the button answers nothing and leaves FTouchManager.
	private bool alive()
	{
		if(m_entity != null && m_entityId >= 0 && m_entityId < m_entityEngine.m_entities.Length && m_entityEngine.m_entities[m_entityId] == m_entity)
			return true;
		FTouchManager.removeReceiver(this);
		return false;
	}
}
