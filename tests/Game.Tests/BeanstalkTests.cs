/*
 * Drives the beanstalk level in single player through the shared test commands, and checks it
 * against the printed HUD lines, the module controller and the saved prefs. The helpers read state
 * from fixed places: the stalk's modules by their Module index names, the one active muffin from
 * the first pool, and the height from the last printed MuffinCount line. Climb moves the player
 * and ticks once. Each test starts the scene, waits, jumps, climbs and often dies, in that order,
 * because the height only counts after the first jump.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The beanstalk level (scene 10) in single player: the climb, the death with its record, the restart.</summary>
public class BeanstalkTests : GameTest
{
	static LevelModuleController Modules
	{
		get { return gc.LevelModuleController; }
	}

	static SinglePlayerBeanstalk Mode
	{
		get { return (SinglePlayerBeanstalk)GamePlayController.Handler; }
	}

	static float MuffinY
	{
		// Single throws unless exactly one muffin of the first pool is active, so a test that
		// reads this assumes one muffin is out.
		get { return Instantiator.Instance.muffinPools[0].Items.Single(m => m.gameObject.active).transform.position.y; }
	}

	/// <summary>The height the HUD shows last.</summary>
	string ShownHeight
	{
		// Takes the last MuffinCount line, since the output keeps every earlier value too.
		get { return Regex.Matches(Printed, "MuffinCount: (.*)").Cast<Match>().Last().Groups[1].Value; }
	}

	void Climb(float y)
	{
		// The invariant culture keeps a decimal point in the command whatever the machine's
		// culture; the tick lets the game react to the move.
		Do("move Player 0 " + y.ToString(System.Globalization.CultureInfo.InvariantCulture), "tick 0.1");
	}

	static void AssertStackedFromTheStart()
	{
		// Walks the modules from the bottom: each must stand at startHeight plus the heights of
		// all modules below it, to three decimals, and the topmost must be the current one.
		float y = Modules.startHeight;
		for (int i = 0; i < Modules.PlatformCount; i++)
		{
			LevelModule module = Get<LevelModule>("Module" + i);
			Assert.Equal(y, module.transform.position.y, 3);
			y += module.height;
		}
		Assert.Equal(Modules.currentModule, Get<LevelModule>("Module" + (Modules.PlatformCount - 1)));
	}

	[Fact]
	public void TheHeightCountsFromTheFirstJumpNeverDropsAndTheStalkGrowsAboveTheClimber()
	{
		Start("beanstalk", 10);
		Do("tick 2");
		Assert.Equal("0.0 m", ShownHeight);
		Assert.True(Modules.SpawnHeight >= Player.XForm.position.y);
		Assert.True(MuffinY > 30f);
		// before the first jump climbing does not count
		Climb(5f);
		Assert.Equal("0.0 m", ShownHeight);
		Do("click ButtonJump");
		Assert.True(Player.HadFirstJumped);
		int before = Modules.PlatformCount;
		Climb(10.3f);
		// The shown height is y minus 0.5915878: 10.3 - 0.5915878 = 9.708, printed as 9.7 m.
		Assert.Equal("9.7 m", ShownHeight);
		Assert.True(Modules.PlatformCount > before);
		Assert.True(Modules.SpawnHeight >= 10.3f);
		Assert.Equal(Modules.prevModule, Get<LevelModule>("Module" + (Modules.PlatformCount - 2)));
		AssertStackedFromTheStart();
		Climb(3f);
		Assert.Equal("9.7 m", ShownHeight);
		// Dropping back to 3 leaves both the shown height and the best where the 10.3 climb put
		// them.
		Assert.Equal(10.3f - 0.5915878f, Mode.HeightReached, 3);
	}

	[Fact]
	public void AboveTheMuffinNoMoreModulesSpawn()
	{
		Start("beanstalk", 10);
		Do("tick 2", "click ButtonJump");
		float above = MuffinY + 20f;
		Climb(above);
		int count = Modules.PlatformCount;
		// Past the muffin, the spawn height stays below the climber, and a further second of play
		// adds no module.
		Assert.True(Modules.SpawnHeight < above);
		Do("tick 1");
		Assert.Equal(count, Modules.PlatformCount);
	}

	[Fact]
	public void ANewRecordIsFlooredSavedPostedAndShownInBothPopUps()
	{
		Start("beanstalk", 10);
		Do("tick 2", "click ButtonJump");
		Climb(13f);
		// 13 - 0.5915878 = 12.408, shown as 12.4 m; the saved record below is floored to 12.
		Assert.Equal("12.4 m", ShownHeight);
		Climb(1f);
		Do("tick 4");
		Die();
		Assert.True(gc.pauseMenuController.perkSelectionMenu.active);
		Assert.Equal(12, PrefsWriter.GetValueCSPM<int>("LevelHighScore_8", 0));
		// 1005957: the beanstalk's leaderboard
		Assert.Contains("OpenFeint: score 1005957 12", Printed);
		Assert.Contains("PopupHighScoreTitle: Beanstalk Stage:\nPopupHighScoreText: 12\n", Printed.Replace("\r", ""));
		Do("click PopupHighScoreButton", "tick 1");
		Assert.Contains("PopupHighScoreTitle: Beanstalk Level:\nPopupHighScoreText: 12 m\n", Printed.Replace("\r", ""));
		// 12 m earns no star, in the window shown while a frame ran too
		Assert.DoesNotContain("PopupHighScoreStar", Printed);
	}

	[Fact]
	public void TheRecordAndNightSkyTakeTheHeightNotTheMuffins()
	{
		Start("beanstalk", 10);
		Do("tick 2", "click ButtonJump");
		for (int i = 0; i < 13; i++)
		{
			PickMuffin();
		}
		Climb(13f);
		Climb(1f);
		Do("tick 4");
		Die();
		Assert.Equal(12, PrefsWriter.GetValueCSPM<int>("LevelHighScore_8", 0));
		// Night Sky: 12 of its 1000 m
		Assert.Contains("achievement 1430552 1.2%", OpenFeintController.Instance.Submitted);
	}

	/// <summary>The record is whole metres, and so is the height it is compared with: 12.4 m beats a stored 11, not a stored 12.</summary>
	[Theory]
	[InlineData(13, 13, false)]
	[InlineData(12, 12, false)]
	[InlineData(11, 12, true)]
	public void OnlyAHeightAboveTheStoredBestIsARecord(int stored, int kept, bool record)
	{
		PrefsWriter.SetValueCSPM<int>("LevelHighScore_8", stored);
		Start("beanstalk", 10);
		Do("tick 2", "click ButtonJump");
		Climb(13f);
		Climb(1f);
		Do("tick 4");
		Die();
		Assert.True(gc.pauseMenuController.perkSelectionMenu.active);
		Assert.Equal(kept, PrefsWriter.GetValueCSPM<int>("LevelHighScore_8", 0));
		Assert.Equal(record, Printed.Contains("OpenFeint: score"));
		Assert.Equal(record, Printed.Contains("PopupHighScoreTitle"));
	}

	[Fact]
	public void TheRestartBringsTheHeightAndTheStalkBackToTheStart()
	{
		Start("beanstalk", 10);
		Do("tick 2", "click ButtonJump");
		Climb(20f);
		int climbed = Modules.PlatformCount;
		Climb(1f);
		Do("tick 4");
		Die();
		// Each of the two high-score pop-ups is closed by its button, with a tick after each; then
		// the restart gets two seconds to set up the new run.
		Do("click PopupHighScoreButton", "tick 1", "click PopupHighScoreButton", "tick 1", "click ButtonRestart", "tick 2");
		Assert.True(Player.Alive);
		Assert.Equal("0.0 m", ShownHeight);
		Assert.Equal(0f, Mode.HeightReached);
		Assert.True(Modules.PlatformCount < climbed);
		Assert.Null(Obj("Module" + (climbed - 1)));
		AssertStackedFromTheStart();
		// the new run counts from its own first jump
		Climb(8f);
		Assert.Equal("0.0 m", ShownHeight);
	}
}
