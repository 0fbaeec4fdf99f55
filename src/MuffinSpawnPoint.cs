using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MuffinSpawnPoint : MonoBehaviour
{
	public MuffinSpawnPoint[] nextMuffinSpawnPoints;

	public float spawnPointRadius;

	public MuffinSpawnPoint GetNextSpawnPoint(int int0)
	{
		return default(MuffinSpawnPoint);
	}

	public MuffinSpawnPoint GetNextSpawnPointDifferentFromOtherMuffinPosition(MuffinSpawnPoint muffinSpawnPoint0)
	{
		return default(MuffinSpawnPoint);
	}
}
