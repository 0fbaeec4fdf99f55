using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Yeti: its frost freezes creatures in ice cubes (PlayerWeapon), and its jump raises an ice
/// wall in front of it. The ice lasts the frost time of the Yeti's level.
/// </summary>
public class SnowMan : PlayerType
{
	public IceBlock largeIceCubePrefab;
	public IceBlock smallIceCubePrefab;
	public IceBlock iceWallPrefab;
	public Vector3 iceWallOffset = new Vector3(1.5f, 0f, 0f);
	IceBlock largeIceCube;
	IceBlock smallIceCube;
	IceBlock iceWall;

	void OnJump(PlayerController owner)
	{
		GamePlayController.Handler.OnSpawnIceWall(owner.transform.position + iceWallOffset, CharacterLevel, owner);
	}

	public void SpawnIceWall(Vector3 position, int characterLvl)
	{
		iceWall = Made(iceWall, iceWallPrefab);
		iceWall.Show(position, WeaponTable.FROST_LENGTH_YETI[characterLvl], null);
	}

	public void SpawnLargeIceCube(EnemyModel enemy, float frostLength, PlayerController owner)
	{
		largeIceCube = Made(largeIceCube, largeIceCubePrefab);
		largeIceCube.Show(enemy.XForm.position, frostLength, enemy);
	}

	public void SpawnSmallIceCube(EnemyModel enemy, float frostLength, PlayerController owner)
	{
		smallIceCube = Made(smallIceCube, smallIceCubePrefab);
		smallIceCube.Show(enemy.XForm.position, frostLength, enemy);
	}

	/// <summary>Each kind of ice is one object, made the first time it is needed.</summary>
	static IceBlock Made(IceBlock ice, IceBlock prefab)
	{
		return ice ? ice : (IceBlock)Instantiate(prefab);
	}
}
