/*
 * Runs the level-selection menu of a MenuScene. enter fills a scrollable list with a briefing card
 * and one card per game mode, starts it, and may open a multiplayer or purchase reminder; exit
 * shuts the list down and unregisters. In the full game every mode card is enabled. Otherwise the
 * weekday picks one trial mode, every mode but Original and that one is locked, and a purchase
 * card ends the list. The only state event handled selects Original mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TLUtilities;

/// <summary>
/// Uses MenuScene
/// </summary>
public class SlidingMenuState : IListenerDispatcher, IState {
	
	private MenuScene p_scene;

	// List of level selection cards
	public ScrollableList m_levelList;
	
	public SlidingMenuState(MenuScene _scene)
	{
		p_scene = _scene;

		if (Main.IS_FULL_GAME) {
			// Seven slots: the briefing card plus six mode cards.
			m_levelList = new ScrollableList(p_scene, 7);
		}
		else {
			int offset = 0;
			// Eight slots: briefing, six mode cards and the purchase card.
			int listSize = 8 + offset;
			m_levelList = new ScrollableList(p_scene, listSize);
		}
	}
	
	public void enter(IStatedObject _parent)
	{
		// Requested only when not already shown; exit always hides them.
		if (!p_scene.m_faceCreditsButtonsShown)
		{
			EventManager.dispatchEvent(TLEventType.Scene, "showFaceCredits");
		}

		EventManager.addEventListener(this, TLEventType.State);
		int buyFullGameCardID = -1;
		if (Main.IS_FULL_GAME) {
			// Briefing card
			int i = 0;
			m_levelList.addItem(i, new BriefingCard(m_levelList));
			
			// Default mode
			i++;
			m_levelList.addItem(i, new LevelCard(m_levelList, Modes.Original, -1, CardState.Enabled));
			
			// Phantom mode
			i++;
			m_levelList.addItem(i, new LevelCard(m_levelList, Modes.Phantom, -1, CardState.Enabled));
			
			// Fat Lady mode
			i++;
			m_levelList.addItem(i, new LevelCard(m_levelList, Modes.FatLady, -1, CardState.Enabled));
			
			// Deathmatch mode
			i++;
			m_levelList.addItem(i, new LevelCard(m_levelList, Modes.RoyalRumble, -1, CardState.Enabled));
			
			// Bouncebowl mode
			i++;
			m_levelList.addItem(i, new LevelCard(m_levelList, Modes.Powerups, -1, CardState.Enabled));
			
			// Last Man Standing mode
			i++;
			m_levelList.addItem(i, new LevelCard(m_levelList, Modes.LastManStanding, -1, CardState.Enabled));
			i++;
		}
		else {
			// Briefing card
			int i = 0;
			m_levelList.addItem(i, new BriefingCard(m_levelList));
			i++;

			Modes newModeForTodayTrial;
			// Local weekday: Monday takes the default, Original, which is already enabled, so that
			// day has no TrialEnabled card; on Wednesday RoyalRumble at list index 3 is the trial
			// card.
			DayOfWeek weekday = DateTime.Now.DayOfWeek;
			switch (weekday) {
			default:					newModeForTodayTrial = Modes.Original;			break;
			case DayOfWeek.Tuesday:		newModeForTodayTrial = Modes.Phantom;			break;
			case DayOfWeek.Wednesday:	newModeForTodayTrial = Modes.RoyalRumble;		break;
			case DayOfWeek.Thursday:	newModeForTodayTrial = Modes.Powerups;			break;
			case DayOfWeek.Friday:		newModeForTodayTrial = Modes.LastManStanding;	break;
			case DayOfWeek.Sunday:
			case DayOfWeek.Saturday:	newModeForTodayTrial = Modes.FatLady;			break;
			}

			Modes[] modeTrialOrder = {
				Modes.Original,
				Modes.Phantom,
				Modes.RoyalRumble,
				Modes.Powerups,
				Modes.LastManStanding,
				Modes.FatLady
			};

			for(int j = 0; j < modeTrialOrder.Length; j++) {
				Modes nextMode = modeTrialOrder[j];
				CardState thisCardState;
				// Original is checked first, so it stays Enabled even when it is today's trial
				// mode.
				if(nextMode == Modes.Original) {
					thisCardState = CardState.Enabled;
				}
				else if(nextMode == newModeForTodayTrial) {
					thisCardState = CardState.TrialEnabled;
				}
				else {
					thisCardState = CardState.Locked;
				}
				m_levelList.addItem(i, new LevelCard(m_levelList, nextMode, thisCardState));
				i++;
			}

			// Index 7 after the briefing and six modes; it stays -1 in the full game, which blocks
			// the purchase reminder.
			buyFullGameCardID = i;

			m_levelList.addItem(i, new BuyFullGameCard(m_levelList));
			i++;
		}


		m_levelList.startLogic();
		AnalyticsManager.oneTimeEvent(OneTimeEvents.Menu);

		int returnsToGameTotal = ExtraStatistics.returnsToGameTotal;
		bool humanPlayers = ExtraStatistics.maxHumanPlayersUsed > 1;
		bool timeForMultiplayerReminder = ExtraStatistics.readyToShowMultiplayerReminder();
		bool timeForPurchaseReminder = ExtraStatistics.readyToShowPurchaseReminder();

		// Becomes false only when a reminder is shown, so a multiplayer reminder skips the
		// purchase block below.
		bool shownAdThisTimeAlready = true;
		// Applies only when no more than one human player has ever been used.
		if(!humanPlayers) {
			ValvorioAppington.playAppingtonPlacementID("4");
			if(returnsToGameTotal >= 2 && !humanPlayers && timeForMultiplayerReminder) {
				shownAdThisTimeAlready = false;
				ExtraStatistics.markLastMultiplayerReminderNow();
				p_scene.customBriefingSelected(CustomBriefingOptions.MultiplayerReminder, null);
			}
			else {
				ValvorioAppington.playAppingtonPlacementID("6");
			}
		}

		if(!Main.IS_FULL_GAME && shownAdThisTimeAlready) {
			ValvorioAppington.playAppingtonPlacementID("5");
			// Needs at least two returns to the game, readyToShowPurchaseReminder true and a
			// purchase card; it selects that card rather than opening a briefing.
			if(returnsToGameTotal >= 2 && timeForPurchaseReminder && buyFullGameCardID > -1) {
				shownAdThisTimeAlready = false;
				ExtraStatistics.markLastPurchaseReminderNow();
				m_levelList.selectItem(buyFullGameCardID);
			}
		}

		QuitConfirmation.enableQuittingWithBackButton();
	}

	public void exit()
	{
		// Undoes enter: back-button quitting, face credits, the list and the listener.
		QuitConfirmation.disableQuittingWithBackButton();
		EventManager.dispatchEvent(TLEventType.Scene, "hideFaceCredits");

		m_levelList.shutdown();
		EventManager.removeEventListeners(this);
	}

	public void handleEvent(int _eventIndex)
	{
		CEvent e = EventManager.m_events[_eventIndex];
		switch (e.m_message) {
		case "exitCampaignMenu":
			QuitConfirmation.disableQuittingWithBackButton();
			p_scene.levelSelected(Modes.Original);
			break;
		default:
			break;
		}
	}
	public void initialize() {}
	public void update() {}
	public void execute() {}
}
