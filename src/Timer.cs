/*
 * A MonoBehaviour that counts one pending action down by each frame's deltaTime and runs it at
 * zero or below; setTimer replaces the action and resetClear cancels it.
 */
using UnityEngine;
using System;

/// <summary>
/// Holds one pending action; a new setTimer replaces it.
/// </summary>
public class Timer : MonoBehaviour
{
	private float m_timeLeft;
	private Action m_action;

	public static Timer create()
	{
		return new GameObject("Timer").AddComponent<Timer>();
	}

	public void setTimer(float _seconds, Action _action)
	{
		m_timeLeft = _seconds;
		m_action = _action;
	}

	public void resetClear()
	{
		m_action = null;
	}

	private void Update()
	{
		if (m_action == null)
		{
			return;
		}
		m_timeLeft -= Time.deltaTime;
		if (m_timeLeft <= 0f)
		{
			// Cleared before the call, so the action may set a new timer.
			Action action = m_action;
			m_action = null;
			action();
		}
	}
}
