using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A lava ball from the boss: it bursts on the player it hits, into fragments, and is gone.
/// </summary>
public class EnemyLavaBall : EnemyModel
{
	public FragmentsBouncer fragmentsBouncer;

	protected override void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		bool bursts = pc && pc.Alive && !IsDead;
		if (bursts)
		{
			GamePlayController.Handler.OnLavaBallExplode(this);
		}
		base.OnTriggerEnter(other);
		if (bursts)
		{
			GamePlayController.Handler.OnEnemyDeactivated(this);
		}
	}
}
