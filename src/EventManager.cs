using UnityEngine;
using System.Collections.Generic;

public enum TLEventType
{
	Application,
	Achievement,
	Scene,
	State
}

public interface IListenerDispatcher
{
	void handleEvent(int _eventIndex);
}

public class CEvent
{
	public TLEventType m_type;
	public string m_message;
	public int m_int;
	public float m_float;
	public Vector3 m_vector;
	public float m_dueTime;
}

/// <summary>
/// Listeners are told an index into m_events. Slots are reused round the ring, so an index stays
/// valid while its event is handled, nested dispatches included.
/// </summary>
public static class EventManager
{
	private const int EVENT_SLOTS = 64;

	public static CEvent[] m_events = new CEvent[EVENT_SLOTS];
	private static int m_nextSlot = 0;
	private static Dictionary<TLEventType, List<IListenerDispatcher>> m_listeners = new Dictionary<TLEventType, List<IListenerDispatcher>>();
	private static List<CEvent> m_delayedEvents = new List<CEvent>();

	public static void addEventListener(IListenerDispatcher _listener, TLEventType _type)
	{
		if (!m_listeners.ContainsKey(_type))
		{
			m_listeners[_type] = new List<IListenerDispatcher>();
		}
		if (!m_listeners[_type].Contains(_listener))
		{
			m_listeners[_type].Add(_listener);
		}
	}

	public static void removeEventListeners(IListenerDispatcher _listener)
	{
		foreach (List<IListenerDispatcher> listeners in m_listeners.Values)
		{
			listeners.Remove(_listener);
		}
	}

	public static void dispatchEvent(TLEventType _type, string _message, int _int = 0)
	{
		CEvent e = new CEvent();
		e.m_type = _type;
		e.m_message = _message;
		e.m_int = _int;
		deliver(e);
	}

	public static void dispatchDelayedEvent(TLEventType _type, string _message, int _int, float _float, Vector3 _vector, float _delay)
	{
		CEvent e = new CEvent();
		e.m_type = _type;
		e.m_message = _message;
		e.m_int = _int;
		e.m_float = _float;
		e.m_vector = _vector;
		e.m_dueTime = Time.time + _delay;
		// Kept in the order they fall due; equal times keep the order they were sent in.
		int i = m_delayedEvents.Count;
		while (i > 0 && m_delayedEvents[i - 1].m_dueTime > e.m_dueTime)
		{
			i--;
		}
		m_delayedEvents.Insert(i, e);
	}

	public static void update()
	{
		while (m_delayedEvents.Count > 0 && m_delayedEvents[0].m_dueTime <= Time.time)
		{
			CEvent e = m_delayedEvents[0];
			m_delayedEvents.RemoveAt(0);
			deliver(e);
		}
	}

	private static void deliver(CEvent _event)
	{
		List<IListenerDispatcher> listeners;
		if (!m_listeners.TryGetValue(_event.m_type, out listeners))
		{
			return;
		}
		int index = m_nextSlot;
		m_nextSlot = (m_nextSlot + 1) % EVENT_SLOTS;
		m_events[index] = _event;
		// A listener may add or remove listeners while it handles the event: go through a copy,
		// and skip those removed meanwhile.
		foreach (IListenerDispatcher listener in listeners.ToArray())
		{
			if (listeners.Contains(listener))
			{
				listener.handleEvent(index);
			}
		}
	}
}
