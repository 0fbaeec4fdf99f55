/*
 * Builds a playable scene entirely in code: a controller object carrying both GamePlayController
 * and the chosen game-mode component, an instantiator with enemy, muffin and text prefabs, the
 * HUD, the pop-up windows, the pause menu and the level. Each Build step stores what it makes in
 * the shared gc and inst fields, so BuildController has to run before any step that assigns into
 * gc, and BuildInstantiator before anything that uses inst. Every button is placed through Btn,
 * which hands out a fresh spot along a row far from the origin. Placeholder clips and materials
 * carry only a name, and a material's texture gets the same name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the gameplay scene in code, wiring every object as the scene file would. The game's
/// world lies around the origin; the GUI (buttons, texts, windows) lies apart from it, each button
/// on its own spot so a tap hits only that button.
/// </summary>
public partial class SceneBuilder
{
	/// <summary>
	/// The level chosen in Scenes.Build; it adds a flying enemy from level 5 and a rope prop on
	/// level 2.
	/// </summary>
	readonly int level;
	/// <summary>
	/// How many buttons Btn has placed so far; it only grows, so no two buttons built by one
	/// builder share a spot.
	/// </summary>
	int uiSpots;
	GameObject root;
	/// <summary>
	/// Set in BuildController and read by every later Build step, which would fail on null if run
	/// first.
	/// </summary>
	GamePlayController gc;
	Instantiator inst;

	public SceneBuilder(int level)
	{
		this.level = level;
	}

	#region parts
	/// <summary>
	/// The position is set after the parent, so it is a world position and the parent's own
	/// placement does not offset it.
	/// </summary>
	static GameObject Obj(string name, Transform parent, Vector3 position, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = position;
		go.active = active;
		return go;
	}

	GameObject Obj(string name, Transform parent = null)
	{
		// A child starts at its parent's world position, and a root object starts at the origin.
		return Obj(name, parent, parent ? parent.position : Vector3.zero);
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	TextMesh Text(string name, Transform parent)
	{
		return Add<TextMesh>(Obj(name, parent));
	}

	/// <summary>Each button gets a spot of its own in the GUI's part of the world.</summary>
	Button Btn(string name, Transform parent)
	{
		uiSpots++;
		return Add<Button>(Obj(name, parent, new Vector3(100 + 2 * uiSpots, 100, 0)));
	}

	static AudioClip Clip(string name)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	static Material Mat(string name)
	{
		Material m = new Material();
		m.name = name;
		m.mainTexture = new Texture();
		m.mainTexture.name = name;
		return m;
	}
	#endregion

	/// <summary>The single-player scene of the level: the game mode is the given component.</summary>
	public void BuildSinglePlayer<TMode>() where TMode : BaseGameMode
	{
		// Order matters: the controller creates gc, the instantiator creates inst, and the GUI,
		// pop-ups and pause menu all assign into gc; the player prefab comes last and becomes
		// gc.playerController.
		BuildController<TMode>();
		BuildInstantiator();
		BuildGui();
		BuildPopUps();
		BuildPauseMenu();
		BuildLevel();
		gc.playerController = BuildPlayerPrefab("Player", 0);
	}

	void BuildController<TMode>() where TMode : BaseGameMode
	{
		// The mode component sits on the same object as GamePlayController, next to it rather than
		// on a child.
		root = Obj("GamePlayController");
		gc = Add<GamePlayController>(root);
		Add<TMode>(root);
		// Read later by StartSpawningEnemies, which passes it to the instantiator's spawning
		// coroutine.
		gc.MaxEnemiesAtATime = 4;
		List<Transform> spawns = new List<Transform>();
		// The single spawn point is wrapped in a pool, as the multi-spawn modes expect.
		spawns.Add(Obj("PlayerSpawn0", null, new Vector3(0, 0.5915878f, 0)).transform);
		gc.playerSpawnPositions = new ObjectPool<Transform>(spawns);
		Add<OpenFeintController>(Obj("OpenFeint"));
	}

	void BuildInstantiator()
	{
		inst = Add<Instantiator>(Obj("Instantiator"));
		inst.normalMuffinPrefab = Engine.BuildPrefab(() => Muffin<MuffinScript>("Muffin"));
		inst.scoreTextPrefab = Engine.BuildPrefab(() => Text("ScoreText", null));
		inst.floatingTextPrefab = Engine.BuildPrefab(() => Text("FloatingText", null));
		inst.starsHitEffectPrefab = Engine.BuildPrefab(() => Obj("StarsHit"));
		// Enemies enter from the two sides of the world, at x = -9 and x = 9, both at height 1.
		inst.enemySpawnPoints = new Transform[] { Obj("EnemySpawnLeft", null, new Vector3(-9, 1, 0)).transform, Obj("EnemySpawnRight", null, new Vector3(9, 1, 0)).transform };
		inst.enemyPrefabs = Engine.BuildPrefab(() => EnemyPrefabs());

		// Six muffin spots arranged symmetrically about x = 0; their objects are named from
		// MuffinSpawn_1 to MuffinSpawn_6.
		Vector3[] spots = { new Vector3(-6, 2, 0), new Vector3(-2, 4, 0), new Vector3(2, 4, 0), new Vector3(6, 2, 0), new Vector3(-4, 6, 0), new Vector3(4, 6, 0) };
		List<MuffinSpawnPoint> points = new List<MuffinSpawnPoint>();
		for (int i = 0; i < spots.Length; i++)
		{
			points.Add(Add<MuffinSpawnPoint>(Obj("MuffinSpawn_" + (i + 1), null, spots[i])));
		}
		// Gives each spot the other five, nearest first by squared distance. For (-6, 2, 0):
		// MuffinSpawn_2 and MuffinSpawn_5 both at 20, then MuffinSpawn_3 at 68, MuffinSpawn_6 at
		// 116 and MuffinSpawn_4 at 144; List.Sort is not stable, so the two at 20 may come in
		// either order.
		foreach (MuffinSpawnPoint point in points)
		{
			List<MuffinSpawnPoint> next = new List<MuffinSpawnPoint>(points);
			// A spot never lists itself as a next spot.
			next.Remove(point);
			next.Sort((a, b) => (a.transform.position - point.transform.position).sqrMagnitude.CompareTo((b.transform.position - point.transform.position).sqrMagnitude));
			point.nextMuffinSpawnPoints = next.ToArray();
		}
		inst.muffinSpawnPositions = new ObjectPool<MuffinSpawnPoint>(points);
	}

	/// <summary>
	/// Renderer, collider and audio are added first; the script component is returned so the prefab
	/// is typed by it.
	/// </summary>
	T Muffin<T>(string name) where T : MuffinScript
	{
		GameObject go = Obj(name);
		Add<Renderer>(go);
		Add<Collider>(go);
		Add<AudioSource>(go);
		return Add<T>(go);
	}

	/// <summary>The level's monsters: a small and a large kind everywhere, flyers on some levels.</summary>
	EnemyModel[] EnemyPrefabs()
	{
		List<EnemyModel> prefabs = new List<EnemyModel>();
		prefabs.Add(Enemy<EnemySmall>("Goblin", 10, 1));
		prefabs.Add(Enemy<EnemyLarge>("Troll", 20, 2));
		// Levels below 5 get a two-entry array, levels 5 and up three entries.
		if (level >= 5)
		{
			prefabs.Add(Enemy<EnemyFlying>("Bat", 15, 1));
		}
		return prefabs.ToArray();
	}

	T Enemy<T>(string name, int xp, int hitPoints) where T : EnemyModel
	{
		GameObject go = Obj(name);
		Add<Collider>(go);
		Add<Animation>(go);
		Add<CharacterController>(go);
		// Experience and hit points are written onto the component after it is added, overriding
		// its defaults.
		T enemy = Add<T>(go);
		enemy.XPPoints = xp;
		enemy.hitPoints = hitPoints;
		return enemy;
	}

	PlayerController BuildPlayerPrefab(string name, int playerID)
	{
		return Engine.BuildPrefab(() =>
		{
			GameObject go = Obj(name);
			Add<Collider>(go);
			Add<AudioSource>(go);
			PlayerController pc = Add<PlayerController>(go);
			// The prefab is the one the multiplayer modes share: a single-player mode removes these.
			Add<NetworkView>(go);
			Add<NetworkPlayerSync>(go);
			pc.PlayerID = playerID;
			pc.transformSound = Clip("Transform");
			// One slot per CharacterType from 0 through Yeti, so index i always holds the
			// character of type (CharacterType)i.
			pc.characters = new PlayerType[(int)PlayerType.CharacterType.Yeti + 1];
			for (int i = 0; i < pc.characters.Length; i++)
			{
				PlayerType.CharacterType type = (PlayerType.CharacterType)i;
				// Each character is a child named after the player and its type, for example
				// PlayerBull.
				GameObject character = Obj(name + type, go.transform);
				Add<Animation>(character);
				// Bull and Yeti get their own subclasses; every other type gets the plain
				// PlayerType component.
				PlayerType pt = type == PlayerType.CharacterType.Bull ? Add<Bull>(character) : type == PlayerType.CharacterType.Yeti ? Add<SnowMan>(character) : Add<PlayerType>(character);
				pt.PlayerCharacterType = type;
				pt.soundAppear = Clip("Voice" + type);
				pc.characters[i] = pt;
				Arm(pc, pt);
			}
			pc.speedTrail = Obj(name + "SpeedTrail", go.transform);
			pc.santaSack = Obj(name + "SantaSack", go.transform);
			pc.immunityEdges = Obj(name + "RedEdges", go.transform);
			return pc;
		});
	}

	void BuildGui()
	{
		// Every HUD part below is a child of this object and starts at its position, the origin.
		Transform hud = Obj("HUD").transform;
		gc.inGameMuffinCount = Text("MuffinCount", hud);
		gc.textMultiplayerNotifications = Text("Notification", hud);
		gc.inGameMuffinIcon = Obj("MuffinIcon", hud);
		gc.inGameMuffinIconBlue = Obj("MuffinIconBlue", hud);
		gc.highscoreMuffinIcon = Obj("HighscoreMuffinIcon", hud);
		foreach (GameObject icon in new GameObject[] { gc.inGameMuffinIcon, gc.inGameMuffinIconBlue, gc.highscoreMuffinIcon })
		{
			Add<Renderer>(icon);
		}
		// Seven muffin-icon materials and nine level thumbnails, named with their index from 0.
		gc.muffinIconMaterials = new Material[7];
		for (int i = 0; i < gc.muffinIconMaterials.Length; i++)
		{
			gc.muffinIconMaterials[i] = Mat("MuffinIcon" + i);
		}
		gc.levelThumbsMaterials = new Material[9];
		for (int i = 0; i < gc.levelThumbsMaterials.Length; i++)
		{
			gc.levelThumbsMaterials[i] = Mat("LevelThumb" + i);
		}
		Transform lives = Obj("Lives", hud).transform;
		gc.playerLivesUI = new GameObject[3];
		for (int i = 0; i < gc.playerLivesUI.Length; i++)
		{
			gc.playerLivesUI[i] = Obj("Life" + i, lives);
		}
		// Recorded after the lives object is placed under the HUD, so it holds its starting offset
		// from its parent.
		gc.initialPlayerLivesParentPosition = lives.localPosition;

		InputController input = Add<InputController>(Obj("Controls", hud));
		// In a single-player build these are the first buttons made, so pause, perk and jump take
		// spots 1 to 3 (x = 102, 104 and 106).
		input.pauseButton = Btn("ButtonPause", input.transform);
		input.perkButton = Btn("ButtonPerk", input.transform);
		input.jumpButton = Btn("ButtonJump", input.transform);
		gc.inputController = input;
		// The perk button and the blue and high-score icons are left out of this list;
		// RestartLevel switches the perk button separately.
		gc.gamePlayGUI = new GameObject[] { gc.inGameMuffinCount.gameObject, gc.inGameMuffinIcon, lives.gameObject, input.pauseButton.gameObject, input.jumpButton.gameObject };

		gc.currCamera = Add<GameCamera>(Obj("MainCamera"));
		MusicManager music = Add<MusicManager>(Obj("Music"));
		Add<AudioSource>(music.gameObject);
		music.gameplayMusic = Clip("GameplayMusic");
		gc.musicManager = music;
		gc.RageProgressBar = Add<RageProgressBar>(Obj("RageBar", hud));
		gc.RageProgressBar.bar = Obj("RageBarFill", gc.RageProgressBar.transform).transform;

		LoadingScreen loading = Add<LoadingScreen>(Obj("LoadingScreen"));
		loading.loadingText = Text("LoadingText", loading.transform);
		loading.tipText = Text("LoadingTip", loading.transform);
		loading.forceDisconnectButton = Btn("ButtonForceDisconnect", loading.transform);
		// The disconnect button and its children start inactive, while the loading screen itself
		// stays active.
		loading.forceDisconnectButton.gameObject.SetActiveRecursively(false);
		gc.LoadingScreenObject = loading;

		TutorialGUIManager tutorial = Add<TutorialGUIManager>(Obj("TutorialGUI", hud));
		tutorial.tutorialText = Text("TutorialText", tutorial.transform);
		gc.TutorialGUIManager = tutorial;

		gc.playerRadarDotTransform = Obj("RadarPlayer", hud).transform;
		gc.enemyRadarDotTransform = Obj("RadarEnemy", hud).transform;
		gc.enemyLargeRadarDotTransform = Obj("RadarEnemyLarge", hud).transform;
		gc.muffinRadarDotTransform = Obj("RadarMuffin", hud).transform;
		gc.playerRadarDot = Engine.BuildPrefab(() => Obj("RadarDotPlayer"));
		gc.muffinRadarDot = Engine.BuildPrefab(() => Obj("RadarDotMuffin"));
		gc.soundPop = Clip("Pop");
	}

	/// <summary>A window with its title, text and background button; the windows start hidden.</summary>
	T Window<T>(string name, Transform parent) where T : PopUpWindow
	{
		T window = Add<T>(Obj(name, parent));
		window.title = Text(name + "Title", window.transform);
		window.description = Text(name + "Text", window.transform);
		// The background button gets its own spot, like any other button, rather than sitting
		// under the window.
		window.backgroundButton = Btn(name + "Button", window.transform);
		return window;
	}

	T WithThumb<T>(T window) where T : PopUpWithThumbMaterial
	{
		// window.name is the game object's name, so the thumb of PopupLevelUnlocked is named
		// PopupLevelUnlockedThumb.
		window.thumbRenderer = Add<Renderer>(Obj(window.name + "Thumb", window.transform));
		return window;
	}

	PopUpWithConfirmButtons Confirm(string name, Transform parent)
	{
		PopUpWithConfirmButtons window = Window<PopUpWithConfirmButtons>(name, parent);
		window.positiveButton = Btn(name + "Yes", window.transform);
		window.negativeButton = Btn(name + "No", window.transform);
		// The thumb renderer is added here directly instead of going through WithThumb.
		window.thumbRenderer = Add<Renderer>(Obj(name + "Thumb", window.transform));
		return window;
	}

	PopUpWithManyButtons Many(string name, Transform parent, int count)
	{
		PopUpWithManyButtons window = Window<PopUpWithManyButtons>(name, parent);
		window.buttons = new Button[count];
		for (int i = 0; i < count; i++)
		{
			// Buttons are named by index, for example PopupRate0 to PopupRate2, and each takes its
			// own spot.
			window.buttons[i] = Btn(name + i, window.transform);
		}
		return window;
	}

	void BuildPopUps()
	{
		PopUpSystem popUps = Add<PopUpSystem>(Obj("PopUps"));
		Transform t = popUps.transform;
		popUps.excludedPopUps = new PopUpSystem[0];
		// The scale-out time OnHidePopUpMessage uses when it hides the current window.
		popUps.fadeTime = 0.3f;
		popUps.popupSimple = Window<PopUpWindow>("PopupSimple", t);
		popUps.popupLevelUnlocked = WithThumb(Window<PopUpWithThumbMaterial>("PopupLevelUnlocked", t));
		popUps.popupWithThumbAndDescription = WithThumb(Window<PopUpWithDescription>("PopupCharacter", t));
		popUps.popupHighScore = Window<PopUpWindowWithHighScore>("PopupHighScore", t);
		popUps.popupHighScore.levelStars = Add<LevelStars>(Obj("PopupHighScoreStars", popUps.popupHighScore.transform));
		popUps.popupHighScore.levelStars.stars = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			popUps.popupHighScore.levelStars.stars[i] = Obj("PopupHighScoreStar" + i, popUps.popupHighScore.levelStars.transform);
			Add<Renderer>(popUps.popupHighScore.levelStars.stars[i]).material = Mat("Star");
		}
		popUps.popupWithThumbAndConfirmButtons = Confirm("PopupConfirm", t);
		popUps.popupWithDescriptionAndConfirmButtons = Confirm("PopupDescriptionConfirm", t);
		popUps.popupRateGame = Many("PopupRate", t, 3);
		popUps.popupWithThreeButtons = Many("PopupThreeButtons", t, 3);
		popUps.popupAchievement = Window<PopUpWindow>("PopupAchievement", t);
		// The prestige and tutorial windows are built with no parent, so they are not children of
		// PopUps and the hiding loop below never reaches them.
		popUps.popupPrestigeModeChoosePrefab = Engine.BuildPrefab(() => Confirm("PopupPrestige", null));
		popUps.popupTutorialWithImagePrefab = Engine.BuildPrefab(() =>
		{
			PopUpWithImages window = Window<PopUpWithImages>("PopupTutorial", null);
			window.images = new GameObject[4];
			for (int i = 0; i < window.images.Length; i++)
			{
				window.images[i] = Obj("PopupTutorialImage" + i, window.transform);
			}
			return window;
		});
		// The achievement window slides between these two anchors, 8 and 12 units above the PopUps
		// object's position.
		popUps.achivementOnSceenPos = Obj("AchievementOnScreen", t, new Vector3(0, 8, 0)).transform;
		popUps.achivementOffSceenPos = Obj("AchievementOffScreen", t, new Vector3(0, 12, 0)).transform;
		// The achievement window starts at the off-screen anchor.
		popUps.popupAchievement.transform.position = popUps.achivementOffSceenPos.position;

		PopUpStatusWindow status = Add<PopUpStatusWindow>(Obj("PopupStatus", t));
		status.description = Text("PopupStatusText", status.transform);
		status.hideTimerText = Text("PopupStatusTimer", status.transform);
		status.forceDisconnectButton = Btn("PopupStatusDisconnect", status.transform);
		status.paperHideMessage = Obj("PopupStatusPaper", status.transform);
		popUps.popupStatusMessage = status;

		popUps.soundUnlock = Clip("Unlock");
		popUps.soundAchivement = Clip("Achievement");
		popUps.backgroundGrey = Obj("BackgroundGrey", t).transform;
		popUps.tutorialGranny = Obj("TutorialGranny", t);
		// A Transform enumerates only its direct children, so every window and prop directly under
		// PopUps is switched off, together with its children, except the two anchors, which stay
		// active.
		foreach (Transform child in t)
		{
			if (child.name != "AchievementOnScreen" && child.name != "AchievementOffScreen")
			{
				child.gameObject.SetActiveRecursively(false);
			}
		}
		gc.popUpSystem = popUps;
	}

	/// <summary>Character cards: the lifetime muffins that unlock each character, in GConst.UNLOCK_ORDER's order.</summary>
	static readonly int[] unlockThresholds = { 0, 0, 0, 0, 20, 40, 70, 100, 140, 180, 230, 280, 340, 400, 470, 550, 650, 760, 880, 1000 };

	void BuildPauseMenu()
	{
		PauseMenuController menu = Add<PauseMenuController>(Obj("PauseMenu"));
		Transform t = menu.transform;
		menu.pauseMenu = Obj("PauseMenuPanel", t);
		// The pause panel's title and the quit question are fixed English strings, not looked up
		// through Language.
		Text("PauseTitle", menu.pauseMenu.transform).text = "Paused";
		menu.buttonQuit = Btn("ButtonQuit", menu.pauseMenu.transform);
		menu.quitConfirm = Obj("QuitConfirm", menu.pauseMenu.transform);
		Text("QuitQuestion", menu.quitConfirm.transform).text = "Quit the level?";
		menu.buttonQuitYes = Btn("ButtonQuitYes", menu.quitConfirm.transform);
		menu.buttonQuitNo = Btn("ButtonQuitNo", menu.quitConfirm.transform);

		menu.perkSelectionMenu = Obj("PerkMenu", t);
		Transform perks = menu.perkSelectionMenu.transform;
		menu.xpText = Text("XpText", perks);
		menu.muffinCountText = Text("RunMuffinsText", perks);
		menu.playerLevelText = Text("PlayerLevelText", perks);
		// Six perk buttons, named ButtonPerk0 to ButtonPerk5, each with its own button spot.
		menu.perkButtons = new Button[6];
		for (int i = 0; i < menu.perkButtons.Length; i++)
		{
			menu.perkButtons[i] = Btn("ButtonPerk" + i, perks);
		}
		menu.buttonBackToMainMenuFromMultiplayerGC = Btn("ButtonBackToMainMenu", perks);
		menu.currentScore = Text("CurrentScore", Obj("CurrentScorePanel", t).transform);
		menu.scorePlayerRed = Text("ScorePlayerRed", Obj("ScorePlayerRedPanel", t).transform);
		menu.playerLevelTextPositionInMultiplayer = Obj("PlayerLevelTextMultiplayer", t).transform;
		menu.PlayerLevelTextPositionInSinglePlayer = Vector3.zero;

		menu.menuButtons = Obj("MenuButtons", t);
		menu.buttonRestart = Btn("ButtonRestart", menu.menuButtons.transform);
		menu.buttonLevelSelect = Btn("ButtonLevelSelect", menu.menuButtons.transform);
		menu.buttonLevelUpCharacters = Btn("ButtonLevelUpCharacters", menu.menuButtons.transform);
		menu.notificationBadge = Obj("NotificationBadge", menu.buttonLevelUpCharacters.transform);

		menu.characterUpgradeMenu = Obj("CharacterMenu", t);
		Transform cards = menu.characterUpgradeMenu.transform;
		menu.levelUpPointsText = Text("CharacterPointsText", cards);
		menu.buttonBackFromLvlUpCharacters = Btn("ButtonBackFromCharacters", cards);
		List<CharacterCard> all = new List<CharacterCard>();
		// One card per CharacterType from 0 through Yeti, in enum order, later handed to the pause
		// menu as a pool.
		for (int i = 0; i <= (int)PlayerType.CharacterType.Yeti; i++)
		{
			PlayerType.CharacterType type = (PlayerType.CharacterType)i;
			CharacterCard card = Add<CharacterCard>(Obj("Card" + type, cards));
			card.characterType = type;
			int order = System.Array.IndexOf(GConst.UNLOCK_ORDER, type);
			// A type that is not in UNLOCK_ORDER gets an index of -1 and needs no muffins to
			// unlock.
			card.muffinsRequiredToUnlock = order < 0 ? 0 : unlockThresholds[order];
			card.buttonUpgrade = Btn("Card" + type + "Upgrade", card.transform);
			card.buttonSlot = Btn("Card" + type + "Slot", card.transform);
			card.levelText = Text("Card" + type + "Level", card.transform);
			CharacterThumb thumb = Add<CharacterThumb>(Obj("Card" + type + "Thumb", card.transform));
			thumb.characterType = type;
			thumb.thumbColored = Obj("Card" + type + "ThumbColored", thumb.transform);
			thumb.thumbSketch = Obj("Card" + type + "ThumbSketch", thumb.transform);
			Add<Renderer>(thumb.thumbColored);
			Add<Renderer>(thumb.thumbSketch);
			all.Add(card);
		}
		menu.characterUpgradeMenus = new ObjectPool<CharacterCard>(all);

		// The pause and grayscale cameras are switched off only as components, while the
		// scroll-list camera's whole object is made inactive.
		menu.pauseCamera = Add<Camera>(Obj("PauseCamera", t));
		menu.pauseCamera.enabled = false;
		menu.scrollListCamera = Add<Camera>(Obj("ScrollListCamera", t));
		menu.scrollListCamera.gameObject.active = false;
		menu.mainCameraGrayscaleEffect = Add<Camera>(Obj("GrayscaleEffect", t));
		menu.mainCameraGrayscaleEffect.enabled = false;
		gc.pauseMenuController = menu;
	}

	void BuildLevel()
	{
		LevelSetUp setUp = Add<LevelSetUp>(Obj("LevelSetUp"));
		// Only level 2 has the rope over the pit.
		if (level == 2)
		{
			setUp.ropeOverPit = Obj("RopeOverPit", setUp.transform);
		}
		BuildLevelProps();
	}
}
