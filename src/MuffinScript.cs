using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MuffinScript : MonoBehaviour
{
	public PlayerController Owner;

	public int PoolIndex;

	public MuffinSpawnPoint SpawnPoint;
}
