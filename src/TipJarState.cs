/*
 * Shows a tip-jar screen on a MenuScene. enter registers for state events, creates an exit button,
 * a background panel and a title banner, and tweens the last two in. Any state event starts
 * leaving: the title entity is removed, the background tweens out, and exitMainMenuState is
 * dispatched after 0.22 seconds. exit then removes the button, background and listener. Entity ids
 * use -1 for absent, and each destroy step checks and resets it, so teardown can follow the
 * partial removal done while leaving. A nested button class adds a text label, and a static class
 * holds the menu and briefing text.
 */
using UnityEngine;

/// <summary>
/// Uses MenuScene
/// </summary>
public class TipJarState : IListenerDispatcher, IState {
	
	private MenuScene p_scene;

	// Exit button to go back to main menu
	private BasicButton exitButton;
	private int exitButtonSpriteID = -1;
	/// <summary>
	/// -1 marks an entity that does not exist yet or was already removed.
	/// </summary>
	private int backgroundEntityID = -1;
	private int backgroundSpriteID;
	private int titleBanderollEntityID = -1;
	private int titleBanderollSpriteID;

	//used for iPhone5 etc. wide aspect ratio
	private Vector3 backgroundPositioningPlus;

	/// <summary>
	/// Scales with the screen multiplier; a multiplier of 0.5 gives 0.5.
	/// </summary>
	private float textSize = 1f * BattleParams.SCREENSIZE_MULTIPLIER;
	
	public TipJarState(MenuScene _scene)
	{
		p_scene = _scene;
	}
	
	public void execute()
	{
	}
	
	public void enter(IStatedObject _parent)
	{
		// The listener is registered first; createBackground also starts the in-tweens.
		EventManager.addEventListener(this		, TLEventType.State);
		createExitButton();
		createBackground();
		createContent();

		EventManager.dispatchEvent(TLEventType.Scene, "hideFaceCredits");
	}

	public void exit()
	{
		// The background goes last; its -1 checks cover the title having already been removed by
		// tweenOutTitle.
		destroyExitButton();
		destroyContent();
		destroyBackground();
		EventManager.removeEventListeners(this);
	}
	
	public void handleEvent(int _eventIndex)
	{
		CEvent e = EventManager.m_events[_eventIndex];
		switch (e.m_message) {
		case "exitTipJar":
			break;
		}
		// The switch selects nothing, so every State event runs this sequence, not only
		// exitTipJar.
		tweenOutContent();
		destroyContent();
		tweenOutTitle();
		tweenOutBackground();
		// Posted with a 0.22 second delay, while the background out-tween is running.
		EventManager.dispatchDelayedEvent(TLEventType.Scene, "exitMainMenuState", 0, 0f, Vector3.zero, 0.22f);
	}
	
	private void createExitButton()
	{
		FFrame frame = MenuUIFrames.getFrame(60);
		FSpriteEngine sEngine = p_scene.directorSpriteEngine;
		// The button dispatches exitTipJar, which reaches handleEvent through the State listener.
		exitButton = new BasicButton(p_scene, p_scene.entityEngine, sEngine, frame, "exitTipJar");
		exitButtonSpriteID = p_scene.entityEngine.createEntitySprite(exitButton.entityId, sEngine, Vector3.zero, frame);
		Vector3 exitButtonNormalPosition = Vector3.zero;

		exitButton.entityEngine.setEntityPosition(exitButton.entityId, exitButtonNormalPosition);
		// 10000 is the largest of the three sort orders used here, against 100 for the title and
		// -100 for the background.
		sEngine.setSpriteOrder(exitButtonSpriteID, 10000, true);
	}

	private void destroyExitButton()
	{
		// Resetting to -1 makes a repeated call skip the removal.
		if(exitButton.entityId != -1) {
			p_scene.entityEngine.removeEntity(exitButton.entityId);
		}
		exitButton.entityId = -1;
	}

	private void createBackground()
	{
		backgroundEntityID = p_scene.entityEngine.addEntity(EntityType.Effect);
		titleBanderollEntityID = p_scene.entityEngine.addEntity(EntityType.Effect);

		backgroundPositioningPlus = Vector3.zero;

		//seems dirty, but this is best way we could get 3.5 inch iPhones look good
		if(BattleParams.SCREENSIZE_MULTIPLIER == 0.5f) {
			backgroundPositioningPlus = BriefingStateLayout.bossStartPositionPlus;
		}
		
		//4 inch iPhone look
		if (BattleParams.IPHONE_ASPECT_RATIO) {
			// If both conditions hold, this wide-aspect offset replaces the one above.
			backgroundPositioningPlus = BriefingStateLayout.bossStartPositionPlus2;
		}

		backgroundSpriteID = p_scene.entityEngine.createEntitySprite(backgroundEntityID, p_scene.directorSpriteEngine, BriefingStateLayout.bossStartPosition + backgroundPositioningPlus, MenuUIFrames.getFrame(44));
		// Both sprites share the base position and screen offset; the title adds
		// banderollPositionAdd.
		titleBanderollSpriteID = p_scene.entityEngine.createEntitySprite(titleBanderollEntityID, p_scene.directorSpriteEngine, BriefingStateLayout.banderollPositionAdd + BriefingStateLayout.bossStartPosition + backgroundPositioningPlus, MenuUIFrames.getFrame(59));

		//for the wide aspect ratio we need to match pixels such that the image does not leap down 2px
		if(BattleParams.IPHONE_ASPECT_RATIO) {
			// Both entities get the same scale, 0.882 on wide aspect and 0.95 otherwise, so they
			// stay aligned.
			p_scene.entityEngine.setEntityVisualScale(backgroundEntityID, 0.882f);
			p_scene.entityEngine.setEntityVisualScale(titleBanderollEntityID, 0.882f);
		}
		else {
			p_scene.entityEngine.setEntityVisualScale(backgroundEntityID, 0.95f);
			p_scene.entityEngine.setEntityVisualScale(titleBanderollEntityID, 0.95f);
		}
		p_scene.directorSpriteEngine.setSpriteOrder(backgroundSpriteID, -100, true);
		p_scene.directorSpriteEngine.setSpriteOrder(titleBanderollSpriteID, 100, true);
		tweenInBackground();
		tweenInTitle();
	}

	private void destroyBackground()
	{
		// Each entity's tweens are cleared before it is removed, and only when its id is set.
		if(backgroundEntityID != -1) {
			p_scene.entityEngine.removeEntityTweens(backgroundEntityID);
			p_scene.entityEngine.removeEntity(backgroundEntityID);	
		}
		if(titleBanderollEntityID != -1) {
			p_scene.entityEngine.removeEntityTweens(titleBanderollEntityID);
			p_scene.entityEngine.removeEntity(titleBanderollEntityID);	
		}

		backgroundEntityID = -1;
		titleBanderollEntityID = -1;
	}

	private void tweenInBackground()
	{
		// Clearing tweens first keeps only this position tween on the entity.
		p_scene.entityEngine.removeEntityTweens(backgroundEntityID);
		// Moves from Vector3.zero to bossTweenBonus over 0.16 seconds with no delay;
		// tweenOutBackground plays the reverse after a 0.1 second delay.
		p_scene.entityEngine.addEntityTween(backgroundEntityID, TweenProperty.position, TweenStyle.linear, Vector3.zero, BriefingStateLayout.bossTweenBonus, 0.16f, 0f);
	}
	
	private void tweenOutBackground()
	{
		p_scene.entityEngine.removeEntityTweens(backgroundEntityID);
		p_scene.entityEngine.addEntityTween(backgroundEntityID, TweenProperty.position, TweenStyle.linear, BriefingStateLayout.bossTweenBonus, Vector3.zero, 0.16f, 0.1f);
	}

	private void tweenInTitle()
	{
		Vector3 evenHigherIfIphoneWideAspect = Vector3.zero;
		if(BattleParams.IPHONE_ASPECT_RATIO) {
			evenHigherIfIphoneWideAspect = BriefingStateLayout.banderollPositionAddPlus;
		}
		p_scene.entityEngine.removeEntityTweens(titleBanderollEntityID);
		// The background's path offset by banderollPositionAdd, ending further by
		// banderollPositionAddPlus on wide aspect.
		p_scene.entityEngine.addEntityTween(titleBanderollEntityID, TweenProperty.position, TweenStyle.linear, Vector3.zero + BriefingStateLayout.banderollPositionAdd, BriefingStateLayout.bossTweenBonus + BriefingStateLayout.banderollPositionAdd + evenHigherIfIphoneWideAspect, 0.16f, 0f);
	}
	
	private void tweenOutTitle()
	{
		p_scene.entityEngine.removeEntityTweens(titleBanderollEntityID);
		p_scene.entityEngine.removeEntityTweens(titleBanderollEntityID);
		// No out-tween plays: the title entity is removed at once and its id reset so
		// destroyBackground skips it.
		p_scene.entityEngine.removeEntity(titleBanderollEntityID);
		titleBanderollEntityID = -1;
	}

	private void createContent()
	{
		Vector3 basePosition = Vector3.zero;
	}

	private void destroyContent()
	{
	}
	
	private void tweenInContent()
	{
	}
	
	private void tweenOutContent()
	{
	}

	//any extra button object that we want to enter into infocard tween library
	private class ShopButton : BasicButton
	{
		private string buttonLabel;
		private float textSize = 1f * BattleParams.SCREENSIZE_MULTIPLIER;

		private int labelID = -1;

		/// <summary>
		/// Starts with no label; createButtonLabel must be called to show one.
		/// </summary>
		public ShopButton(IScene _scene, FEntityEngine _entityEngine, FSpriteEngine _spriteEngine, FFrame _frame, string _eventToDispatch) : base(_scene, _entityEngine, _spriteEngine, _frame, _eventToDispatch)
		{
			buttonLabel = null;
			labelID = -1;	
		}

		public void createButtonLabel(string _buttonLabel, Vector3 _relativePosition)
		{
			buttonLabel = _buttonLabel;
			Vector3 textPosition = _relativePosition;
			// The cast requires the button's scene to be a MenuScene; any other scene type throws
			// InvalidCastException.
			MenuScene shopScene = (MenuScene)p_scene;
			// The position is used as given, without adding the button's own position.
			labelID = shopScene.fontEngine.createString(buttonLabel, textPosition, textSize, FAlign.CENTER, FAlign.TOP);
		}

		public void destroy()
		{
			MenuScene shopScene = (MenuScene)p_scene;
			// Only a created label is removed, then its id is reset; the button entity is removed
			// in every case.
			if (labelID != -1) {
				shopScene.fontEngine.m_spriteEngine.removeTweens(labelID);
				shopScene.fontEngine.removeStringWithAnchor(labelID);
			}
			labelID = -1;
			buttonLabel = null;
			shopScene.entityEngine.removeEntity(m_entityId);
		}
	}
}

/// <summary>
/// Display text for credits, info cards, buttons, act titles and briefing slides; a \n splits a
/// string into lines.
/// </summary>
public static class TextStrings {
	public const string creditsHeading = "Credits";
	public const string creditsTitleConcept = "Game Concept";
	public const string creditsTitleDesign = "Graphic Design";
	public const string creditsTitleMusic = "Music and Sound Effects";
	public const string creditsTitleProgramming = "Programming";
	public const string creditsTitleProducer = "Producer";
	public const string creditsNamesConcept = "Aaro Virta";
	public const string creditsNamesDesign = "Lauri Maki\nSanna Koski\nEero Lehto\nMarko Niemi\nVesa Heino\nPekka Rinne\nOlli Saari\nTimo Hakala";
	public const string creditsNamesMusic = "Kalle Vuori\nMatti Lind";
	public const string creditsNamesProgramming = "Tuomas Aho\nJuho Kivi\nMikko Lahti\nArto Peltonen\nRisto Nurmi\nHannu Karhu\nSeppo Laakso\nIlari Ranta";
	public const string creditsNamesProducer = "Veikko Pohja";
	public const string smallPrint = "Developed in cooperation with Torvetia Ltd.";

	//Settings -> Info -> Actual info cards
	public const string infoMovementTitle = "Controlling a tenor";
	public const string infoMovementText1 = "Tenor spins\nautomatically";
	public const string infoMovementText2 = "Hold button\nto run";
	public const string infoMovementText3 = "Release button\nto change direction";
	public const string BUTTON_AGAIN_MORE_FEELING = "AGAIN - WITH MORE FEELING";
	public const string BUTTON_CONTINUE_ACT_TWO = "CONTINUE TO ACT TWO";
	public const string BUTTON_CONTINUE_FINAL_ACT = "CONTINUE TO FINAL ACT";
	public const string BUTTON_LAST_NOT_LEAST = "LAST BUT NOT LEAST";
	public const string BUTTON_PLAY_AGAIN = "PLAY AGAIN";
	public const string BUTTON_RESUME = "RESUME";
	public const string BUTTON_START_ACT_ONE = "START ACT ONE";
	public const string BUTTON_STEAL_SPOTLIGHT = "STEAL THE SPOTLIGHT";
	public const string BUTTON_STEAL_SPOTLIGHT_FATLADY = "STEAL BACK THE SPOTLIGHT";
	public const string BUTTON_CATCH_SPOTLIGHT = "CATCH THE SPOTLIGHT";
	public const string BUTTON_INFO_DEATHMATCH = "KNOCK OTHERS OFF TO SCORE";
	public const string BUTTON_START_FINAL_ACT = "START FINAL ACT";
	/// <summary>
	/// Built once at type initialization from the number 9, giving "9 LIVES - STAY ON STAGE".
	/// </summary>
	public static readonly string BUTTON_INFO_LASTMANSTANDING = "" + 9 + " LIVES - STAY ON STAGE";

	public const string GAME_ACT_ONE = "Act I";
	public const string GAME_ACT_TWO = "Act II";
	public const string GAME_FINAL_ACT = "Final Act";

	/// <summary>
	/// Each entry is one briefing slide; \n breaks a line and \n\n leaves a blank line.
	/// </summary>
	public static readonly string[] briefingSlides = new string[] {
		"I'm Mr Giuseppe Veirdo,\nyour host here at the opera.\n\nI'm trying to make opera popular\namong the masses again.\n\nI came up with King of Opera -\nfight for fame battle for tenors!\n\nYour job is to control a tenor;\nSLOW: practice, FAST: showtime!",
		"A New Play Style:\n\nBounce Bowl!\n\nGear up for football\nand use training dummies\nto save you from falling!"
	};
}
