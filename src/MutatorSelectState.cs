/*
 * Shows one mode's screen through a MenuStateFrame. enter opens the frame with an exit button and
 * listens for State events. initialize stores the mode and adds its name and a START button. exit
 * closes the frame and stops listening. The exit event tweens the screen out, and startMode hands
 * the stored mode to the scene.
 */
using UnityEngine;

/// <summary>
/// A mode's own screen: its name, a start button for it and exit.
/// </summary>
public class MutatorSelectState : IListenerDispatcher, IState
{
	private MenuScene p_scene;
	private MenuStateFrame m_frame;
	private Modes m_mode;

	public MutatorSelectState(MenuScene _scene)
	{
		p_scene = _scene;
		m_frame = new MenuStateFrame(_scene);
	}

	public void enter(IStatedObject _parent)
	{
		EventManager.addEventListener(this, TLEventType.State);
		m_frame.open(true);
	}

	public void initialize(Modes _mode)
	{
		m_mode = _mode;
		m_frame.addText(_mode.ToString(), BriefingStateLayout.titleTextPosition, 1f, FAlign.CENTER);
		m_frame.addButton(58, BriefingStateLayout.buyButtonPosition, "startMode", "START");
	}

	public void execute()
	{
	}

	public void exit()
	{
		m_frame.close();
		EventManager.removeEventListeners(this);
	}

	public void handleEvent(int _eventIndex)
	{
		// The event's message picks the action; any other message is ignored.
		switch (EventManager.m_events[_eventIndex].m_message)
		{
		case MenuStateFrame.EXIT_EVENT:
			m_frame.leave();
			break;
		case "startMode":
			p_scene.levelSelected(m_mode);
			break;
		}
	}
}
