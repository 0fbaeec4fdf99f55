using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerType : MonoBehaviour
{
	public enum CharacterType
	{
		Knight,
		Mage,
		Gnome,
		Archer,
		Cyclops,
		NinjaKitty,
		Dragon,
		Monkey,
		Unicorn,
		Zombie,
		Grizzly,
		Bird,
		Frog,
		RainbowMan,
		Bull,
		Health,
		PerkSlots,
		Unknown,
		PumpKing,
		Panda,
		Yeti
	}

	public int CharacterLevel;

	public PlayerType.CharacterType PlayerCharacterType;

	public AudioClip soundAppear;

	public int STATS_KILL_COUNT;

	public void StopAnimDie()
	{
	}
}
