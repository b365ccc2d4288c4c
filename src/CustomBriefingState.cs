using UnityEngine;

/// <summary>
/// The full-game offer (Default), the trial's nag (DefaultNagWaitOrPurchase) and the reminder to
/// play with friends (MultiplayerReminder). StoreGooglePlay drives the purchase through it.
/// </summary>
public class CustomBriefingState : IListenerDispatcher, IState
{
	// Seconds before the nag shows its continue button
	private const float CONTINUE_DELAY = 3f;
	private const string TEXT_OFFER = "Get the full game!\n\nEvery mode, every day,\nno waiting.";
	private const string TEXT_NAG = "Enjoying the opera?\n\nThe full game opens\nevery mode, every day.";
	private const string TEXT_MULTIPLAYER = "The opera is best with friends!\n\nInvite them to play\ntogether on this device.";

	private MenuStateFrame m_frame;
	private int m_mainTextID = -1;
	// Time.time when the continue button appears, -1 for none
	private float m_continueTime = -1f;

	public CustomBriefingState(MenuScene _scene)
	{
		m_frame = new MenuStateFrame(_scene);
	}

	public void enter(IStatedObject _parent)
	{
		EventManager.addEventListener(this, TLEventType.State);
	}

	/// <summary>
	/// Runs right after enter; only the offer has an exit button.
	/// </summary>
	public void initialize(CustomBriefingOptions _options, string _optionalMessage)
	{
		m_frame.open(_options == CustomBriefingOptions.Default);
		m_mainTextID = -1;
		m_continueTime = -1f;
		switch (_options)
		{
		case CustomBriefingOptions.Default:
			setMainText(_optionalMessage ?? TEXT_OFFER);
			m_frame.addButton(57, BriefingStateLayout.buyButtonPosition, "buyFullGame", "BUY FULL GAME");
			break;
		case CustomBriefingOptions.DefaultNagWaitOrPurchase:
			setMainText(TEXT_NAG);
			m_frame.addButton(57, BriefingStateLayout.buyButtonPosition, "buyFullGame", "BUY FULL GAME");
			m_continueTime = Time.time + CONTINUE_DELAY;
			break;
		case CustomBriefingOptions.MultiplayerReminder:
			setMainText(TEXT_MULTIPLAYER);
			addContinueButton();
			break;
		}
	}

	public void execute()
	{
		if (m_continueTime >= 0f && Time.time >= m_continueTime)
		{
			addContinueButton();
		}
	}

	public void exit()
	{
		StoreGooglePlay.unlockStateExited();
		m_frame.close();
		EventManager.removeEventListeners(this);
	}

	public void handleEvent(int _eventIndex)
	{
		switch (EventManager.m_events[_eventIndex].m_message)
		{
		case "buyFullGame":
			m_frame.clearButtons();
			m_continueTime = -1f;
			StoreGooglePlay.startFullUnlockPurchase(this);
			break;
		case "continue":
		case MenuStateFrame.EXIT_EVENT:
			goBack();
			break;
		}
	}

	public void setMainText(string _text)
	{
		m_frame.removeText(m_mainTextID);
		m_mainTextID = m_frame.addText(_text, BriefingStateLayout.mainTextPosition, 1f, FAlign.TOP);
	}

	/// <summary>
	/// The purchase did not go through: the next tap goes back to the level list.
	/// </summary>
	public void releaseAfterNotCompletingPurchase()
	{
		m_frame.setTapAction(goBack);
	}

	public void unlockAfterSuccessfulPurchase()
	{
		Main.IS_FULL_GAME = true;
		Main.saveGameTypeSetting();
		m_frame.leave();
	}

	private void addContinueButton()
	{
		m_continueTime = -1f;
		m_frame.addButton(58, BriefingStateLayout.continueButtonPosition, "continue", "CONTINUE");
	}

	private void goBack()
	{
		if (!StoreGooglePlay.areRequestsOngoing())
		{
			m_frame.leave();
		}
	}
}
