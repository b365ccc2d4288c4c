/*
 * Completes an achievement when a game ends with the sole human player as the winner, in the mode
 * set in requiredMode. Awake subscribes to achievement events, and handleEvent passes each
 * "GameEnded" winner ID to gameEnded.
 */
using UnityEngine;
using System;
using System.Linq;

public class WinSoloGame : Achievement, IListenerDispatcher
{
    public Modes requiredMode;

    public WinSoloGame()
    {
    }

    public void Awake()
    {
        EventManager.addEventListener(this, TLEventType.Achievement);
    }

    public override double getCurrentPercentage()
    {
        // Progress is all or nothing: 100 once completed locally or reported remotely, otherwise
        // 0.
        if (this.localState == AchievementState.CompletedLocal || this.localState == AchievementState.CompletedRemoteReported)
            return 100;
        else
            return 0.0f;
    }

    public void handleEvent(int _eventIndex)
    {
        CEvent cevent = EventManager.m_events[_eventIndex];
        switch (cevent.m_message)
        {
            case "GameEnded":
                this.gameEnded(cevent.m_int);
                break;
        }
    }

    private void gameEnded(int _winningPlayerID)
    {
        int nHuman = BattleScene.m_players.Where(character => character.isHuman()).Count();
        // A negative winner ID ends the check without completing.
        if (_winningPlayerID < 0)            
            return;
        if (BattleScene.m_players[_winningPlayerID].isHuman() && nHuman == 1 && BattleScene.m_currentMode == this.requiredMode)        
            markAsLocalComplete();
    }

    public override void loadLocalState()
    {
        // Outside IS_FULL_GAME, modes other than Original stay Locked and skip the base state
        // load.
        if (requiredMode != Modes.Original && !Main.IS_FULL_GAME)
        {
            this.localState = AchievementState.Locked;
            return;
        }
        base.loadLocalState();
    }
}
