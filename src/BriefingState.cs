using UnityEngine;

/// <summary>
/// The briefing slides, one at a time: a tap shows the next; after the last, and on exit, back
/// to the level list.
/// </summary>
public class BriefingState : IListenerDispatcher, IState
{
	private MenuStateFrame m_frame;
	private int m_slide;
	private int m_slideTextID = -1;

	public BriefingState(MenuScene _scene)
	{
		m_frame = new MenuStateFrame(_scene);
	}

	public void enter(IStatedObject _parent)
	{
		EventManager.addEventListener(this, TLEventType.State);
		m_frame.open(true);
		m_slide = -1;
		m_slideTextID = -1;
		nextSlide();
		m_frame.setTapAction(nextSlide);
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
		if (EventManager.m_events[_eventIndex].m_message == MenuStateFrame.EXIT_EVENT)
		{
			m_frame.leave();
		}
	}

	private void nextSlide()
	{
		m_frame.removeText(m_slideTextID);
		m_slide++;
		if (m_slide < TextStrings.briefingSlides.Length)
		{
			m_slideTextID = m_frame.addText(TextStrings.briefingSlides[m_slide], BriefingStateLayout.mainTextPosition, 1f, FAlign.TOP);
		}
		else
		{
			m_frame.leave();
		}
	}
}
