using System;

/// <summary>
/// Play statistics kept in the save: returns to the game, the most human players in a battle and
/// when the reminders were last shown.
/// </summary>
public class ExtraStatistics : IListenerDispatcher
{
	private const string RETURNS_KEY = "returnsToGameTotal";
	private const string MAX_HUMANS_KEY = "maxHumanPlayersUsed";
	private const string MULTIPLAYER_REMINDER_KEY = "lastMultiplayerReminder";
	private const string PURCHASE_REMINDER_KEY = "lastPurchaseReminder";

	public static int returnsToGameTotal;
	public static int maxHumanPlayersUsed;

	public static void init()
	{
		returnsToGameTotal = PmSaveInterface.loadValueInt(RETURNS_KEY);
		maxHumanPlayersUsed = PmSaveInterface.loadValueInt(MAX_HUMANS_KEY);
		if (PmSaveInterface.loadValueInt("launchedBefore") == 1)
		{
			countReturn();
		}
		EventManager.addEventListener(new ExtraStatistics(), TLEventType.Application);
	}

	public void handleEvent(int _eventIndex)
	{
		switch (EventManager.m_events[_eventIndex].m_message)
		{
		case "application pause":
			PmSaveInterface.saveValue("launchedBefore", 1);
			break;
		case "application resume":
			countReturn();
			break;
		}
	}

	private static void countReturn()
	{
		returnsToGameTotal++;
		PmSaveInterface.saveValue(RETURNS_KEY, returnsToGameTotal);
	}

	public static bool readyToShowMultiplayerReminder()
	{
		return readyToShow(MULTIPLAYER_REMINDER_KEY);
	}

	public static bool readyToShowPurchaseReminder()
	{
		return readyToShow(PURCHASE_REMINDER_KEY);
	}

	public static void markLastMultiplayerReminderNow()
	{
		PmSaveInterface.saveValue(MULTIPLAYER_REMINDER_KEY, DateTime.UtcNow.Ticks.ToString());
	}

	public static void markLastPurchaseReminderNow()
	{
		PmSaveInterface.saveValue(PURCHASE_REMINDER_KEY, DateTime.UtcNow.Ticks.ToString());
	}

	// No reminder shown yet, or the last at least a day ago.
	private static bool readyToShow(string _key)
	{
		string last = PmSaveInterface.loadValueString(_key);
		return string.IsNullOrEmpty(last) || DateTime.UtcNow - new DateTime(long.Parse(last)) >= TimeSpan.FromDays(1);
	}
}
