/*
 * Checks that achievement and leaderboard posts reach the OpenFeint controller made for each test,
 * whose Submitted list records every post as text. A full unlock is submitted and flagged in EPP,
 * so the later refresh resends it. A partial post is submitted with its percent and never flagged.
 * With the controller's object destroyed, nothing is submitted or flagged.
 */
using UnityEngine;
using Xunit;

public class AchievementsTests : GameTest
{
	readonly OpenFeintController openFeint;

	public AchievementsTests()
	{
		openFeint = new GameObject("OpenFeint").AddComponent<OpenFeintController>();
	}

	[Fact]
	public void FullUnlocksAreFlaggedAndOnlyTheyAreReposted()
	{
		Achievements.PostAchievement(Achievements.ID_BEAT_DIABLO);
		Achievements.PostAchievement(Achievements.ID_COLLECT_NR_MUFFIN_FOREST, 40f, 20);
		Assert.Equal(new[] { "achievement 1196752", "achievement 1196712 40%" }, openFeint.Submitted);
		Assert.Equal(1, EPP.GetInt("PP_AchievementUnlocked_For_Real1196752", 0));
		// The 40% post leaves its flag at the default 0, which is why the refresh below resends
		// only the full unlock.
		Assert.Equal(0, EPP.GetInt("PP_AchievementUnlocked_For_Real1196712", 0));

		openFeint.Submitted.Clear();
		Achievements.SocialNetworkRefreshAchievements();
		Assert.Equal(new[] { "achievement 1196752" }, openFeint.Submitted);
	}

	[Fact]
	public void LeaderboardResultsGoToTheirBoards()
	{
		Achievements.PostLeaderboardResult(Achievements.Leaderboard.TotalMuffinsOnLevelBeanstalk, 12);
		Achievements.PostLeaderboardResult(Achievements.Leaderboard.TotalMuffinsOnLevelForest, 30);
		Assert.Equal(new[] { "score 1005957 12", "score 885897 30" }, openFeint.Submitted);

		Assert.Equal("BridgeMuffins", Achievements.LeaderboardIDForLevel(0));
		Assert.Equal("SantaVille", Achievements.LeaderboardIDForLevel(2));
		Assert.Equal("BeanstalkMuffins", Achievements.LeaderboardIDForLevel(8));
		// A negative level index gives the same board as level 0.
		Assert.Equal("BridgeMuffins", Achievements.LeaderboardIDForLevel(-1));
	}

	[Fact]
	public void NothingIsSubmittedWithoutTheService()
	{
		Object.Destroy(openFeint.gameObject);
		Achievements.PostAchievement(Achievements.ID_BEAT_DIABLO);
		Assert.Empty(openFeint.Submitted);
		Assert.Equal(0, EPP.GetInt("PP_AchievementUnlocked_For_Real1196752", 0));
	}
}
