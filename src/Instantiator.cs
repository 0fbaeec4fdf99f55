using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Instantiator : MonoBehaviour
{
	public List<EnemyModel> activeEnemies;

	public MuffinSpawnPoint CurrentMuffinSpawnPoint;

	public List<ObjectPool<EnemyModel>> enemyPools;

	public static Instantiator Instance;

	public List<ObjectPool<MuffinScript>> muffinPools;

	public ObjectPool<MuffinSpawnPoint> muffinSpawnPositions;

	public ObjectPool<MuffinScript> normalMuffins;

	public bool ResetEnemySpawner;

	public bool StartedSpawningEnemies;

	public void DeactivateMuffin(int int0)
	{
	}

	public MuffinScript GetMuffinForPlayerController(PlayerController playerController0)
	{
		return default(MuffinScript);
	}

	public int GetMuffinTypeForPlayerController(PlayerController playerController0)
	{
		return default(int);
	}

	public int GetSpawnPointIndexAndMovementDirection(int int0, out int outint1)
	{
		outint1 = 0;
		return default(int);
	}

	public void SetMuffinColor(Color color0, int int1)
	{
	}

	public void SetMuffinOwner(PlayerController playerController0, int int1)
	{
	}

	public IEnumerator SpawnEnemiesCR(int int0, float float1)
	{
		yield break;
	}

	public void SpawnEnemySimple(int int0, int int1, int int2, int int3, bool bool4)
	{
	}

	public void SpawnFloatingText(Vector3 vector0, string string1)
	{
	}

	public void SpawnMuffin(int int0, int int1, float float2, float float3, float float4)
	{
	}

	public void SpawnMuffin(int int0, int int1, float float2, float float3, float float4, int int5)
	{
	}

	public void SpawnScoreText(Vector3 vector0, int int1)
	{
	}

	public void SpawnStarsHitEffect(Vector3 vector0, bool bool1)
	{
	}
}
