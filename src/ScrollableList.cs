using UnityEngine;
using System.Collections.Generic;

namespace TLUtilities
{
	/// <summary>
	/// The level cards side by side on the level card engine: a drag scrolls, a release snaps to
	/// the nearest card, a tap on a side card brings it to the centre and one on the centred card
	/// activates it.
	/// </summary>
	public class ScrollableList : IFTouchReceiver
	{
		// A release closer than this (card engine units) to its press is a tap
		private const float TAP_DISTANCE = 20f;
		// Touches further than this above or below the cards' centre line miss them
		private const float CARD_AREA_HALF_HEIGHT = 250f;
		private const float SNAP_TIME = 0.2f;
		private static readonly Color LOCKED_COLOR = new Color(0.5f, 0.5f, 0.5f, 1f);

		private MenuScene p_scene;
		private List<ListCard> m_items;
		// The centred position in cards (1.5 is halfway between cards 1 and 2)
		private float m_scroll;
		private bool m_pressed;
		private bool m_dragged;
		private float m_pressX;
		private float m_pressScroll;

		public ScrollableList(MenuScene _scene, int _size)
		{
			p_scene = _scene;
			m_items = new List<ListCard>(_size);
		}

		public MenuScene scene
		{
			get { return p_scene; }
		}

		public Camera touchCamera
		{
			get { return p_scene.entityEngine.m_camera; }
		}

		/// <summary>
		/// The list grows to take any index, so the trial's and the full game's sets both fit.
		/// </summary>
		public void addItem(int _index, ListCard _item)
		{
			while (m_items.Count <= _index)
			{
				m_items.Add(null);
			}
			m_items[_index] = _item;
		}

		public void startLogic()
		{
			FSpriteEngine engine = p_scene.levelCardSpriteEngine;
			m_scroll = Mathf.Clamp(Mathf.Round(m_scroll), 0, m_items.Count - 1);
			for (int i = 0; i < m_items.Count; i++)
			{
				ListCard card = m_items[i];
				Vector3 position = cardPosition(i);
				card.spriteId = engine.addSprite(position.x, position.y, position.z, MenuUIFrames.getFrame(card.frame));
				if (card.locked)
				{
					engine.setSpriteColor(card.spriteId, LOCKED_COLOR, true);
				}
			}
			FTouchManager.addReceiver(this);
		}

		/// <summary>
		/// Scrolls the card at _index to the centre.
		/// </summary>
		public void selectItem(int _index)
		{
			FSpriteEngine engine = p_scene.levelCardSpriteEngine;
			for (int i = 0; i < m_items.Count; i++)
			{
				engine.removeTweens(m_items[i].spriteId);
				engine.addTweenToSprite(m_items[i].spriteId, TweenProperty.position, TweenStyle.in_out_cubic, cardPosition(i), LevelCardLayout.cardSpacing * (i - _index), SNAP_TIME, 0f);
			}
			m_scroll = _index;
		}

		/// <summary>
		/// Removes the cards and stops taking touches; the next enter adds the cards again.
		/// </summary>
		public void shutdown()
		{
			FTouchManager.removeReceiver(this);
			m_pressed = false;
			foreach (ListCard card in m_items)
			{
				p_scene.levelCardSpriteEngine.removeSprite(card.spriteId);
				card.spriteId = -1;
			}
			m_items.Clear();
		}

		public void touchPressed(Vector3 _worldPos)
		{
			Vector3 local = toLocal(_worldPos);
			m_pressed = Mathf.Abs(local.y) <= CARD_AREA_HALF_HEIGHT;
			if (!m_pressed)
			{
				return;
			}
			m_dragged = false;
			m_pressX = local.x;
			m_pressScroll = m_scroll;
			// A press stops a snap under way: the cards jump to where it was going
			foreach (ListCard card in m_items)
			{
				p_scene.levelCardSpriteEngine.removeTweens(card.spriteId);
			}
			placeCards();
		}

		public void touchDragged(Vector3 _worldPos)
		{
			if (!m_pressed)
			{
				return;
			}
			float moved = toLocal(_worldPos).x - m_pressX;
			m_dragged = m_dragged || Mathf.Abs(moved) > TAP_DISTANCE;
			m_scroll = Mathf.Clamp(m_pressScroll - moved / LevelCardLayout.cardSpacing.x, 0, m_items.Count - 1);
			placeCards();
		}

		public void touchReleased(Vector3 _worldPos)
		{
			if (!m_pressed)
			{
				return;
			}
			m_pressed = false;
			float x = toLocal(_worldPos).x;
			if (m_dragged || Mathf.Abs(x - m_pressX) > TAP_DISTANCE)
			{
				selectItem(Mathf.RoundToInt(m_scroll));
				return;
			}
			int index = Mathf.Clamp(Mathf.RoundToInt(m_scroll + x / LevelCardLayout.cardSpacing.x), 0, m_items.Count - 1);
			if (index == Mathf.RoundToInt(m_scroll))
			{
				// This may leave the menu, which shuts the list down: nothing may follow it.
				m_items[index].activate();
			}
			else
			{
				selectItem(index);
			}
		}

		private Vector3 cardPosition(int _index)
		{
			return LevelCardLayout.cardSpacing * (_index - m_scroll);
		}

		private void placeCards()
		{
			for (int i = 0; i < m_items.Count; i++)
			{
				p_scene.levelCardSpriteEngine.setSpritePosition(m_items[i].spriteId, cardPosition(i), true);
			}
		}

		// Touches arrive in the camera's world units; the card engine's object is moved and scaled.
		private Vector3 toLocal(Vector3 _worldPos)
		{
			Transform engineTransform = p_scene.levelCardSpriteEngine.m_gameObject.transform;
			return (_worldPos - engineTransform.position) / engineTransform.localScale.x;
		}
	}
}
