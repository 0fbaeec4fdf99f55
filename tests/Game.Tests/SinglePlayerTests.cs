/*
 * Plays a single-player level through the GameTest harness: Start picks the mode and scene, Do
 * runs scripted steps that advance game time, click named buttons or make two named objects touch,
 * and the asserts read live objects, stored preferences and Printed, the log of shown texts and
 * played sounds. PickMuffin, Die and ActiveMuffin are helpers of the base class. Preferences
 * written before Start shape the run, such as perk slots, unlocked characters or lifetime totals,
 * and each test checks what the run writes back. Some tests call Start a second time to play again
 * after the first run has ended.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A single-player level started by the host: start, muffins, unlocks, death, menus, story end.</summary>
public class SinglePlayerTests : GameTest
{
	[Fact]
	public void TheLevelStartsWithThePlayerAMuffinAndEnemies()
	{
		Start("single", 3);
		// At 1.2 seconds no muffin is out yet, and half a second later exactly one is, which pins
		// the first spawn between the two checks.
		Do("tick 1.2");
		Assert.True(Player.gameObject.active && Player.Alive);
		Assert.Equal(Obj("PlayerSpawn0").transform.position, Player.transform.position);
		Assert.DoesNotContain(Instantiator.Instance.muffinPools[0].Items, m => m.gameObject.active);
		Do("tick 0.5");
		Assert.Single(Instantiator.Instance.muffinPools[0].Items, m => m.gameObject.active);
		Do("tick 3");
		Assert.NotEmpty(Instantiator.Instance.activeEnemies);
		Assert.Contains("MuffinCount: 0", Printed);
	}

	[Fact]
	public void WithPerksUnlockedTheRunOpensOnThePerkMenu()
	{
		// One perk slot is enough for the run to open on perk selection: the player stays inactive
		// until a perk is picked and Restart is clicked, and that click stores the choice as
		// PERK_0 = 1.
		PrefsWriter.SetValueCSPM<int>("PerkSlots", 1);
		Start("single", 3);
		Do("tick 2");
		Assert.True(gc.pauseMenuController.perkSelectionMenu.active);
		Assert.False(Player.gameObject.active);
		Do("click ButtonPerk0", "click ButtonRestart", "tick 1");
		Assert.Equal(1, PrefsWriter.GetValueCSPM<int>("PERK_0", 0));
		Assert.True(Player.gameObject.active);
		Assert.Single(Instantiator.Instance.muffinPools[0].Items, m => m.gameObject.active);
	}

	[Fact]
	public void AMuffinGivesXpACountAnotherCharacterAndTheNextMuffin()
	{
		Start("single", 3);
		Do("tick 2");
		MuffinScript first = ActiveMuffin();
		PlayerType.CharacterType before = Player.CurrentPlayerCharacterType;
		PickMuffin();
		// Handler is cast to SinglePlayer to read its counters; on scene 3 one muffin is worth 30
		// xp.
		SinglePlayer mode = (SinglePlayer)GamePlayController.Handler;
		Assert.Equal(30, mode.XpGathered);
		Assert.Equal(1, mode.MuffinsGathered);
		Assert.Contains("MuffinCount: 1", Printed);
		Assert.Contains("ScoreText0: +30", Printed);
		Assert.NotEqual(before, Player.CurrentPlayerCharacterType);
		Assert.Contains(Player.CurrentPlayerCharacterType, Player.unlockedCharacters);
		MuffinScript next = ActiveMuffin();
		// The next muffin must spawn somewhere other than where the picked one stood.
		Assert.NotEqual(first.SpawnPoint, next.SpawnPoint);
	}

	[Fact]
	public void AScoreTextShownAgainStaysItsFullTime()
	{
		Start("single", 3);
		Do("tick 2");
		for (int i = 0; i < 3; i++)
		{
			// ActiveMuffin is read again on each pass because every pickup brings out a new
			// muffin.
			Do("touch Player " + ActiveMuffin().name);
		}
		// the pool's three texts are all out: the next pickup takes the first again
		Do("tick 0.9", "touch Player " + ActiveMuffin().name, "tick 0.5");
		// The reused text is still up 0.5 s after the fourth pickup and gone by 1.1 s, so its
		// timer restarted at the reuse and did not keep running from its first showing.
		Assert.True(Shown("ScoreText0"));
		Do("tick 0.6");
		Assert.False(Shown("ScoreText0"));
	}

	[Fact]
	public void InBullFormTheNewCharacterIsOnlyRecordedAndNeverTheBull()
	{
		PrefsWriter.SetValueCSPM<bool>("CharacterUnlockedBull", true);
		Start("single", 3);
		Do("tick 2");
		// In bull form a pickup still draws a new character, but it is only stored in
		// PreviousPlayerCharacterType and named in a floating text, while the bull stays the
		// current form.
		Player.ChangeWeaponLocal(PlayerType.CharacterType.Bull);
		PickMuffin();
		Bull bull = (Bull)Player.CurrentPlayerType;
		Assert.Equal(PlayerType.CharacterType.Bull, Player.CurrentPlayerCharacterType);
		Assert.Contains(bull.PreviousPlayerCharacterType, Player.unlockedCharacters);
		Assert.Contains("FloatingText0: " + Language.Instance.GetText("CHARACTER_NAME_" + (int)bull.PreviousPlayerCharacterType), Printed);
		// Bull is unlocked here, yet none of ten further draws may land on it.
		for (int i = 0; i < 10; i++)
		{
			PickMuffin();
			Assert.NotEqual(PlayerType.CharacterType.Bull, bull.PreviousPlayerCharacterType);
		}
	}

	[Fact]
	public void ReachingTheCountUnlocksTheNextLevelOnce()
	{
		Start("single", 3);
		Do("tick 2");
		// One muffin short of the level-2 count leaves it locked; the last one sets
		// LevelUnlocked2, opens a popup and stops time at timeScale 0.
		int needed = DifficultyManager.MuffinsRequierdToUnlockLevel(2);
		for (int i = 0; i < needed - 1; i++)
		{
			PickMuffin();
		}
		Assert.False(PrefsWriter.GetValueCSPM<bool>("LevelUnlocked2", false));
		PickMuffin();
		Assert.True(PrefsWriter.GetValueCSPM<bool>("LevelUnlocked2", false));
		Assert.True(gc.popUpSystem.IsShowingMessage);
		Assert.Equal(0f, Time.timeScale);
		// After the button closes the popup, time runs at 1 again.
		Do("tick 0.5", "click PopupLevelUnlockedButton", "tick 1");
		Assert.False(gc.popUpSystem.IsShowingMessage);
		Assert.Equal(1f, Time.timeScale);
		// A pickup past the count opens no second popup, so the unlock fires once per run.
		PickMuffin();
		Assert.False(gc.popUpSystem.IsShowingMessage);
	}

	[Fact]
	public void ALifetimeTotalAtACharactersThresholdUnlocksIt()
	{
		// At 19 the first pickup of this run brings the lifetime total to 20, which the test
		// expects to unlock Cyclops with a titled popup and a thumbnail texture.
		PrefsWriter.SetValueCSPM<int>("TOTAL_COUNT", 19);
		Start("single", 3);
		Do("tick 2");
		PickMuffin();
		Assert.True(PrefsWriter.GetValueCSPM<bool>("CharacterUnlockedCyclops", false));
		Assert.Contains(PlayerType.CharacterType.Cyclops, Player.unlockedCharacters);
		Assert.Contains("PopupCharacterTitle: " + Language.Instance.GetText("CHARACTER_NAME_4") + " " + Language.Instance.GetText("UNLOCKED"), Printed);
		Assert.NotNull(gc.popUpSystem.popupWithThumbAndDescription.thumbRenderer.material.mainTexture);
		// the character chosen at that pickup was drawn before the unlock; the next pickup brings the new one
		Do("tick 0.5", "click PopupCharacterButton", "tick 1");
		PickMuffin();
		Assert.Equal(PlayerType.CharacterType.Cyclops, Player.CurrentPlayerCharacterType);
	}

	[Fact]
	public void TheLastCharactersUnlockWithoutAPopUpAndJoinPlay()
	{
		// At 999 the lifetime total passes every threshold; Yeti unlocks with no popup, and the
		// following pickup can draw it.
		PrefsWriter.SetValueCSPM<int>("TOTAL_COUNT", 999);
		Start("single", 3);
		Do("tick 2");
		PickMuffin();
		Assert.True(PrefsWriter.GetValueCSPM<bool>("CharacterUnlockedYeti", false));
		Assert.False(gc.popUpSystem.IsShowingMessage);
		PickMuffin();
		Assert.Equal(PlayerType.CharacterType.Yeti, Player.CurrentPlayerCharacterType);
	}

	[Fact]
	public void DeathOpensThePerkMenuStoresStatsAndShowsANewHighScore()
	{
		Start("single", 3);
		Do("tick 3");
		PickMuffin();
		PickMuffin();
		PlayerType.CharacterType character = Player.CurrentPlayerCharacterType;
		Do("tick 2");
		// Two muffins at 30 make XP +60; the death counter for the current character becomes 1,
		// and the best and the lifetime total both become 2.
		Die();
		Assert.False(Player.Alive);
		Assert.True(gc.pauseMenuController.perkSelectionMenu.active);
		Assert.Contains("XpText: XP +60", Printed);
		Assert.Contains("RunMuffinsText: Muffins: 2", Printed);
		Assert.Equal(1, PrefsWriter.GetValueCSPM<int>("deadManWalking_" + GConst.CHARACTER_NAMES[(int)character], 0));
		Assert.Equal(2, PrefsWriter.GetValueCSPM<int>("LevelHighScore_1", 0));
		Assert.Equal(2, PrefsWriter.GetValueCSPM<int>("TOTAL_COUNT", 0));
		// the forest's muffin achievement was cached at 2 of 50 and goes out a frame after the death
		Assert.Contains("achievement 1196712 4%", OpenFeintController.Instance.Submitted);
		Assert.Contains("PopupHighScoreText: 2", Printed);
		Do("tick 0.5");
		// Half a second later the popup lights as many stars as DifficultyManager gives for level
		// 1 with a score of 2.
		Assert.Equal(DifficultyManager.StarsToShowBasedOnLevelHighscore(1, 2), gc.popUpSystem.popupHighScore.levelStars.stars.Count(s => s.active));
	}

	[Fact]
	public void ADeathBelowTheBestShowsNoHighScore()
	{
		// A stored best of 5 beats this run's single muffin, so the death opens only the perk menu
		// and leaves the record at 5.
		PrefsWriter.SetValueCSPM<int>("LevelHighScore_1", 5);
		Start("single", 3);
		Do("tick 3");
		PickMuffin();
		Do("tick 2");
		Die();
		Assert.True(gc.pauseMenuController.perkSelectionMenu.active);
		Assert.False(gc.popUpSystem.IsShowingMessage);
		Assert.Equal(5, PrefsWriter.GetValueCSPM<int>("LevelHighScore_1", 0));
	}

	[Fact]
	public void PauseStopsTimeAndRestartPlaysAgain()
	{
		Start("single", 3);
		Do("tick 2");
		PickMuffin();
		// Pausing sets timeScale to 0; opening the character menu hides the pause menu, and
		// Restart starts a fresh run with time running again.
		Do("click ButtonPause");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(gc.pauseMenuController.pauseMenu.active);
		Do("click ButtonLevelUpCharacters");
		Assert.True(gc.pauseMenuController.characterUpgradeMenu.active);
		Assert.False(gc.pauseMenuController.pauseMenu.active);
		Do("click ButtonBackFromCharacters", "click ButtonRestart", "tick 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(gc.pauseMenuController.IsShowing);
		Assert.Equal(0, GamePlayController.Handler.MuffinsGathered);
		// Printed keeps every earlier line, so only the last MuffinCount line shows the count
		// after the restart.
		Assert.EndsWith("MuffinCount: 0", Printed.Trim().Split('\n').Last(l => l.StartsWith("MuffinCount")));
		Assert.Single(Instantiator.Instance.muffinPools[0].Items, m => m.gameObject.active);
		// the pause stopped the music; the new run plays it again
		Assert.Equal(2, Printed.Split('\n').Count(l => l == "sound: GameplayMusic"));
	}

	[Fact]
	public void BackToTheMenuAndQuitSaveAndAskForTheMainMenu()
	{
		Start("single", 3);
		// Going to level select ends the session, asks for MainMenu with MainMenuAtLevelSelect
		// set, stores the camera zoom under ZoomValue_3 and sets time back to 1.
		Do("tick 2", "click ButtonPause", "click ButtonLevelSelect");
		Assert.True(session.Ended);
		Assert.Contains("LoadLevel: MainMenu", Printed);
		Assert.True(PrefsWriter.GetValue<bool>("MainMenuAtLevelSelect", false));
		Assert.Equal(gc.currCamera.ZoomInPercent, PrefsWriter.GetValueCSPM<float>("ZoomValue_3", -1f));
		Assert.Equal(1f, Time.timeScale);

		Start("single", 3);
		// Quitting through the confirm button also ends the session, but sets
		// MainMenuAtLevelSelect to false.
		Do("tick 2", "click ButtonPause", "click ButtonQuit", "click ButtonQuitYes");
		Assert.True(session.Ended);
		Assert.False(PrefsWriter.GetValue<bool>("MainMenuAtLevelSelect", true));
	}

	[Fact]
	public void TheStoryEndsWithTheLavaBossAndMovesToTheNextRank()
	{
		Start("single", 9);
		Do("tick 2");
		PickMuffin();
		PickMuffin();
		// The boss kill is called directly on the handler instead of being fought.
		GamePlayController.Handler.OnLavaBossKilled();
		Do("tick 0.5");
		// 60 xp on the lava level, multiplied by its 1.6
		Assert.Equal(96, PrefsWriter.GetValueCSPM<int>("XP", 0));
		Assert.Equal("Thumb_Prestige_Prince", gc.popUpSystem.popupWithThumbAndDescription.thumbRenderer.material.mainTexture.name);
		Assert.Contains("PopupCharacterTitle: King Mode unlocked!", Printed);
		Do("click PopupCharacterButton", "tick 1");
		// the beanstalk is still locked: its unlock is announced first
		Assert.Contains("PopupSimpleText: " + string.Format(Language.Instance.GetText("STORY_END_UNLOCK_BEANSTALK"), "Prince").Replace("\n", " / "), Printed);
		Assert.False(session.Ended);
		Do("click PopupSimpleButton", "tick 1");
		Assert.True(session.Ended);
		// Clicking the last popup ends the session, raises PrestigeMode to 1 and asks the main
		// menu to open on prestige mode selection.
		Assert.Equal(1, PrefsWriter.GetValueCS<int>("PrestigeMode", 0));
		Assert.True(PrefsWriter.GetValue<bool>("MainMenuAtPrestigeModeSelect", false));

		// PrestigeMode keeps its 1 from the first run; with PlayerMode at 1 and LevelUnlocked8
		// already set, the session ends right after the character popup and PrestigeMode rises to
		// 2.
		PrefsWriter.SetValueCS<int>("PlayerMode", 1);
		PrefsWriter.SetValueCSPM<bool>("LevelUnlocked8", true);
		Start("single", 9);
		Do("tick 2");
		GamePlayController.Handler.OnLavaBossKilled();
		Do("tick 0.5", "click PopupCharacterButton", "tick 1");
		Assert.True(session.Ended);
		Assert.Equal(2, PrefsWriter.GetValueCS<int>("PrestigeMode", 0));
	}
}
