using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The PumpKing's pumpkin: it rolls (the physics' part), turns round at walls and stuns the player
/// it hits.
/// </summary>
public class Pumpkin : MonoBehaviour
{
	public float direction = 1f;

	public void ChangeDirectionLocal(float newDirection)
	{
		direction = newDirection;
	}

	void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		if (pc && pc.Alive)
		{
			GamePlayController.Handler.OnPumkinHitPlayer(pc, this);
		}
	}
}
