/// <summary>
/// Game modes, the state of a mode's card, and a custom briefing's options.
/// </summary>
public enum Modes
{
	Original,
	Phantom,
	FatLady,
	RoyalRumble,
	LastManStanding,
	Powerups,
	Jarlsberg
}

public enum CardState
{
	Enabled,
	TrialEnabled,
	Locked
}

public enum CustomBriefingOptions
{
	Default,
	DefaultNagWaitOrPurchase,
	MultiplayerReminder
}
