using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menus shown over the paused game: the pause menu, the perk selection menu (also the
/// screen after a death) and the character level-up menu. It also banks the run's xp and
/// muffins into the player's totals. The menu buttons (restart, level select, level up
/// characters) are shared by the pause and the perk menu.
/// </summary>
public class PauseMenuController : MonoBehaviour
{
	// menus
	public GameObject pauseMenu;
	public GameObject perkSelectionMenu;
	public GameObject characterUpgradeMenu;
	public GameObject menuButtons;
	public GameObject quitConfirm;

	// buttons
	public Button buttonRestart;
	public Button buttonLevelSelect;
	public Button buttonLevelUpCharacters;
	public Button buttonQuit, buttonQuitYes, buttonQuitNo;
	public Button buttonBackFromLvlUpCharacters;
	public Button buttonBackToMainMenuFromMultiplayerGC;
	public Button[] perkButtons;	// one per perk, PERK_0 to PERK_5
	public GameObject notificationBadge;

	// texts
	public TextMesh xpText;
	public TextMesh muffinCountText;
	public TextMesh playerLevelText;
	public TextMesh levelUpPointsText;
	public TextMesh currentScore;
	public TextMesh scorePlayerRed;
	public Transform playerLevelTextPositionInMultiplayer;
	public Vector3 PlayerLevelTextPositionInSinglePlayer;

	public ObjectPool<CharacterCard> characterUpgradeMenus;

	// cameras
	public Camera pauseCamera;
	public Camera scrollListCamera;
	public Behaviour mainCameraGrayscaleEffect;

	// Real seconds the xp bar takes before OnFinishedUpdatingXPBar.
	public float xpBarTime = 1f;

	int runXp;
	int runMuffins;
	int xpBarLevel;
	bool levelGainedOnXpBar;

	// What was shown when the level-up menu opened, shown again by its back button.
	List<GameObject> shownBeforeCharacterUpgradeMenu = new List<GameObject>();

	public bool IsShowing
	{
		get { return pauseMenu.active || perkSelectionMenu.active || characterUpgradeMenu.active; }
	}

	void Awake()
	{
		pauseMenu.SetActiveRecursively(false);
		perkSelectionMenu.SetActiveRecursively(false);
		characterUpgradeMenu.SetActiveRecursively(false);
		menuButtons.SetActiveRecursively(false);

		for (int i = 0; i < perkButtons.Length; ++i)
		{
			perkButtons[i].Selected = PrefsWriter.GetValueCSPM<int>("PERK_" + i, 0) == 1;
		}
	}

	void Start()
	{
		buttonRestart.clicked += OnButtonRestartPressed;
		buttonLevelSelect.clicked += OnButtonLevelSelectPressed;
		buttonLevelUpCharacters.clicked += OnButtonLevelUpCharactersPressed;
		buttonQuit.clicked += OnButtonQuitPressed;
		buttonQuitYes.clicked += OnButtonQuitYesPressed;
		buttonQuitNo.clicked += OnButtonQuitNoPressed;
		buttonBackFromLvlUpCharacters.clicked += OnButtonBackFromLvlUpCharactersPressed;
		buttonBackToMainMenuFromMultiplayerGC.clicked += OnButtonQuitYesPressed;
		foreach (Button perkButton in perkButtons)
		{
			perkButton.clicked += OnPerkButtonPressed;
		}
	}

	#region menus
	public void ShowPauseMenu(bool show)
	{
		pauseMenu.SetActiveRecursively(show);
		if (show)
		{
			quitConfirm.SetActiveRecursively(false);
		}
		UpdateMenuButtons();
	}

	public void ShowPerkSelectionMenu()
	{
		perkSelectionMenu.SetActiveRecursively(true);

		bool perksUnlocked = PerksUnlocked() > 0;
		foreach (Button perkButton in perkButtons)
		{
			perkButton.gameObject.SetActiveRecursively(perksUnlocked);
		}
		buttonBackToMainMenuFromMultiplayerGC.gameObject.SetActiveRecursively(GamePlayController.Handler is MultiPlayerGC);

		UpdateMenuButtons();
		ShowPerkMenuTexts();
	}

	public void HidePerkSelectionMenu()
	{
		perkSelectionMenu.SetActiveRecursively(false);
		UpdateMenuButtons();
	}

	/// <summary>Showing it hides the pause and perk menus, which its back button shows again as they were.</summary>
	public void ShowCharacterUpgradeMenu(bool show)
	{
		if (show && !characterUpgradeMenu.active)
		{
			shownBeforeCharacterUpgradeMenu.Clear();
			RememberShown(pauseMenu);
			RememberShown(perkSelectionMenu);
			RememberShown(menuButtons);

			pauseMenu.SetActiveRecursively(false);
			perkSelectionMenu.SetActiveRecursively(false);
			menuButtons.SetActiveRecursively(false);

			characterUpgradeMenu.SetActiveRecursively(true);
			ShowLevelUpPoints();
		}
		else if (!show)
		{
			characterUpgradeMenu.SetActiveRecursively(false);
		}
		scrollListCamera.gameObject.active = show;
	}

	void RememberShown(GameObject go)
	{
		if (go.active)
		{
			shownBeforeCharacterUpgradeMenu.Add(go);
		}
		foreach (Transform child in go.transform)
		{
			RememberShown(child.gameObject);
		}
	}

	/// <summary>The menu buttons show while the pause or the perk menu does.</summary>
	void UpdateMenuButtons()
	{
		bool show = pauseMenu.active || perkSelectionMenu.active;
		if (show != menuButtons.active)
		{
			menuButtons.SetActiveRecursively(show);
			if (show)
			{
				notificationBadge.SetActiveRecursively(PrefsWriter.GetValueCS<int>("L.U.P.", 0) > 0);
			}
		}
	}

	void ShowPerkMenuTexts()
	{
		if (!perkSelectionMenu.active)
		{
			return;
		}
		int totalXp = PrefsWriter.GetValueCSPM<int>("XP", 0);
		int playerLevel = PrefsWriter.GetValueCSPM<int>("PLAYER_LEVEL", 1);
		xpText.SetText(string.Format(Language.Instance.GetText("XP_GAINED"), runXp, totalXp, XpForLevel(playerLevel + 1)));
		muffinCountText.SetText(string.Format(Language.Instance.GetText("MUFFINS_COLLECTED"), runMuffins));
		playerLevelText.SetText(Language.Instance.GetText("LEVEL") + " " + playerLevel);
	}

	public void ShowLevelUpPoints()
	{
		levelUpPointsText.SetText(string.Format(Language.Instance.GetText("CHARACTER_POINTS"), PrefsWriter.GetValueCS<int>("L.U.P.", 0)));
	}
	#endregion

	#region buttons
	void OnButtonRestartPressed(object sender, EventArgs args)
	{
		GamePlayController.Handler.OnButtonRestartPressed();
	}

	void OnButtonLevelSelectPressed(object sender, EventArgs args)
	{
		GamePlayController.Handler.OnButtonBackToMenuPressed();
	}

	void OnButtonLevelUpCharactersPressed(object sender, EventArgs args)
	{
		GamePlayController.Handler.OnCharacterUpgradeMenuPressed(this);
	}

	void OnButtonQuitPressed(object sender, EventArgs args)
	{
		quitConfirm.SetActiveRecursively(true);
	}

	void OnButtonQuitYesPressed(object sender, EventArgs args)
	{
		GamePlayController.Handler.OnbuttonQuitYesPressed(sender, args);
	}

	void OnButtonQuitNoPressed(object sender, EventArgs args)
	{
		quitConfirm.SetActiveRecursively(false);
	}

	void OnButtonBackFromLvlUpCharactersPressed(object sender, EventArgs args)
	{
		// Shown again before the level-up menu hides, so the menus never all count as closed.
		foreach (GameObject go in shownBeforeCharacterUpgradeMenu)
		{
			if (go)
			{
				go.active = true;
			}
		}
		ShowCharacterUpgradeMenu(false);
		ShowPerkMenuTexts();
	}

	/// <summary>A perk button selects or drops its perk; no more perks than unlocked slots can be selected.</summary>
	void OnPerkButtonPressed(object sender, EventArgs args)
	{
		Button perkButton = (Button)sender;
		if (perkButton.Selected)
		{
			perkButton.Selected = false;
		}
		else if (SelectedPerksCount() < PerksUnlocked())
		{
			perkButton.Selected = true;
		}
		WritePerksToPrefs();
	}

	int SelectedPerksCount()
	{
		int count = 0;
		foreach (Button perkButton in perkButtons)
		{
			if (perkButton.Selected)
			{
				++count;
			}
		}
		return count;
	}
	#endregion

	#region xp, muffins and perks
	/// <summary>Total xp at which a player level is reached: 100 for level 2, and each level after needs 100 more than the one before (300, 600, 1000...).</summary>
	public static int XpForLevel(int playerLevel)
	{
		return 50 * playerLevel * (playerLevel - 1);
	}

	static int LevelForXp(int totalXp)
	{
		int playerLevel = 1;
		while (totalXp >= XpForLevel(playerLevel + 1))
		{
			++playerLevel;
		}
		return playerLevel;
	}

	/// <summary>Each level gained gives one character level-up point.</summary>
	int RaisePlayerLevel(int oldPlayerLevel, int totalXp)
	{
		int playerLevel = Mathf.Max(oldPlayerLevel, LevelForXp(totalXp));
		if (playerLevel > oldPlayerLevel)
		{
			PrefsWriter.SetValueCS<int>("L.U.P.", PrefsWriter.GetValueCS<int>("L.U.P.", 0) + playerLevel - oldPlayerLevel);
			PrefsWriter.SetValueCSPM<int>("PLAYER_LEVEL", playerLevel);
		}
		AchievementManager.AchPlayerLvlNrCheck(playerLevel);
		return playerLevel;
	}

	/// <summary>Banks the run's xp into the player's total.</summary>
	public void XpSet(int xp)
	{
		runXp = xp;
		int oldPlayerLevel = PrefsWriter.GetValueCSPM<int>("PLAYER_LEVEL", 1);
		int totalXp = PrefsWriter.GetValueCSPM<int>("XP", 0) + xp;
		PrefsWriter.SetValueCSPM<int>("XP", totalXp);

		xpBarLevel = RaisePlayerLevel(oldPlayerLevel, totalXp);
		if (xpBarLevel > oldPlayerLevel)
		{
			levelGainedOnXpBar = true;
		}
		ShowPerkMenuTexts();

		StopCoroutine("UpdateXpBar");
		StartCoroutine("UpdateXpBar");
	}

	/// <summary>Counts real time, so it also ends while the game is paused.</summary>
	IEnumerator UpdateXpBar()
	{
		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - startTime < xpBarTime)
		{
			yield return null;
		}

		bool levelGained = levelGainedOnXpBar;
		levelGainedOnXpBar = false;
		GamePlayController.Handler.OnFinishedUpdatingXPBar(this, xpBarLevel);

		SinglePlayer singlePlayer = GamePlayController.Handler as SinglePlayer;
		if (levelGained && singlePlayer && singlePlayer.TutorialMode)
		{
			singlePlayer.CheckAndShowTutorialMessage(5);
		}
	}

	/// <summary>Sets the total xp (already counting the run) and gives the points for the levels gained since oldPlayerLevel.</summary>
	public void UpdatePointsAndStuff(int oldPlayerLevel, int totalXp)
	{
		PrefsWriter.SetValueCSPM<int>("XP", totalXp);
		RaisePlayerLevel(oldPlayerLevel, totalXp);
		ShowPerkMenuTexts();
	}

	/// <summary>
	/// Banks the run's muffins into the lifetime total; true when they beat the level's high score,
	/// which is then stored. On the beanstalk the record and its achievement are the height, and
	/// the mode keeps the record itself.
	/// </summary>
	public bool MuffinCountSet(int muffins)
	{
		runMuffins = muffins;

		int totalMuffins = PrefsWriter.GetValueCSPM<int>("TOTAL_COUNT", 0) + muffins;
		PrefsWriter.SetValueCSPM<int>("TOTAL_COUNT", totalMuffins);
		AchievementManager.AchTotalMuffinsCollected(totalMuffins);

		int sceneIndex = GamePlayController.Instance.LEVEL_ACTUALLY_LOADED;
		bool beanstalk = GamePlayController.Instance.BeanStalkLevelLoaded;
		AchievementManager.AchLevelHighscoreCheck(sceneIndex, beanstalk ? Mathf.FloorToInt(GamePlayController.Handler.HeightReached) : muffins);

		bool newHighScore = false;
		string highScoreKey = "LevelHighScore_" + (sceneIndex - 2);
		if (!beanstalk && muffins > PrefsWriter.GetValueCSPM<int>(highScoreKey, 0))
		{
			PrefsWriter.SetValueCSPM<int>(highScoreKey, muffins);
			newHighScore = true;
		}

		ShowPerkMenuTexts();
		return newHighScore;
	}

	public int PerksUnlocked()
	{
		return PrefsWriter.GetValueCSPM<int>("PerkSlots", 0);
	}

	public void WritePerksToPrefs()
	{
		for (int i = 0; i < perkButtons.Length; ++i)
		{
			PrefsWriter.SetValueCSPM<int>("PERK_" + i, perkButtons[i].Selected ? 1 : 0);
		}
	}

	/// <summary>Banks the run's xp and muffins as a death does, then stores and syncs.</summary>
	public void SaveCurrentXpandHighscore()
	{
		XpSet(GamePlayController.Handler.XpGathered);
		MuffinCountSet(GamePlayController.Handler.MuffinsGathered);
		WritePerksToPrefs();
		iCloudPrefsManager.SetPlayerPrefs();
	}
	#endregion

	/// <summary>Draws the eye to the level-up button: a few punches and the badge.</summary>
	IEnumerator LvlUpCharactersAnimate()
	{
		notificationBadge.SetActiveRecursively(true);
		for (int i = 0; i < 3; ++i)
		{
			buttonLevelUpCharacters.gameObject.PunchScale(Vector3.one * 0.3f, 0.5f, 0f, true);
			float startTime = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup - startTime < 1f)
			{
				yield return null;
			}
		}
	}
}
