// Available is 0, so an achievement never saved reads as Available.
public enum AchievementState
{
	Available,
	Locked,
	CompletedLocal,
	CompletedRemoteReported
}
