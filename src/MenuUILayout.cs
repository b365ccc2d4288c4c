using UnityEngine;

// Positions in the UI units of a 1024x768 layout: the origin at the centre of the screen, y up.
public static class MenuUILayout
{
	public static readonly Vector3 hiddenPosition = new Vector3(0f, 2000f, 0f);
	public static readonly Vector3 curtainPosition = Vector3.zero;
	public static readonly Vector3 curtainTopPosition = new Vector3(0f, 156.5f, 0f);
	public static readonly Vector3 curtainTopPlus = new Vector3(0f, -43f, 0f);
	public static readonly Vector3 logoPosition = new Vector3(0f, 230f, 0f);
	public static readonly Vector3 logoPlus = new Vector3(0f, -43f, 0f);
	public static readonly Vector3 facebookButtonPosition = new Vector3(-440f, 300f, 0f);
	public static readonly Vector3 creditsButtonPosition = new Vector3(440f, 310f, 0f);
	public static readonly Vector3 gameCenterButtonPosition = new Vector3(-300f, 300f, 0f);
	public static readonly Vector3 everyPlayButtonPosition = new Vector3(300f, 300f, 0f);
	public static readonly Vector3 faceCreditsPlus = Vector3.zero;
	public static readonly Vector3 faceCreditsPlus2 = new Vector3(0f, 43f, 0f);
	public static readonly Vector3 briefingCardPosition = Vector3.zero;
}

public static class LevelCardLayout
{
	public static readonly Vector3 allCardsPos = new Vector3(0f, -60f, 0f);
	public static readonly Vector3 allCardsPlus = new Vector3(0f, -20f, 0f);
	public static readonly Vector3 allCardsPlus2 = Vector3.zero;
	// From one card's centre to the next, in card engine units.
	public static readonly Vector3 cardSpacing = new Vector3(480f, 0f, 0f);
}

public static class BriefingStateLayout
{
	// The screens start below the screen and tween up by bossTweenBonus.
	public static readonly Vector3 bossStartPosition = new Vector3(0f, -740f, 0f);
	public static readonly Vector3 bossStartPositionPlus = Vector3.zero;
	public static readonly Vector3 bossStartPositionPlus2 = new Vector3(0f, -43f, 0f);
	public static readonly Vector3 bossTweenBonus = new Vector3(0f, 720f, 0f);
	public static readonly Vector3 banderollPositionAdd = new Vector3(0f, 160f, 0f);
	public static readonly Vector3 banderollPositionAddPlus = new Vector3(0f, -30f, 0f);
	// Where the screens' buttons and texts sit once the background has tweened in.
	public static readonly Vector3 exitButtonPosition = new Vector3(430f, 260f, 0f);
	public static readonly Vector3 titleTextPosition = new Vector3(0f, 300f, 0f);
	public static readonly Vector3 mainTextPosition = new Vector3(0f, 230f, 0f);
	public static readonly Vector3 buyButtonPosition = new Vector3(0f, -190f, 0f);
	public static readonly Vector3 continueButtonPosition = new Vector3(0f, -295f, 0f);
	public static readonly Vector3 creditsColumnPosition = new Vector3(0f, 220f, 0f);
	public static readonly Vector3 creditsColumnSpacing = new Vector3(310f, 0f, 0f);
	public static readonly Vector3 smallPrintPosition = new Vector3(0f, -330f, 0f);
}
