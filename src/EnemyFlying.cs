using System.Collections;
using UnityEngine;

public class EnemyFlying : EnemyModel
{
	protected override void CountDeath()
	{
		AchievementManager.STATS_DEAD_COUNT_ENEMY_FLYING++;
		if (IsInRageMode)
		{
			AchievementManager.STATS_DEAD_COUNT_ENEMY_FLYING_ANGRY++;
		}
	}

	public override void CountKill()
	{
		AchievementManager.STATS_KILL_COUNT_ENEMY_FlYING++;
	}

	public IEnumerator UpdateCR()
	{
		yield break;
	}
}
