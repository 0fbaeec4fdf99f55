/*
 * Counts large-enemy deaths, with a separate angry count in rage mode, and kills in
 * AchievementManager's static counters.
 */
using UnityEngine;

public class EnemyLarge : EnemyModel
{
	protected override void CountDeath()
	{
		AchievementManager.STATS_DEAD_COUNT_ENEMY_LARGE++;
		if (IsInRageMode)
		{
			AchievementManager.STATS_DEAD_COUNT_ENEMY_LARGE_ANGRY++;
		}
	}

	public override void CountKill()
	{
		AchievementManager.STATS_KILL_COUNT_ENEMY_LARGE++;
	}
}
