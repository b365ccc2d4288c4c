using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Told of touches in the world units of its touchCamera.
/// </summary>
public interface IFTouchReceiver
{
	Camera touchCamera { get; }
	void touchPressed(Vector3 _worldPos);
	void touchDragged(Vector3 _worldPos);
	void touchReleased(Vector3 _worldPos);
}

/// <summary>
/// Reads the touches from Input once a frame (Main.Update) and tells every receiver.
/// </summary>
public static class FTouchManager
{
	private static List<IFTouchReceiver> m_receivers = new List<IFTouchReceiver>();

	public static void addReceiver(IFTouchReceiver _receiver)
	{
		if(!m_receivers.Contains(_receiver))
			m_receivers.Add(_receiver);
	}

	public static void removeReceiver(IFTouchReceiver _receiver)
	{
		m_receivers.Remove(_receiver);
	}

	public static void update()
	{
		for(int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			// Receivers may add or remove receivers while they answer.
			foreach(IFTouchReceiver receiver in m_receivers.ToArray())
			{
				if(!m_receivers.Contains(receiver))
					continue;
				Vector3 pos = receiver.touchCamera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0f));
				if(touch.phase == TouchPhase.Began)
					receiver.touchPressed(pos);
				else if(touch.phase == TouchPhase.Moved)
					receiver.touchDragged(pos);
				else if(touch.phase == TouchPhase.Ended)
					receiver.touchReleased(pos);
			}
		}
	}
}
