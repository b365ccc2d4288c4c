using System.Collections.Generic;

/// <summary>
/// The menu's texture frames by id, set in MenuScene.loadFrames.
/// </summary>
public static class MenuUIFrames
{
	private static Dictionary<int, FFrame> m_frames = new Dictionary<int, FFrame>();

	public static void setFrame(int _id, FFrame _frame)
	{
		m_frames[_id] = _frame;
	}

	public static FFrame getFrame(int _id)
	{
		return m_frames[_id];
	}
}
