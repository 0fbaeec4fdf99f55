using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Christmas gift, the level's muffin: a player picks it up and carries it to the chimney.
/// </summary>
public class SantaGiftScript : MuffinScript
{
	public PlayerController Carrier;

	public Transform MainParent;

	public Behaviour ObjectDropComponent;

	public bool PickedUp;

	public AudioClip SoundPickup;

	protected override void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		if (pc && pc.Alive && !Carrier)
		{
			GamePlayController.Handler.OnPlayerCollectedGift(pc, this);
		}
	}

	/// <summary>A gift out of play (delivered, or gone with its carrier) is back in its place, to be given out again.</summary>
	void OnDisable()
	{
		transform.parent = MainParent;
		Carrier = null;
		PickedUp = false;
		MakeInvisible(false);
	}

	public void MakeInvisible(bool invisible)
	{
		renderer.enabled = !invisible;
	}

	public void SetCarrier(PlayerController carrier)
	{
		Carrier = carrier;
	}
}
