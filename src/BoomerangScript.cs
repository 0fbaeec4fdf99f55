using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Monkey's banana: it spins as it flies (its sound looping) and comes back; the player it
/// hits is stunned.
/// </summary>
public class BoomerangScript : MonoBehaviour
{
	public AudioClip spinSound;

	/// <summary>Out with its character, the banana spins again once it has come back.</summary>
	void Update()
	{
		if (!audio.isPlaying)
		{
			audio.clip = spinSound;
			audio.loop = true;
			audio.Play();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		if (pc && pc.Alive)
		{
			GamePlayController.Handler.OnBananaHitPlayer(pc, this);
		}
	}
}
