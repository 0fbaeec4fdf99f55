using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A lava ball's fragments: they burst out where it exploded and bounce about for a while. A
/// fragment that hits the player stuns them.
/// </summary>
public class FragmentsBouncer : MonoBehaviour
{
	public float bounceTime = 2f;

	/// <summary>The fragments' flight from the ball's velocity is the physics' part.</summary>
	public void ExplodeFragments(Vector3 velocity)
	{
		StopCoroutine("Bounce");
		StartCoroutine("Bounce");
	}

	IEnumerator Bounce()
	{
		yield return new WaitForSeconds(bounceTime);
		gameObject.active = false;
	}

	void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		if (pc && pc.Alive)
		{
			GamePlayController.Handler.OnPlayerStun(pc.PlayerID);
		}
	}
}
