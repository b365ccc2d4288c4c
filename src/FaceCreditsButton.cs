using UnityEngine;

/// <summary>
/// A BasicButton with its own sprite, sending its event on TLEventType.Scene (MenuScene's
/// "Facebook" and "Credits").
/// </summary>
public class FaceCreditsButton : BasicButton
{
	public FaceCreditsButton(IScene _scene, FEntityEngine _entityEngine, FSpriteEngine _spriteEngine, FFontEngine _fontEngine, FFrame _frame, string _eventToDispatch) : base(_scene, _entityEngine, _spriteEngine, _frame, _eventToDispatch)
	{
		m_eventType = TLEventType.Scene;
		_entityEngine.createEntitySprite(m_entityId, _spriteEngine, Vector3.zero, _frame);
	}
}
