using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// What the menu's screens share with TipJarState: background, title banderoll and exit button
/// on the director engine, their tweens in and out, texts, buttons and the way back to the list.
/// </summary>
public class MenuStateFrame : IFTouchReceiver
{
	public const string EXIT_EVENT = "exitMenuState";

	private MenuScene p_scene;
	private BasicButton m_exitButton;
	private int m_backgroundEntityID = -1;
	private int m_titleEntityID = -1;
	// Anchor id -> text, of every string the screen shows
	private Dictionary<int, string> m_texts = new Dictionary<int, string>();
	private List<BasicButton> m_buttons = new List<BasicButton>();
	private List<int> m_buttonLabels = new List<int>();
	private Action m_tapAction;
	private bool m_pressed;
	private bool m_leaving;

	public MenuStateFrame(MenuScene _scene)
	{
		p_scene = _scene;
	}

	public Camera touchCamera
	{
		get { return p_scene.entityEngine.m_camera; }
	}

	/// <summary>
	/// The exit button first, then background and title tweening in, as TipJarState.enter does.
	/// </summary>
	public void open(bool _withExitButton)
	{
		m_leaving = false;
		m_tapAction = null;
		m_exitButton = _withExitButton ? makeButton(60, BriefingStateLayout.exitButtonPosition, EXIT_EVENT) : null;

		//3.5 inch iPhones and the 4 inch iPhone look, as in TipJarState
		Vector3 plus = Vector3.zero;
		if (BattleParams.SCREENSIZE_MULTIPLIER == 0.5f)
		{
			plus = BriefingStateLayout.bossStartPositionPlus;
		}
		Vector3 titleEnd = BriefingStateLayout.bossTweenBonus + BriefingStateLayout.banderollPositionAdd;
		float scale = 0.95f;
		if (BattleParams.IPHONE_ASPECT_RATIO)
		{
			plus = BriefingStateLayout.bossStartPositionPlus2;
			titleEnd += BriefingStateLayout.banderollPositionAddPlus;
			scale = 0.882f;
		}
		Vector3 start = BriefingStateLayout.bossStartPosition + plus;
		m_backgroundEntityID = addPanel(44, start, -100, scale, Vector3.zero, BriefingStateLayout.bossTweenBonus);
		m_titleEntityID = addPanel(59, start + BriefingStateLayout.banderollPositionAdd, 100, scale, BriefingStateLayout.banderollPositionAdd, titleEnd);

		FTouchManager.addReceiver(this);
		EventManager.dispatchEvent(TLEventType.Scene, "hideFaceCredits");
	}

	/// <summary>
	/// Tweens out and goes back to the level list 0.22 s later; asking again changes nothing.
	/// </summary>
	public void leave()
	{
		if (m_leaving)
		{
			return;
		}
		m_leaving = true;
		clearButtons();
		clearTexts();
		p_scene.entityEngine.removeEntity(m_titleEntityID);
		m_titleEntityID = -1;
		p_scene.entityEngine.removeEntityTweens(m_backgroundEntityID);
		p_scene.entityEngine.addEntityTween(m_backgroundEntityID, TweenProperty.position, TweenStyle.linear, BriefingStateLayout.bossTweenBonus, Vector3.zero, 0.16f, 0.1f);
		EventManager.dispatchDelayedEvent(TLEventType.Scene, "exitMainMenuState", 0, 0f, Vector3.zero, 0.22f);
	}

	/// <summary>
	/// Removes everything the screen made (the state's exit).
	/// </summary>
	public void close()
	{
		FTouchManager.removeReceiver(this);
		clearButtons();
		clearTexts();
		if (m_exitButton != null)
		{
			p_scene.entityEngine.removeEntity(m_exitButton.entityId);
			m_exitButton.entityId = -1;
			m_exitButton = null;
		}
		foreach (int id in new int[] { m_backgroundEntityID, m_titleEntityID })
		{
			if (id != -1)
			{
				p_scene.entityEngine.removeEntity(id);
			}
		}
		m_backgroundEntityID = -1;
		m_titleEntityID = -1;
	}

	public int addText(string _text, Vector3 _position, float _size, FAlign _yAlign)
	{
		float multiplier = BattleParams.SCREENSIZE_MULTIPLIER;
		int id = p_scene.fontEngine.createString(_text, _position * multiplier, _size * multiplier, FAlign.CENTER, _yAlign);
		if (id >= 0)
		{
			m_texts[id] = _text;
		}
		return id;
	}

	public void removeText(int _id)
	{
		if (m_texts.Remove(_id))
		{
			p_scene.fontEngine.removeStringWithAnchor(_id);
		}
	}

	public void addButton(int _frame, Vector3 _position, string _event, string _label)
	{
		m_buttons.Add(makeButton(_frame, _position, _event));
		m_buttonLabels.Add(addText(_label, _position, 1f, FAlign.CENTER));
	}

	public void clearButtons()
	{
		foreach (BasicButton button in m_buttons)
		{
			p_scene.entityEngine.removeEntity(button.entityId);
			button.entityId = -1;
		}
		foreach (int id in m_buttonLabels)
		{
			removeText(id);
		}
		m_buttons.Clear();
		m_buttonLabels.Clear();
	}

	/// <summary>
	/// From now on a tap anywhere (pressed after this call) runs _action.
	/// </summary>
	public void setTapAction(Action _action)
	{
		m_tapAction = _action;
		m_pressed = false;
	}

	public void touchPressed(Vector3 _worldPos)
	{
		m_pressed = true;
	}

	public void touchDragged(Vector3 _worldPos)
	{
	}

	public void touchReleased(Vector3 _worldPos)
	{
		bool tapped = m_pressed && m_tapAction != null && !m_leaving;
		m_pressed = false;
		if (tapped)
		{
			m_tapAction();
		}
	}

	private void clearTexts()
	{
		foreach (int id in m_texts.Keys)
		{
			p_scene.fontEngine.removeStringWithAnchor(id);
		}
		m_texts.Clear();
	}

	private int addPanel(int _frame, Vector3 _position, float _order, float _scale, Vector3 _from, Vector3 _to)
	{
		int entityID = p_scene.entityEngine.addEntity(EntityType.Effect);
		int spriteID = p_scene.entityEngine.createEntitySprite(entityID, p_scene.directorSpriteEngine, _position, MenuUIFrames.getFrame(_frame));
		p_scene.entityEngine.setEntityVisualScale(entityID, _scale);
		p_scene.directorSpriteEngine.setSpriteOrder(spriteID, _order, true);
		p_scene.entityEngine.addEntityTween(entityID, TweenProperty.position, TweenStyle.linear, _from, _to, 0.16f, 0f);
		return entityID;
	}

	private BasicButton makeButton(int _frame, Vector3 _position, string _event)
	{
		FFrame frame = MenuUIFrames.getFrame(_frame);
		FSpriteEngine sEngine = p_scene.directorSpriteEngine;
		BasicButton button = new BasicButton(p_scene, p_scene.entityEngine, sEngine, frame, _event);
		int spriteID = p_scene.entityEngine.createEntitySprite(button.entityId, sEngine, Vector3.zero, frame);
		p_scene.entityEngine.setEntityPosition(button.entityId, _position);
		// Above the background (-100) and the title (100), as TipJarState's exit button
		sEngine.setSpriteOrder(spriteID, 10000, true);
		return button;
	}
}
