using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnowMan : PlayerType
{
	public void SpawnIceWall(Vector3 vector0, int int1)
	{
	}

	public void SpawnLargeIceCube(EnemyModel enemyModel0, float float1, PlayerController playerController2)
	{
	}

	public void SpawnSmallIceCube(EnemyModel enemyModel0, float float1, PlayerController playerController2)
	{
	}
}
