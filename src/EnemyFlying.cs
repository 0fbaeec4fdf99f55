using System.Collections;
using UnityEngine;

public class EnemyFlying : EnemyModel
{
	public string flyAnimation = "Fly";

	/// <summary>Enabled (spawned), a flyer takes to the air.</summary>
	void OnEnable()
	{
		GamePlayController.Handler.OnFlyEnabled(this);
	}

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

	/// <summary>The flight's path is the physics' part; the flyer only flaps.</summary>
	public IEnumerator UpdateCR()
	{
		Anim.Play(flyAnimation);
		yield break;
	}
}
