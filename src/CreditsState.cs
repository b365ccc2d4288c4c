/*
 * Shows the credits when the state is entered: a full-size heading, three columns of titles and
 * names at 0.7 size, and small print at half size. All of them go into a frame that is closed on
 * exit. An exit event only asks the frame to leave; exit itself closes the frame and drops the
 * listener.
 */
using UnityEngine;

/// <summary>
/// The credits: heading on the title banderoll, the titles and names in three columns, the small
/// print below; exit goes back.
/// </summary>
public class CreditsState : IListenerDispatcher, IState
{
	private const float NAMES_SIZE = 0.7f;

	private MenuStateFrame m_frame;

	public CreditsState(MenuScene _scene)
	{
		m_frame = new MenuStateFrame(_scene);
	}

	public void enter(IStatedObject _parent)
	{
		EventManager.addEventListener(this, TLEventType.State);
		m_frame.open(true);
		// The three columns sit at column - spacing, column and column + spacing, so the middle
		// one is at creditsColumnPosition itself.
		Vector3 column = BriefingStateLayout.creditsColumnPosition;
		Vector3 spacing = BriefingStateLayout.creditsColumnSpacing;
		m_frame.addText(TextStrings.creditsHeading, BriefingStateLayout.titleTextPosition, 1f, FAlign.CENTER);
		m_frame.addText(TextStrings.creditsTitleConcept + "\n" + TextStrings.creditsNamesConcept + "\n\n" + TextStrings.creditsTitleDesign + "\n" + TextStrings.creditsNamesDesign, column - spacing, NAMES_SIZE, FAlign.TOP);
		m_frame.addText(TextStrings.creditsTitleMusic + "\n" + TextStrings.creditsNamesMusic + "\n\n" + TextStrings.creditsTitleProducer + "\n" + TextStrings.creditsNamesProducer, column, NAMES_SIZE, FAlign.TOP);
		m_frame.addText(TextStrings.creditsTitleProgramming + "\n" + TextStrings.creditsNamesProgramming, column + spacing, NAMES_SIZE, FAlign.TOP);
		m_frame.addText(TextStrings.smallPrint, BriefingStateLayout.smallPrintPosition, 0.5f, FAlign.BOTTOM);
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
}
