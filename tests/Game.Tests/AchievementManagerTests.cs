/*
 * Each test opens a fresh single-player level, lets it run two ticks and initialises the
 * achievement manager. It then calls AchievementManager's check methods directly and reads three
 * outputs: the strings collected in OpenFeintController.Instance.Submitted, the values kept
 * through PrefsWriter, and the text in Printed after further ticks.
 * GameCenterManager.ReportAchievementResult feeds back whether a report succeeded. That decides
 * whether the report stays in the cache for the next SendCachedAchivements.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The achievement tracker in a running level: counters, tiers, the cache and its sending, flags, pop-ups, loading tips.</summary>
public class AchievementManagerTests : GameTest
{
	public AchievementManagerTests()
	{
		Start("single", 3);
		Do("tick 2");
		AchievementManager.InitAchManager();
	}

	/// <summary>
	/// This is the live list, so clearing it means later assertions see only what was submitted
	/// after the clear.
	/// </summary>
	static System.Collections.Generic.List<string> Submitted
	{
		get { return OpenFeintController.Instance.Submitted; }
	}

	[Fact]
	public void KillsCountUntilTheAchievementPostsOnceWithItsPopUp()
	{
		PlayerType knight = Player.characters[(int)PlayerType.CharacterType.Knight];
		// Sixty kills are stored as progress 60 but submitted only as a cached "60%" report, once
		// SendCachedAchivements runs.
		knight.STATS_KILL_COUNT = 60;
		AchievementManager.AchCharacterKillCheck(knight);
		Assert.Equal(60, PrefsWriter.GetValue("1196512", 0));
		AchievementManager.SendCachedAchivements();
		Assert.Contains("achievement 1196512 60%", Submitted);

		// Another 45 kills are added to the stored 60 rather than replacing it. The resulting 105
		// posts the unlock at once, with no percentage, and sets the _POSTED flag.
		knight.STATS_KILL_COUNT = 45;
		AchievementManager.AchCharacterKillCheck(knight);
		Assert.Contains("achievement 1196512", Submitted);
		Assert.True(PrefsWriter.GetValue("1196512_POSTED", false));
		// The pop-up text appears only after half a second of ticks, and by then the time scale is
		// back at 1.
		Do("tick 0.5");
		Assert.Contains("PopupAchievementText: " + Language.Instance.GetText("ACHIVEMENT_UNLOCKED") + " / Champion", Printed);
		Assert.Equal(1f, Time.timeScale);

		Submitted.Clear();
		// With _POSTED set, another check with the same 45 kills submits nothing and leaves the
		// stored total at 105.
		AchievementManager.AchCharacterKillCheck(knight);
		Assert.DoesNotContain(Submitted, s => s.StartsWith("achievement 1196512"));
		Assert.Equal(105, PrefsWriter.GetValue("1196512", 0));

		PlayerType yeti = Player.characters[(int)PlayerType.CharacterType.Yeti];
		// Each character has its own kill achievement, so the yeti's 100 kills post a different id
		// from the knight's.
		yeti.STATS_KILL_COUNT = 100;
		AchievementManager.AchCharacterKillCheck(yeti);
		Assert.Contains("achievement 1397872", Submitted);
	}

	[Fact]
	public void OnlyTheHighestTierPostsAndTheLowerOnesWaitInTheCache()
	{
		AchievementManager.AchTotalMuffinsCollected(3500);
		// Only achievements with this prefix are compared because the same call may submit others.
		// Of the three muffin tiers, 3500 posts only 1196772 straight away.
		Assert.Equal(new[] { "achievement 1196772" }, Submitted.Where(s => s.StartsWith("achievement 11967")).ToArray());
		Submitted.Clear();
		AchievementManager.SendCachedAchivements();
		// The lower tier 1196762 waits in the cache as a full report, and the higher tier 1196782
		// waits as 70%. The tier already posted is not sent again.
		Assert.Contains("achievement 1196762", Submitted);
		Assert.Contains("achievement 1196782 70%", Submitted);
		Assert.DoesNotContain(Submitted, s => s.StartsWith("achievement 1196772"));
	}

	[Fact]
	public void AFailedReportIsSentAgainAndASuccessfulOneIsNot()
	{
		AchievementManager.AchLevelHighscoreCheck(3, 25);
		AchievementManager.AchLevelHighscoreCheck(5, 0);
		AchievementManager.AchPlayerLvlNrCheck(0);
		AchievementManager.SendCachedAchivements();
		// Of the three checks, only level 3 with 25 leaves a report, at 50%; level 5 with 0 and
		// player level 0 cache nothing.
		Assert.Equal(new[] { "achievement 1196712 50%" }, Submitted);

		// A failed result keeps the report cached, so the next send repeats it unchanged.
		GameCenterManager.ReportAchievementResult("1196712", false);
		Submitted.Clear();
		AchievementManager.SendCachedAchivements();
		Assert.Equal(new[] { "achievement 1196712 50%" }, Submitted);

		// Once a success has been reported, a later failure does not put the report back in the
		// cache.
		GameCenterManager.ReportAchievementResult("1196712", true);
		GameCenterManager.ReportAchievementResult("1196712", false);
		Submitted.Clear();
		AchievementManager.SendCachedAchivements();
		Assert.Empty(Submitted);

		// an unlock that fails is sent again too
		PlayerType knight = Player.characters[(int)PlayerType.CharacterType.Knight];
		knight.STATS_KILL_COUNT = 100;
		AchievementManager.AchCharacterKillCheck(knight);
		GameCenterManager.ReportAchievementResult("1196512", false);
		Submitted.Clear();
		AchievementManager.SendCachedAchivements();
		Assert.Contains("achievement 1196512", Submitted);
	}

	[Fact]
	public void LoadingTipsStoreTheRunsEnemyAndCharacterStats()
	{
		AchievementManager.STATS_DEAD_COUNT_ENEMY_SMALL = 7;
		AchievementManager.STATS_DEAD_COUNT_ENEMY_SMALL_ANGRY = 2;
		AchievementManager.STATS_KILL_COUNT_ENEMY_LARGE = 1;
		// Worked numbers: 7 deaths with 2 of them angry store KilledBy as 5 (7 - 2) and
		// DyingWithAnger as 2, and the single large-enemy kill stores OwnedIt as 1. The angry and
		// kill counters are then zeroed, while the plain death counter keeps its 7.
		AchievementManager.EnemyLoadingTipsUpdate();
		string small = ((MonsterType)2).ToString();
		string large = ((MonsterType)3).ToString();
		Assert.Equal(5, PrefsWriter.GetValueCSPM("KilledBy_" + small, 0));
		Assert.Equal(2, PrefsWriter.GetValueCSPM("DyingWithAnger_" + small, 0));
		Assert.Equal(1, PrefsWriter.GetValueCSPM("OwnedIt_" + large, 0));
		Assert.Equal(0, AchievementManager.STATS_DEAD_COUNT_ENEMY_SMALL_ANGRY);
		Assert.Equal(0, AchievementManager.STATS_KILL_COUNT_ENEMY_LARGE);
		Assert.Equal(7, AchievementManager.STATS_DEAD_COUNT_ENEMY_SMALL);

		Player.CurrentPlayerType.STATS_KILL_COUNT = 3;
		// One call to the death update stores 1 for the current character, and the kill update
		// stores its STATS_KILL_COUNT of 3.
		AchievementManager.PlayerDeadLoadingTipsUpdate(Player.CurrentPlayerType);
		AchievementManager.PlayerKillLoadingTipsUpdate(Player.CurrentPlayerType);
		string name = GConst.CHARACTER_NAMES[(int)Player.CurrentPlayerCharacterType];
		Assert.Equal(1, PrefsWriter.GetValueCSPM("deadManWalking_" + name, 0));
		Assert.Equal(3, PrefsWriter.GetValueCSPM("KillerOnTheRoad_" + name, 0));
	}

	[Fact]
	public void ForcedRepostSendsEveryStoredCounterAtItsThresholdWithoutPopUps()
	{
		// Counter 1196522 sits at 100 with its _POSTED flag already set, and counter 1196532 sits
		// at 99.
		PrefsWriter.SetValue("1196522", 100);
		PrefsWriter.SetValue("1196532", 99);
		PrefsWriter.SetValue("1196522_POSTED", true);
		PrefsWriter.SetValueCSPM("TOTAL_COUNT", 3000);
		// The repost sends 1196522 even though it was posted before, and skips 1196532 at 99
		// entirely, with no percentage report. A total of 3000 posts 1196762 and 1196772 but not
		// 1196782, where a live check at 3500 would have cached 1196782 at 70%.
		new AchievementManager().ForceRepostAllAchievemnts();
		Assert.Contains("achievement 1196522", Submitted);
		Assert.DoesNotContain(Submitted, s => s.StartsWith("achievement 1196532"));
		Assert.Contains("achievement 1196762", Submitted);
		Assert.Contains("achievement 1196772", Submitted);
		Assert.DoesNotContain(Submitted, s => s.StartsWith("achievement 1196782"));
		Do("tick 0.5");
		// Reposting shows no pop-up, even after the half-second tick that showed one in the kill
		// test.
		Assert.DoesNotContain("PopupAchievementText", Printed);
	}
}
