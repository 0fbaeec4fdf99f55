using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lava pit's boss: he laughs when a creature hurts the player, and each lava ball that falls
/// through the pit lands on his head, until the last one he can take kills him.
/// </summary>
public class Diablo : MonoBehaviour
{
	public int hitPoints = 3;
	public AudioClip soundLaugh;
	public AudioClip soundHit;
	int hits;

	public void OneMuffinWasPicked()
	{
	}

	public void StartLaughing()
	{
		AudioUtils.PlayClipAtPoint(soundLaugh, transform.position);
	}

	public void ThrowABallOnBossHead()
	{
		if (hits >= hitPoints)
		{
			return;
		}
		hits++;
		AudioUtils.PlayClipAtPoint(soundHit, transform.position);
		if (hits == hitPoints)
		{
			AchievementManager.AchLavabossDead();
			GamePlayController.Handler.OnLavaBossKilled();
		}
	}
}
