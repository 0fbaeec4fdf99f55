using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public bool Alive;

	public AudioSource AudioSource;

	public PlayerType[] characters;

	public bool controllable;

	public PlayerType.CharacterType CurrentPlayerCharacterType;

	public PlayerType CurrentPlayerType;

	public bool HadFirstJumped;

	public bool IsLocal;

	public bool IsRemote;

	public NetworkView NView;

	public int PlayerID;

	public int PrestigeModeLevel;

	public AudioClip transformSound;

	public List<PlayerType.CharacterType> unlockedCharacters;

	public Transform XForm;

	public void ActivateGO()
	{
	}

	public void ChangeWeaponLocal(PlayerType.CharacterType characterType0)
	{
	}

	public void ChangeWeaponRPC(int int0)
	{
	}

	public void ClearParticles()
	{
	}

	public void Deactivate()
	{
	}

	public void DetonateEggsAndMines()
	{
	}

	public void DetonateMine(int int0)
	{
	}

	public void FallInFire(Vector3 vector0)
	{
	}

	public void ForceExitJapaneseEffect(bool bool0)
	{
	}

	public void SetPerkActive(int int0, bool bool1)
	{
	}

	public void SetPlayerSpeedTrailEnabled(bool bool0)
	{
	}

	public void SetPosition(Vector3 vector0)
	{
	}

	public void ShowAndSpawn()
	{
	}

	public void ShowSantaSack(bool bool0)
	{
	}

	public void StartKillPlayerRPC()
	{
	}

	public void Stun()
	{
	}

	public void TouchedByEnemy(EnemyModel enemyModel0)
	{
	}

	public void TurnEdgesRedForImmunity(float float0)
	{
	}

	public void UpdateCharacterLevelsLocal()
	{
	}
}
