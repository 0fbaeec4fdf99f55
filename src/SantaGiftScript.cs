using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SantaGiftScript : MuffinScript
{
	public PlayerController Carrier;

	public Transform MainParent;

	public Behaviour ObjectDropComponent;

	public bool PickedUp;

	public AudioClip SoundPickup;

	public void MakeInvisible(bool bool0)
	{
	}

	public void SetCarrier(PlayerController playerController0)
	{
	}
}
