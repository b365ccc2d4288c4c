/// <summary>
/// Device parameters, set by BashGame.initialize.
/// </summary>
public static class BattleParams
{
	public static float SCREENSIZE_MULTIPLIER = 1f;
	public static bool IPHONE_ASPECT_RATIO = false;
	public static bool LOW_END_SOUND = false;
}
