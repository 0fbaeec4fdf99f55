/*
 * Plays the bridge tutorial and checks that each hint reaches Printed after the event that brings
 * it. Hint reads a localized text and joins its lines with " / ", the same way Printed records
 * them. FirstRunToDeath plays the shared opening run, and Dismiss closes each popup so that play
 * can continue. The last test follows the tutorial's end through to loading the forest.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The bridge (scene 2) while "noob at device": the tutorial's hints, rope and end.</summary>
public class TutorialTests : GameTest
{
	static string Hint(string key)
	{
		// Without this join, a hint that spans several lines could never match its line in
		// Printed.
		return Language.Instance.GetText(key).Replace("\n", " / ");
	}

	/// <summary>The tutorial's first run: three muffins and the monsters' hint, then a death and its high score.</summary>
	void FirstRunToDeath()
	{
		// Five seconds get past the intro to the muffins; the first Dismiss closes the monsters'
		// hint and the second closes the popup that the death opens.
		Do("tick 5");
		PickMuffin();
		PickMuffin();
		PickMuffin();
		Do("tick 1");
		Dismiss();
		Die();
		Dismiss();
	}

	[Fact]
	public void TheTutorialShowsItsGuiThenSendsTheMonsters()
	{
		Start("single", 2);
		Do("tick 2");
		Assert.True(Obj("RopeOverPit").active);
		Assert.Contains("TutorialText: " + Hint("TUTORIAL_INTRO"), Printed);
		// During the intro the tutorial text shows but no muffin is out.
		Assert.DoesNotContain(Instantiator.Instance.muffinPools[0].Items, m => m.gameObject.active);
		Do("tick 3");
		PickMuffin();
		PickMuffin();
		Assert.Contains("TutorialText: " + Hint("TUTORIAL_MUFFINS"), Printed);
		// Enemies wait for the third muffin, which also brings the granny's popup and its sound.
		Assert.False(Instantiator.Instance.StartedSpawningEnemies);
		PickMuffin();
		Assert.True(Instantiator.Instance.StartedSpawningEnemies);
		Do("tick 1");
		Assert.Contains("PopupSimpleText: " + Hint("TUTORIAL_GO_GET_MY_MUFFINS_BACK"), Printed);
		Assert.Contains("sound: HelpYouUnlock", Printed);
		Assert.True(gc.popUpSystem.tutorialGranny.active);
	}

	[Fact]
	public void DeathsLevelsAndPointsBringTheirHints()
	{
		PrefsWriter.SetValueCSPM<int>("XP", 50);
		Start("single", 2);
		FirstRunToDeath();
		// the run's 90 xp passes level 2 at 100: one character point, and its hint when the xp bar is done
		Do("tick 0.5");
		Assert.Contains("PopupTutorialText: " + Hint("TUTORIAL_LEVEL_UP_GET_ONE_POINT"), Printed);
		// L.U.P. holds the character point that the level-up gave.
		Assert.Equal(1, PrefsWriter.GetValueCS<int>("L.U.P.", 0));
		Dismiss();
		// Restarting with an unspent point brings a hint first, and the character menu then brings
		// its own.
		Do("click ButtonRestart");
		Assert.Contains("PopupSimpleText: " + Hint("TUTORIAL_UNSPENT_CHARACTER_POINTS"), Printed);
		Dismiss();
		Do("click ButtonLevelUpCharacters");
		Assert.Contains("PopupSimpleText: " + Hint("TUTORIAL_MAKE_CHARACTERS_STRONGER"), Printed);
		Dismiss();
		Do("click ButtonBackFromCharacters", "click ButtonRestart", "tick 1");
		Assert.True(Player.Alive);
		// after the first death, the second muffin of a run reminds to pick ten in a row
		PickMuffin();
		PickMuffin();
		Do("tick 0.2");
		Assert.Contains("PopupTutorialText: " + Hint("TUTORIAL_PICK_10_MUFFINS_IN_A_ROW"), Printed);
		Dismiss();
		Do("tick 2");
		Die();
		Assert.Contains("PopupSimpleText: " + Hint("TUTORIAL_NEXT_STAGE_CHARACTER_LEVEL"), Printed);
	}

	[Fact]
	public void KillsAndAngryEnemiesBringTheirHints()
	{
		Start("single", 2);
		FirstRunToDeath();
		Do("click ButtonRestart", "tick 1");
		// Each pass waits for a live enemy and keeps touching it with the current character's
		// weapon until it dies; the hint follows the fourth kill.
		for (int kills = 0; kills < 4; kills++)
		{
			Do("tick 2");
			EnemyModel enemy = Instantiator.Instance.activeEnemies.First(e => e.gameObject.active && !e.IsDead);
			while (!enemy.IsDead)
			{
				Do("touch Player" + Player.CurrentPlayerCharacterType + "Weapon " + enemy.name);
			}
		}
		Do("tick 0.2");
		Assert.Contains("PopupTutorialText: " + Hint("TUTORIAL_DONT_MIND_THOSE_CREATURES"), Printed);
		Dismiss();
		EnemyModel fallen = Instantiator.Instance.activeEnemies.First(e => e.gameObject.active && !e.IsDead);
		// An enemy that touches the pit turns to rage mode and brings the angry creature hint.
		Do("touch " + fallen.name + " Pit");
		Do("tick 0.2");
		Assert.Contains("PopupTutorialText: " + Hint("TUTORIAL_ANGRY_CREATURE"), Printed);
		Assert.True(fallen.IsInRageMode);
	}

	[Fact]
	public void UnlockingTheForestEndsTheTutorialAndVisitingItBanksTheRun()
	{
		Start("single", 2);
		Do("tick 5");
		int needed = DifficultyManager.MuffinsRequierdToUnlockLevel(1);
		for (int i = 0; i < needed; i++)
		{
			PickMuffin();
			// Other popups are closed along the way, but the confirm popup that announces the
			// forest stays open so its Yes button can be clicked.
			if (gc.popUpSystem.IsShowingMessage && gc.popUpSystem.WindowCurrentlyShowing != gc.popUpSystem.popupWithThumbAndConfirmButtons)
			{
				Dismiss();
			}
		}
		// Unlocking the forest clears the noob flag and takes away the rope over the pit.
		Assert.False(PrefsWriter.GetValueCS<bool>("noob at device", true));
		Assert.False(Obj("RopeOverPit").active);
		Assert.True(PrefsWriter.GetValueCSPM<bool>("LevelUnlocked1", false));
		Assert.Contains("PopupConfirmText: " + Hint("TUTORIAL_FOREST_UNLOCKED_POPUP"), Printed);
		// The run's xp is read before leaving; Yes banks it with the total and the bridge's best
		// under LevelHighScore_0, then loads scene 3.
		int xp = GamePlayController.Handler.XpGathered;
		Do("tick 0.5", "click PopupConfirmYes", "tick 1");
		Assert.Contains("LoadLevel: 3", Printed);
		Assert.Equal(xp, PrefsWriter.GetValueCSPM<int>("XP", 0));
		Assert.Equal(needed, PrefsWriter.GetValueCSPM<int>("TOTAL_COUNT", 0));
		Assert.Equal(needed, PrefsWriter.GetValueCSPM<int>("LevelHighScore_0", 0));
		Assert.Equal(3, session.Level);
		Assert.Equal(3, gc.LEVEL_ACTUALLY_LOADED);
	}
}
