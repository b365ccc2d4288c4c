/*
 * Builds and runs the game's main menu. load creates sprite engines sized to the device's memory
 * tier, registers atlas frames, builds the curtain, logo and top buttons, subscribes to scene
 * events and creates the UI states it switches between. Each frame updateLogic advances the state
 * machine, and updateVisuals ramps up the music and updates the engines, both gated by
 * m_updateLogic, which load sets only after setup and destroy clears. Menu transitions arrive as
 * scene event messages in handleEvent, which tweens the top curtain, logo and buttons and changes
 * states. levelSelected hands off to battle setup by dispatching delayed events and tearing the
 * menu down through destroy.
 */
using System;
using UnityEngine;

//This is main menu class.
//This class handles all the UI/menu visuals, transitions and logic.
public class MenuScene : IListenerDispatcher, IScene, IStatedObject
{
	/// <summary>
	/// Vertical offset added to a button's shown position to get its hidden position above the
	/// screen; the show and hide tweens in handleEvent run between these two points.
	/// </summary>
	private const float TOP_BUTTON_HIDDEN_HEIGHT = 200f;
	
	public BattleScene p_game;
	private Camera p_uiCamera;
	private FEntityEngine m_entityEngine;
	private FSpriteEngine m_backgroundSpriteEngine;
	private FSpriteEngine m_background2SpriteEngine;
	public FSpriteEngine directorEngine;
	public FSpriteEngine m_levelCardSpriteEngine;
	public FFontEngine m_fontEngine;
	/// <summary>
	/// Sprite ids returned by createEntitySprite; they are later passed back to their sprite engine
	/// to set order, position, scale and tweens.
	/// </summary>
	private int m_curtain;
	private int m_curtainTop;
	private int m_logo;
	/// <summary>
	/// True while the top buttons sit at their shown position, so that repeated show or hide events
	/// start only one tween each; "instantHideFaceCredits" clears it without moving anything.
	/// </summary>
	public bool m_faceCreditsButtonsShown;
	/// <summary>
	/// Created in load; it holds the current UI state, which updateLogic advances each frame and
	/// destroy exits.
	/// </summary>
	private StateMachine m_UIstateMachine;
	private SlidingMenuState m_slidingState;
	private BriefingState m_briefingState;
	private TipJarState tipJarState;
	private CreditsState m_creditsState;
	private CustomBriefingState customBriefingState;
	private MutatorSelectState mutatorSelectState;
	
	/// <summary>
	/// Gate for updateLogic and updateVisuals; it stays false until load has built everything and
	/// goes back to false in destroy, so no update touches engines that are missing or already
	/// destroyed.
	/// </summary>
	private bool m_updateLogic;
	private Camera m_backgroundCamera;
	/// <summary>
	/// Music volume for the fade-in; it starts at 0, climbs in updateVisuals and is reset to 0 by
	/// destroy, so the next menu visit fades in again.
	/// </summary>
	private float m_backgroundMusicVolume;
	/// <summary>
	/// Set to true on every path in levelSelected that leaves the menu.
	/// </summary>
	public bool m_menuVisited;

	private FaceCreditsButton m_facebookButton;
	private FaceCreditsButton m_creditsButton;
	
	/// <summary>
	/// Optional button; each use first checks for null and for an entityId of -1.
	/// </summary>
	private FaceCreditsButton everyPlayButton;

	
	

	/// <summary>
	/// Optional button; each use is guarded by a null check.
	/// </summary>
	private FaceCreditsButton gameCenterOrRestoreButton;

	/// <summary>
	/// Entity ids stay at -1 until CreateBackgroundSprite and CreateSprites assign them; destroy
	/// removes both.
	/// </summary>
	private int m_backgroundSpriteEntity = -1;
	private int m_backgroundSpriteEntity2 = -1;
		
	

	private string m_name = "MenuScene";

	/// <summary>
	/// Only stores references; engines, sprites and states are still null until load runs.
	/// </summary>
	public MenuScene(BattleScene _game, Camera _camera)
	{
		this.p_game = _game;
		this.p_uiCamera = _camera;
		// The font engine is taken from a static on BattleScene instead of being created here, and
		// destroyEngines leaves it in place.
		this.m_fontEngine = BattleScene.m_fontEngine_Basic;
		this.m_backgroundCamera = Camera.main;
	}

	/// <summary>
	/// Static, so it outlives a single MenuScene; once set, later menu entries in the same run can
	/// take the nag briefing branch in handleEvent.
	/// </summary>
	private static bool hasVisitedMenuAfterBoot = false;

	/// <summary>
	/// Setup order matters: the engines must exist and the frames must be registered before the
	/// sprites are created, and m_updateLogic is switched on only at the very end, after the states
	/// exist.
	/// </summary>
	public void load()
	{
		BattleScene.m_networked = false;
		this.m_backgroundCamera.enabled = true;
		// Keeps updates off while the engines and states below are still being built.
		this.m_updateLogic = false;
		this.m_UIstateMachine = new StateMachine(this);
		this.createEngines ();
		this.loadFrames ();
		this.CreateBackgroundSprite ();
		this.CreateSprites ();
		// Scene events reach handleEvent from here on; destroy removes this listener.
		EventManager.addEventListener(this, TLEventType.Scene);
		this.m_briefingState = new BriefingState(this);
		this.tipJarState = new TipJarState(this);
		this.m_creditsState = new CreditsState(this);
		this.customBriefingState = new CustomBriefingState(this);
		this.mutatorSelectState = new MutatorSelectState(this);
		this.m_slidingState = new SlidingMenuState(this);
		this.m_updateLogic = true;
		// Frees assets left over from the previous scene, then removes the loading overlay object
		// once the menu is ready.
		Resources.UnloadUnusedAssets();
		UnityEngine.Object.Destroy(GameObject.Find("LoadingPlane"));
	}
	
	//Create the background sprite (curtain)
	//First the entity is created on the sprite engine and then the sprite itself.
	//Sprite is added into the sprite engine with a sprite location and a rect we're using for it
	//For anything to display the updateVisuals method has to be called...
	public void CreateBackgroundSprite()
	{

		// The curtain gets an entity of its own so destroy can remove it through one id.
		this.m_backgroundSpriteEntity = this.entityEngine.addEntity(EntityType.Effect);
		this.m_curtain = this.entityEngine.createEntitySprite (this.m_backgroundSpriteEntity, this.backgroundSpriteEngine, Vector3.zero, MenuUIFrames.getFrame(2));
		this.backgroundSpriteEngine.setSpriteOrder (this.m_curtain, 10, false);
		this.backgroundSpriteEngine.setSpritePosition (this.m_curtain, MenuUILayout.curtainPosition, true);
		// Wider screens get a stretched curtain: 16:9 gives an aspect of about 1.78 and passes the
		// check, while 4:3 (1.33) keeps the frame's own width.
		if(Camera.mainCamera.aspect > 1.59f)//make sure the main menu graphics cover the entire landscape
		{
			float spriteWidth = Screen.width;
			// Below 1024 pixels of width, the screen width is scaled by
			// PmDeviceInfo.screenInverseScaleFactor; the height always stays at the frame height,
			// so only the width is stretched.
			if(Screen.width < 1024)//if we're in low resolution, make the background 2048
			{
				spriteWidth = Screen.width*PmDeviceInfo.screenInverseScaleFactor;
			}
			this.backgroundSpriteEngine.setSpriteDimensions(this.m_curtain, spriteWidth, MenuUIFrames.getFrame(2).height);
		}
		this.entityEngine.setEntityPosition (this.m_backgroundSpriteEntity, Vector3.zero);
	}

	//Same as above
	public void CreateSprites()
	{
		// One entity carries both the curtain top and the logo, so removing it in destroy takes
		// away both sprites.
		this.m_backgroundSpriteEntity2 = this.entityEngine.addEntity(EntityType.Effect);
		this.m_curtainTop = this.entityEngine.createEntitySprite (this.m_backgroundSpriteEntity2, this.background2SpriteEngine, Vector3.zero, MenuUIFrames.getFrame(47));
		// Order -20 for the curtain top against 100 for the logo keeps the logo drawn on top of it
		// within the same engine.
		this.background2SpriteEngine.setSpriteOrder (this.m_curtainTop, -20, false);
		this.background2SpriteEngine.setSpritePosition (this.m_curtainTop, MenuUILayout.curtainTopPosition, true);
		
		if(Camera.mainCamera.aspect > 1.59f)//make sure the main menu graphics cover the entire landscape
		{
			float spriteWidth = Screen.width;
			if(Screen.width < 1024)//if we're in low resolution, make the background 2048
			{
				spriteWidth = Screen.width*PmDeviceInfo.screenInverseScaleFactor;
			}
			this.background2SpriteEngine.setSpriteDimensions(this.m_curtainTop, spriteWidth, MenuUIFrames.getFrame(47).height);
		}
		this.m_logo = this.entityEngine.createEntitySprite (this.m_backgroundSpriteEntity2, this.background2SpriteEngine, Vector3.zero, MenuUIFrames.getFrame(56));
		this.background2SpriteEngine.setSpriteOrder (this.m_logo, 100, false);
		// The logo starts at hiddenPosition and only becomes visible when a "showLogo" or
		// "showTop" event tweens it into place.
		this.background2SpriteEngine.setSpritePosition (this.m_logo, MenuUILayout.hiddenPosition, true);
		this.background2SpriteEngine.setSpriteScale (this.m_logo, 0.92f);
		
		// On the iPhone aspect, the positions set above are overwritten with offset ones and the
		// logo shrinks from 0.92 to 0.80.
		if(BattleParams.IPHONE_ASPECT_RATIO)//move a lot of the menu elements slightly for iphone 4S
		{
			this.background2SpriteEngine.setSpritePosition (this.m_curtainTop, MenuUILayout.curtainTopPosition+MenuUILayout.curtainTopPlus, true);
			this.background2SpriteEngine.setSpritePosition (this.m_logo, MenuUILayout.hiddenPosition+MenuUILayout.logoPlus, true);
			this.background2SpriteEngine.setSpriteScale (this.m_logo, 0.80f);
		}

		// This button is given the scene as its listener; its "Facebook" message is handled in
		// handleEvent.
		this.m_facebookButton = new FaceCreditsButton(this, this.m_entityEngine, this.background2SpriteEngine, this.fontEngine, MenuUIFrames.getFrame(54), "Facebook");
		this.m_entityEngine.setEntityPosition(this.m_facebookButton.entityId, MenuUILayout.hiddenPosition);
		this.m_entityEngine.setEntityOrder(this.m_facebookButton.entityId, 1e+10f);
		this.background2SpriteEngine.setSpriteOrder (this.m_facebookButton.entityId, 10, true);

		// Like the first button, it is placed at hiddenPosition and only tweens in on a
		// "showFaceCredits" event.
		this.m_creditsButton = new FaceCreditsButton(null, this.m_entityEngine, this.background2SpriteEngine, this.fontEngine, MenuUIFrames.getFrame(55), "Credits");
		this.m_entityEngine.setEntityPosition(this.m_creditsButton.entityId, MenuUILayout.hiddenPosition);
		this.background2SpriteEngine.setSpriteOrder (this.m_creditsButton.entityId, 10, true);
		
		// The buttons start at the hidden position.
		this.m_faceCreditsButtonsShown = false;
	}

	//Load the texture positions for all of the UI elements
	private void loadFrames()
	{
		// Registers atlas rectangles by frame id. They must be in place before
		// CreateBackgroundSprite and CreateSprites read ids 2, 47, 54, 55 and 56; the other ids
		// are not read in this class.
		MenuUIFrames.setFrame(54, new FFrame(304f, 459f, 130f, 216f));
		MenuUIFrames.setFrame(55, new FFrame(442f, 484f, 134f, 191f));
		MenuUIFrames.setFrame(68, new FFrame(582f, 459f, 130f, 216f));
		MenuUIFrames.setFrame(77, new FFrame(582f, 686f, 130f, 216f));
		MenuUIFrames.setFrame(2, new FFrame(0f, 0f, 1024f, 768f));
		MenuUIFrames.setFrame(47, new FFrame(0f, 0f, 1024f, 455f));//esirippu-yla
		MenuUIFrames.setFrame(56, new FFrame(280f, 686f, 289f, 296f));
		MenuUIFrames.setFrame(63, new FFrame(654f, 2f, 278f, 112f));
		MenuUIFrames.setFrame(64, new FFrame(646f, 115f, 93f, 110f));
		MenuUIFrames.setFrame(65, new FFrame(742f, 115f, 93f, 110f));
		MenuUIFrames.setFrame(86, new FFrame(557f, 125f, 78f, 87f));
		MenuUIFrames.setFrame(66, new FFrame(840f, 115f, 93f, 110f));
		MenuUIFrames.setFrame(67, new FFrame(444f, 246f, 85f, 86f));
		MenuUIFrames.setFrame(70, new FFrame(753f, 450f, 163f, 241f));
		MenuUIFrames.setFrame(45, new FFrame(480f, 500f, 507f, 500f));
		MenuUIFrames.setFrame(26, new FFrame(1f, 486f, 444f, 515f));
		MenuUIFrames.setFrame(27, new FFrame(436f, 0f, 424f, 496f));
		MenuUIFrames.setFrame(28, new FFrame(0f, 0f, 398f, 496f));
		MenuUIFrames.setFrame(71, new FFrame(1576f, 486f, 421f, 515f));
		MenuUIFrames.setFrame(73, new FFrame(472f, 1001f, 395f, 480f));
		MenuUIFrames.setFrame(72, new FFrame(1f, 1001f, 405f, 480f));
		MenuUIFrames.setFrame(46, new FFrame(1024f, 0f, 512f, 508f));
		MenuUIFrames.setFrame(42, new FFrame(1536f, 0f, 512f, 512f));
		MenuUIFrames.setFrame(69, new FFrame(968f, 500f, 512f, 512f));
		MenuUIFrames.setFrame(74, new FFrame(1305f, 1020f, 507f, 480f));
		MenuUIFrames.setFrame(76, new FFrame(1f, 1480f, 405f, 480f));
		MenuUIFrames.setFrame(78, new FFrame(880f, 1001f, 425f, 480f));
		MenuUIFrames.setFrame(79, new FFrame(407f, 1480f, 471f, 495f));
		MenuUIFrames.setFrame(80, new FFrame(900f, 1480f, 405f, 495));
		MenuUIFrames.setFrame(87, new FFrame(1835f, 990f, 170f, 170f));
		MenuUIFrames.setFrame(81, new FFrame(1693f, 1794f, 355f, 254f));
		MenuUIFrames.setFrame(82, new FFrame(1693f, 1539f, 355f, 254f));
		MenuUIFrames.setFrame(83, new FFrame(1337f, 1794f, 355f, 254f));
		MenuUIFrames.setFrame(84, new FFrame(1337f, 1539f, 355f, 254f));
		MenuUIFrames.setFrame(85, new FFrame(1800f, 1166f, 244f, 355f));
		
		MenuUIFrames.setFrame(44, new FFrame(1f, 1f, 1024f, 712f));
		MenuUIFrames.setFrame(57, new FFrame(486f, 722f, 548f, 94f));
		MenuUIFrames.setFrame(58, new FFrame(486f, 809f, 548f, 94f));
		MenuUIFrames.setFrame(59, new FFrame(600f, 900f, 320f, 80f));
		MenuUIFrames.setFrame(60, new FFrame(2f, 933f, 90f, 90f));
	}

	//Create the engines
	//Most engines rely on a shared material to reduce batch breaks in battle.
	//Menu uses a different material, and most menu elements are only drawn in the menu, and removed in battle.
	public void createEngines()
	{
		// The memory tier chooses the material variants: the full set, then "-low", then
		// "-superlow" for the level cards only, while the curtain and director materials use
		// "-low" in both lower tiers.
		int atlasSize = 1024;
		bool useAlpha = false;
		if (PmDeviceInfo.memoryCapacity >= PmDeviceInfo.QUALITY_LOW_MEM_LIMIT) {
			this.m_levelCardSpriteEngine = new FSpriteEngine ("graphics/LevelCardMaterial", this.p_uiCamera, 8, 200, 2048, 2048, false, true);
			this.m_backgroundSpriteEngine = new FSpriteEngine ("graphics/esirippu", this.p_uiCamera, 8, 1000, atlasSize, 1024, useAlpha, true);
			this.m_background2SpriteEngine = new FSpriteEngine ("graphics/esirippu-yla", this.p_uiCamera, 8, 1000, atlasSize, 1024, useAlpha, true);
			this.directorEngine = new FSpriteEngine ("graphics/DirectorUIMaterial", this.p_uiCamera, 8, 1000, 1024, 1024, false, true);
		} else if (PmDeviceInfo.memoryCapacity >= PmDeviceInfo.QUALITY_LOWEST_MEM_LIMIT) {
			this.m_levelCardSpriteEngine = new FSpriteEngine ("graphics/LevelCardMaterial-low", this.p_uiCamera, 8, 200, 2048, 2048, false, true);
			this.m_backgroundSpriteEngine = new FSpriteEngine ("graphics/esirippu-low", this.p_uiCamera, 8, 1000, atlasSize, 1024, useAlpha, true);
			this.m_background2SpriteEngine = new FSpriteEngine ("graphics/esirippu-yla-low", this.p_uiCamera, 8, 1000, atlasSize, 1024, useAlpha, true);
			this.directorEngine = new FSpriteEngine ("graphics/DirectorUIMaterial-low", this.p_uiCamera, 8, 1000, 1024, 1024, false, true);
		} else {
			this.m_levelCardSpriteEngine = new FSpriteEngine ("graphics/LevelCardMaterial-superlow", this.p_uiCamera, 8, 200, 2048, 2048, false, true);
			this.m_backgroundSpriteEngine = new FSpriteEngine ("graphics/esirippu-low", this.p_uiCamera, 8, 1000, atlasSize, 1024, useAlpha, true);
			this.m_background2SpriteEngine = new FSpriteEngine ("graphics/esirippu-yla-low", this.p_uiCamera, 8, 1000, atlasSize, 1024, useAlpha, true);
			this.directorEngine = new FSpriteEngine ("graphics/DirectorUIMaterial-low", this.p_uiCamera, 8, 1000, 1024, 1024, false, true);
		}
		// The level card engine is placed and scaled. A multiplier of exactly 0.5 adds
		// allCardsPlus2; otherwise the iPhone aspect adds allCardsPlus, so at most one offset ever
		// applies and the multiplier check takes precedence.
		this.m_levelCardSpriteEngine.m_gameObject.transform.position = LevelCardLayout.allCardsPos;
		this.m_levelCardSpriteEngine.m_gameObject.transform.localScale = this.m_levelCardSpriteEngine.m_gameObject.transform.localScale*BattleParams.SCREENSIZE_MULTIPLIER;
		if(BattleParams.SCREENSIZE_MULTIPLIER == 0.5f){
			this.m_levelCardSpriteEngine.m_gameObject.transform.position = this.m_levelCardSpriteEngine.m_gameObject.transform.position+LevelCardLayout.allCardsPlus2;
		}else if(BattleParams.IPHONE_ASPECT_RATIO)
		{
			this.m_levelCardSpriteEngine.m_gameObject.transform.position = this.m_levelCardSpriteEngine.m_gameObject.transform.position+LevelCardLayout.allCardsPlus;
		}
		// Moves the curtain-top engine 8 units along z from where it started, in addition to
		// scaling it like the other engines.
		this.m_background2SpriteEngine.m_gameObject.transform.position = this.m_background2SpriteEngine.m_gameObject.transform.position+new Vector3(0, 0, -8);
		this.m_background2SpriteEngine.m_gameObject.transform.localScale = this.m_background2SpriteEngine.m_gameObject.transform.localScale*BattleParams.SCREENSIZE_MULTIPLIER;
		this.directorEngine.m_gameObject.transform.position = MenuUILayout.briefingCardPosition;
		this.directorEngine.m_gameObject.transform.localScale = this.directorEngine.m_gameObject.transform.localScale*BattleParams.SCREENSIZE_MULTIPLIER;
		this.m_backgroundSpriteEngine.m_gameObject.transform.localScale = this.m_backgroundSpriteEngine.m_gameObject.transform.localScale*BattleParams.SCREENSIZE_MULTIPLIER;
		// The entity engine is created after the sprite engines; the sprite creation methods that
		// run next depend on it.
		this.m_entityEngine = new FEntityEngine(40, this.p_uiCamera, 8);
		// Scans every GameObject in the scene and marks those whose name matches one of the listed
		// helper names as DontDestroyOnLoad, so they survive the next scene load.
		UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		for (int n = 0; n < objects.Length; n++)
		{
			GameObject sceneObject = (GameObject)objects[n];
			string[] keptObjectNames = new string[]
			{
				"FTransformHelper", 
				"FSpriteEngine", 
				"FEntityEngineTransformHelper", 
				"SpriteTransformHelper"
			};
			for (int k = 0; k < keptObjectNames.Length; k++)
			{
				if (sceneObject.name == keptObjectNames[k])
				{
					UnityEngine.Object.DontDestroyOnLoad(sceneObject);
				}
			}
		}
		// The mesh filters and meshes of the four menu engines and of the shared font engine are
		// kept across scene loads as well.
		UnityEngine.Object.DontDestroyOnLoad(this.m_backgroundSpriteEngine.m_meshFilter);
		UnityEngine.Object.DontDestroyOnLoad(this.m_backgroundSpriteEngine.m_mesh);
		UnityEngine.Object.DontDestroyOnLoad(this.m_background2SpriteEngine.m_meshFilter);
		UnityEngine.Object.DontDestroyOnLoad(this.m_background2SpriteEngine.m_mesh);
		UnityEngine.Object.DontDestroyOnLoad(this.directorEngine.m_meshFilter);
		UnityEngine.Object.DontDestroyOnLoad(this.directorEngine.m_mesh);
		UnityEngine.Object.DontDestroyOnLoad(this.m_levelCardSpriteEngine.m_meshFilter);
		UnityEngine.Object.DontDestroyOnLoad(this.m_levelCardSpriteEngine.m_mesh);
		UnityEngine.Object.DontDestroyOnLoad(this.m_fontEngine.m_spriteEngine.m_meshFilter);
		UnityEngine.Object.DontDestroyOnLoad(this.m_fontEngine.m_spriteEngine.m_mesh);
	}
	
	/// <summary>
	/// Destroys the four menu sprite engines and drops the entity engine; the shared font engine is
	/// not touched.
	/// </summary>
	public void destroyEngines()
	{
		this.m_levelCardSpriteEngine.destroy();
		this.directorEngine.destroy();
		this.m_backgroundSpriteEngine.destroy();
		this.m_background2SpriteEngine.destroy();
		this.m_entityEngine = null;
	}

	//When the player has pressed to play the game with 
	//map area, the match duration and new mode settings.
	public void levelSelected(Modes _selectedMode)
	{
		// Any pending ad display is cancelled before the mode is handled.
		ValvorioAdManager.abortIncomingAdDisplay();
		// Jarlsberg tears the menu down first and then schedules "to setup" after 0.35 s and
		// "back" after 0.4 s, skipping the sound and analytics used for the other modes.
		if (_selectedMode == Modes.Jarlsberg)
		{
			BattleScene.m_currentMode = _selectedMode;
			BattleScene.m_menuMode = false;
			this.m_menuVisited = true;
			destroy();
			EventManager.dispatchDelayedEvent(TLEventType.Scene, "to setup", -1, -1f, Vector3.zero, 0.35f);
			EventManager.dispatchDelayedEvent(TLEventType.Scene, "back", -1, -1f, Vector3.zero, 0.4f);
			return;
		}
		// The integer Random.Range excludes its upper bound, so i is 0 to 3, and
		// m_sound_spot_signature needs at least four entries.
		int i = UnityEngine.Random.Range(0, 4);
		switch (_selectedMode)
		{
		case Modes.RoyalRumble:
		case Modes.Powerups:
		case Modes.Original:
			AudioManager.playEffect(BattleScene.m_sound_spot_signature[i], 1f);
			break;
		}
		// Modes that are not playable only get the sound above, if any, and the menu stays open.
		if (MenuScene.isPlayableGameMode(_selectedMode))
		{
			AnalyticsManager.modeSelected(_selectedMode);
			BattleScene.m_currentMode = _selectedMode;
			BattleScene.m_menuMode = false;
			this.m_menuVisited = true;
			// The delayed "to setup" event is queued before destroy removes this scene's
			// listeners.
			EventManager.dispatchDelayedEvent(TLEventType.Scene, "to setup", -1, -1f, Vector3.zero, 0.35f);
			destroy();
		}
	}

	/// <summary>
	/// Exactly six modes count as playable; Jarlsberg is not one of them and is handled on its own
	/// path in levelSelected.
	/// </summary>
	public static bool isPlayableGameMode(Modes _mode)
	{
		return _mode == Modes.Phantom || _mode == Modes.FatLady || _mode == Modes.RoyalRumble || _mode == Modes.LastManStanding || _mode == Modes.Powerups || _mode == Modes.Original;
	}


	/// <summary>
	/// Each selection method switches the state machine to its state and, on the iPhone aspect,
	/// dispatches "hideTop" to move the curtain top and logo out of the way.
	/// </summary>
	public void briefingStateSelected()
	{
		AnalyticsManager.programSelected();
		this.m_UIstateMachine.changeState(this.m_briefingState);
		if(BattleParams.IPHONE_ASPECT_RATIO)
		{
			EventManager.dispatchEvent(TLEventType.Scene, "hideTop");
		}
	}

	public void tipJarStateSelected()
	{
		this.m_UIstateMachine.changeState(this.tipJarState);
		if(BattleParams.IPHONE_ASPECT_RATIO)
		{
			EventManager.dispatchEvent(TLEventType.Scene, "hideTop");
		}
	}

	public void customBriefingSelected(CustomBriefingOptions _briefingUsageOptions = CustomBriefingOptions.Default, string _optionalMessage = null)
	{
		this.m_UIstateMachine.changeState(this.customBriefingState);
		// initialize runs after changeState, so the state receives its options only after it has
		// become current.
		this.customBriefingState.initialize (_briefingUsageOptions, _optionalMessage);
		if(BattleParams.IPHONE_ASPECT_RATIO)
		{
			EventManager.dispatchEvent(TLEventType.Scene, "hideTop");
		}
	}

	public void mutatorStateSelected(Modes _gameMode)
	{
		this.m_UIstateMachine.changeState(this.mutatorSelectState);
		// The chosen mode is passed in only after the state change, matching the order used in
		// customBriefingSelected.
		this.mutatorSelectState.initialize (_gameMode);
		if(BattleParams.IPHONE_ASPECT_RATIO)
		{
			EventManager.dispatchEvent(TLEventType.Scene, "hideTop");
		}
	}
	
	public string name
	{
		get
		{
			return this.m_name;
		}
		set
		{
			this.m_name = value;
		}
	}
	
	public FEntityEngine entityEngine
	{
		get
		{
			return this.m_entityEngine;
		}
	}
	
	public FSpriteEngine backgroundSpriteEngine
	{
		get
		{
			return this.m_backgroundSpriteEngine;
		}
	}
	
	public FSpriteEngine background2SpriteEngine
	{
		get
		{
			return this.m_background2SpriteEngine;
		}
	}

	public FSpriteEngine directorSpriteEngine
	{
		get
		{
			return this.directorEngine;
		}
	}

	public FSpriteEngine levelCardSpriteEngine
	{
		get
		{
			return this.m_levelCardSpriteEngine;
		}
	}
	
	public FFontEngine fontEngine
	{
		get
		{
			return this.m_fontEngine;
		}
	}

	public void initialize()
	{
		
	}
		
	//Update state machine. State machine has a current state
	//State is a class that has an update method inside it
	public void updateLogic()
	{
		// Nothing advances before load finishes or after destroy.
		if (!this.m_updateLogic)
		{
			return;
		}
		this.m_UIstateMachine.update();
	}

	private void updateDeviceOrientation()
	{
	}
	
	public void updateVisuals() //updates UI sprites, fades in-out music from and to menu
	{
		// Volume climbs by 0.01 per frame until it reaches 1, for example from 0 it takes about
		// 100 frames.
		if (this.m_backgroundMusicVolume < 1f && !BattleParams.LOW_END_SOUND)
		{
			// The ramp runs before the m_updateLogic gate, so it keeps going even while updates
			// are off; with LOW_END_SOUND there is no ramp at all.
			this.m_backgroundMusicVolume = Mathf.Min(this.m_backgroundMusicVolume + 0.01f, 1f);
			AudioManager.setVolume("music1", this.m_backgroundMusicVolume);
		}
		if (!this.m_updateLogic)
		{
			return;
		}
		//updates all entities in m_entityEngine
		this.m_entityEngine.update();
		//updates all text in m_fontEngine
		this.m_fontEngine.update();
		//updates background curtain
		this.m_backgroundSpriteEngine.update();
		//updates curtain-top and logo-sprite
		this.m_background2SpriteEngine.update();
		//updates briefing sprite
		this.directorEngine.update();
		//updates level card sprites
		this.m_levelCardSpriteEngine.update();
		this.m_levelCardSpriteEngine.update();
		//updates font sprites
		this.m_fontEngine.m_spriteEngine.update();
	}

	//Play some music, show or hide top part (curtain and logo).
	//Update facebook and creditbuttons into top left and right.
	//Events are used instead of instant logics in calls.
	public void handleEvent(int _eventIndex)
	{
		// The event is looked up by index in EventManager's shared list; only its message string
		// is used.
		CEvent curEvent = EventManager.m_events[_eventIndex];
		switch (curEvent.m_message)
		{
			
		case "enterMainMenuState":
		// Default shares this branch, so any message that matches no other case also runs the
		// main-menu entry.
		default:
			EventManager.dispatchEvent(TLEventType.Scene, "showLogo");
			if (!BattleParams.LOW_END_SOUND)
			{
				AudioManager.play("music1", BattleScene.m_sound_title_music, true, 0f);
			}
			else
			{
				AudioManager.stop("music1");
			}
			// On first launch (save value not 1) the briefing opens once and the value is set to
			// 1. On the next entry hasVisitedMenuAfterBoot is still false, so the sliding menu
			// opens and sets it. After that, if the game is not the full game, every entry shows
			// the custom briefing with the DefaultNagWaitOrPurchase option.
			if (PmSaveInterface.loadValueInt("EverLaunchedVersion15") != 1)
			{
				this.briefingStateSelected();
				PmSaveInterface.saveValue("EverLaunchedVersion15", 1);
			}
			else if (MenuScene.hasVisitedMenuAfterBoot && !Main.IS_FULL_GAME)
			{
				this.customBriefingSelected(CustomBriefingOptions.DefaultNagWaitOrPurchase, null);
			}
			else
			{
				MenuScene.hasVisitedMenuAfterBoot = true;
				this.m_UIstateMachine.changeState(this.m_slidingState);
			}
			break;
		case "exitMainMenuState":
			this.m_UIstateMachine.changeState(this.m_slidingState);
			break;
		case "hideFaceCredits":
			// Only acts when the buttons are shown; a second hide event does nothing.
			if (this.m_faceCreditsButtonsShown)
			{
				// Running tweens are removed first so the new tween does not compete with a
				// half-finished one.
				this.entityEngine.removeEntityTweens(this.m_facebookButton.entityId);
				this.entityEngine.removeEntityTweens(this.m_creditsButton.entityId);
				if(this.gameCenterOrRestoreButton != null){
					this.entityEngine.removeEntityTweens(this.gameCenterOrRestoreButton.entityId);
				}
				if(this.everyPlayButton != null && this.everyPlayButton.entityId != -1){
					this.entityEngine.removeEntityTweens(this.everyPlayButton.entityId);
				}
				
				float tweenTime = 0.3f;
				Vector3 plusOffset = Vector3.zero;
				// The offset is chosen the same way as in createEngines: a multiplier of 0.5
				// first, then the iPhone aspect, otherwise zero.
				if(BattleParams.SCREENSIZE_MULTIPLIER == 0.5f)
				{
					plusOffset = MenuUILayout.faceCreditsPlus;
				}else if(BattleParams.IPHONE_ASPECT_RATIO)
				{
					plusOffset = MenuUILayout.faceCreditsPlus2;
				}
				// Moves from the shown to the hidden position. For example, a button position of
				// (100, 300, 0) with a multiplier of 0.5 and no offset is shown at (50, 150, 0)
				// and hidden at (50, 350, 0), over 0.3 s after a 0.02 s delay.
				this.entityEngine.addEntityTween(this.m_facebookButton.entityId, TweenProperty.position, TweenStyle.in_out_cubic, MenuUILayout.facebookButtonPosition*BattleParams.SCREENSIZE_MULTIPLIER-plusOffset, MenuUILayout.facebookButtonPosition*BattleParams.SCREENSIZE_MULTIPLIER-plusOffset+new Vector3(0, TOP_BUTTON_HIDDEN_HEIGHT, 0f), tweenTime, 0.02f);
				this.entityEngine.addEntityTween(this.m_creditsButton.entityId, TweenProperty.position, TweenStyle.in_out_cubic, MenuUILayout.creditsButtonPosition*BattleParams.SCREENSIZE_MULTIPLIER-plusOffset, MenuUILayout.creditsButtonPosition*BattleParams.SCREENSIZE_MULTIPLIER-plusOffset+new Vector3(0, TOP_BUTTON_HIDDEN_HEIGHT, 0f), tweenTime, 0f);

				if(this.gameCenterOrRestoreButton != null)
				{
					this.entityEngine.addEntityTween(this.gameCenterOrRestoreButton.entityId, TweenProperty.position, TweenStyle.in_out_cubic, MenuUILayout.gameCenterButtonPosition*BattleParams.SCREENSIZE_MULTIPLIER-plusOffset, MenuUILayout.gameCenterButtonPosition*BattleParams.SCREENSIZE_MULTIPLIER-plusOffset+new Vector3(0, TOP_BUTTON_HIDDEN_HEIGHT, 0f), tweenTime, 0.02f);
				}

				if(this.everyPlayButton != null && this.everyPlayButton.entityId != -1){
					this.entityEngine.addEntityTween(this.everyPlayButton.entityId, TweenProperty.position, TweenStyle.in_out_cubic, MenuUILayout.everyPlayButtonPosition*BattleParams.SCREENSIZE_MULTIPLIER-plusOffset, MenuUILayout.everyPlayButtonPosition*BattleParams.SCREENSIZE_MULTIPLIER-plusOffset+new Vector3(0, TOP_BUTTON_HIDDEN_HEIGHT, 0f), tweenTime, 0.02f);
				}
				
				this.m_faceCreditsButtonsShown = false;
			}
			break;
		case "showFaceCredits":
			// The buttons only come in when the saved "launchedBefore" value is 1; otherwise they
			// stay hidden and the flag stays false.
			if (!this.m_faceCreditsButtonsShown && PmSaveInterface.loadValueInt("launchedBefore") == 1)
			{
				this.entityEngine.removeEntityTweens(this.m_facebookButton.entityId);
				this.entityEngine.removeEntityTweens(this.m_creditsButton.entityId);
				if(this.gameCenterOrRestoreButton != null){
					this.entityEngine.removeEntityTweens(this.gameCenterOrRestoreButton.entityId);
				}
				if(this.everyPlayButton != null && this.everyPlayButton.entityId != -1){
					this.entityEngine.removeEntityTweens(this.everyPlayButton.entityId);
				}
				
				float tweenTime = 0.3f;
				Vector3 plusOffset = Vector3.zero;
				if(BattleParams.SCREENSIZE_MULTIPLIER == 0.5f)
				{
					plusOffset = MenuUILayout.faceCreditsPlus;
				}else if(BattleParams.IPHONE_ASPECT_RATIO)
				{
					plusOffset = MenuUILayout.faceCreditsPlus2;
				}
				// Same positions as the hide tween with start and end swapped; here the first
				// button starts at once and the second after 0.02 s.
				this.entityEngine.addEntityTween(this.m_facebookButton.entityId, TweenProperty.position, TweenStyle.in_out_cubic, MenuUILayout.facebookButtonPosition*BattleParams.SCREENSIZE_MULTIPLIER-plusOffset+new Vector3(0, TOP_BUTTON_HIDDEN_HEIGHT, 0f), MenuUILayout.facebookButtonPosition*BattleParams.SCREENSIZE_MULTIPLIER-plusOffset, tweenTime, 0);
				this.entityEngine.addEntityTween(this.m_creditsButton.entityId, TweenProperty.position, TweenStyle.in_out_cubic, MenuUILayout.creditsButtonPosition*BattleParams.SCREENSIZE_MULTIPLIER-plusOffset+new Vector3(0, TOP_BUTTON_HIDDEN_HEIGHT, 0f), MenuUILayout.creditsButtonPosition*BattleParams.SCREENSIZE_MULTIPLIER-plusOffset, tweenTime, 0.02f);

				if(this.gameCenterOrRestoreButton != null)
				{
					this.entityEngine.addEntityTween(this.gameCenterOrRestoreButton.entityId, TweenProperty.position, TweenStyle.in_out_cubic, MenuUILayout.gameCenterButtonPosition*BattleParams.SCREENSIZE_MULTIPLIER-plusOffset+new Vector3(0, TOP_BUTTON_HIDDEN_HEIGHT, 0f), MenuUILayout.gameCenterButtonPosition*BattleParams.SCREENSIZE_MULTIPLIER-plusOffset, tweenTime, 0f);
				}

				if(this.everyPlayButton != null && this.everyPlayButton.entityId != -1)
				{
					this.entityEngine.addEntityTween(this.everyPlayButton.entityId, TweenProperty.position, TweenStyle.in_out_cubic, MenuUILayout.everyPlayButtonPosition*BattleParams.SCREENSIZE_MULTIPLIER-plusOffset+new Vector3(0, TOP_BUTTON_HIDDEN_HEIGHT, 0f), MenuUILayout.everyPlayButtonPosition*BattleParams.SCREENSIZE_MULTIPLIER-plusOffset, tweenTime, 0f);
				}
				
				this.m_faceCreditsButtonsShown = true;
			}
			break;
		case "hideTop":
			// Subtracting (0, -250, 0) adds 250 to y, so the curtain top moves 250 up over 0.4 s
			// and the logo over 0.3 s, both starting from their shown positions.
			Vector3 plusOffset2 = Vector3.zero;
			if(BattleParams.IPHONE_ASPECT_RATIO)
			{
				plusOffset2 = MenuUILayout.logoPlus;
			}
			// Removing both sprites' tweens lets hide and show events interrupt each other without
			// stacking tweens.
			this.background2SpriteEngine.removeTweens(m_logo);
            this.background2SpriteEngine.removeTweens(m_curtainTop);
			this.background2SpriteEngine.addTweenToSprite(m_curtainTop, TweenProperty.position, TweenStyle.in_out_cubic, MenuUILayout.curtainTopPosition, MenuUILayout.curtainTopPosition-new Vector3(0f, -250f, 0f), 0.4f, 0f);
			this.background2SpriteEngine.addTweenToSprite(this.m_logo, TweenProperty.position, TweenStyle.in_out_cubic, MenuUILayout.logoPosition+plusOffset2, MenuUILayout.logoPosition+plusOffset2-new Vector3(0f, -250f, 0f), 0.3f, 0f);
			break;
		case "showTop":
			Vector3 plusOffset3 = Vector3.zero;
			if(BattleParams.IPHONE_ASPECT_RATIO)
			{
				plusOffset3 = MenuUILayout.logoPlus;
			}
			this.background2SpriteEngine.removeTweens(m_logo);
            this.background2SpriteEngine.removeTweens(m_curtainTop);
			// Showing starts 300 above the rest position, not 250 as in "hideTop"; the curtain
			// takes 0.4 s and the logo 0.5 s.
			this.background2SpriteEngine.addTweenToSprite(m_curtainTop, TweenProperty.position, TweenStyle.in_out_cubic, MenuUILayout.curtainTopPosition-new Vector3(0f, -300f, 0f), MenuUILayout.curtainTopPosition, 0.4f, 0f);
			this.background2SpriteEngine.addTweenToSprite(this.m_logo, TweenProperty.position, TweenStyle.in_out_cubic, MenuUILayout.logoPosition+plusOffset3-new Vector3(0f, -300f, 0f), MenuUILayout.logoPosition+plusOffset3, 0.5f, 0f);
			break;
		case "showLogo":
			// Only the logo is tweened in; the curtain top stays wherever it is.
			this.background2SpriteEngine.removeTweens(m_logo);
			Vector3 plusOffset4 = Vector3.zero;
			if(BattleParams.IPHONE_ASPECT_RATIO)
			{
				plusOffset4 = MenuUILayout.logoPlus;
			}
			this.background2SpriteEngine.addTweenToSprite(this.m_logo, TweenProperty.position, TweenStyle.in_out_cubic, MenuUILayout.logoPosition+plusOffset4-new Vector3(0f, -300f, 0f), MenuUILayout.logoPosition+plusOffset4, 0.5f, 0f);
			break;
		case "Facebook":
			// Opens an external page and stores FBvisited = 1 in PlayerPrefs.
			AnalyticsManager.facebookSelected();
			Application.OpenURL("https://social.example/menu-game-page");
			PlayerPrefs.SetInt("FBvisited", 1);
			break;
		case "Credits":
			AnalyticsManager.creditsSelected();
			// Credits hides the top on the iPhone aspect in the same way as the other menu
			// selections.
			if(BattleParams.IPHONE_ASPECT_RATIO)
			{
				EventManager.dispatchEvent(TLEventType.Scene, "hideTop");
			}
			this.m_UIstateMachine.changeState(this.m_creditsState);
			break;
		case "GameCenter":
			LocalAchievements.openAchievementsView();
			break;
		case "RestorePurchases":
			Purchases.restorePurchases();
			break;
		case "instantHideFaceCredits":
			// Clears only the flag; the buttons do not move, and a later "showFaceCredits" tweens
			// them in from the hidden position.
			this.m_faceCreditsButtonsShown = false;
			break;		
		}
	}
	
	public void destroy()
	{
		
		// Removes every button entity that exists and both background entities before the engines
		// that hold their sprites are destroyed.
		this.entityEngine.removeEntity(this.m_facebookButton.entityId);
		this.entityEngine.removeEntity(this.m_creditsButton.entityId);
		if(this.gameCenterOrRestoreButton != null)
		{
			this.entityEngine.removeEntity(this.gameCenterOrRestoreButton.entityId);
		}
		if(this.everyPlayButton != null && this.everyPlayButton.entityId != -1)
		{
			this.entityEngine.removeEntity(this.everyPlayButton.entityId);
		}
		this.entityEngine.removeEntity(this.m_backgroundSpriteEntity);
		this.entityEngine.removeEntity(this.m_backgroundSpriteEntity2);
		Resources.UnloadUnusedAssets();
		this.m_updateLogic = false;
		// exit on the current state runs while the engines still exist; the engines are destroyed
		// right after it.
		this.m_UIstateMachine.getCurrentState().exit();
		this.destroyEngines();
		this.m_backgroundMusicVolume = 0f;
		// Removing the listeners stops handleEvent from receiving any further scene events after
		// teardown.
		EventManager.removeEventListeners(this);
	}
	
	/// <summary>
	/// Returns true for any mode.
	/// </summary>
	public bool isUnlocked(Modes _mode)
	{
		return true;
	}
}
