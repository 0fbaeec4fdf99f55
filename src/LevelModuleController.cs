using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelModuleController : MonoBehaviour
{
	public LevelModule currentModule;

	public static LevelModuleController Instance;

	public int PlatformCount;

	public LevelModule prevModule;

	public float SpawnHeight;

	public void ResetToInitialState()
	{
	}

	public int SpawnModule(int int0)
	{
		return default(int);
	}

	public void StartSuddenDeathAlert()
	{
	}

	public void StopSuddenDeathAlert()
	{
	}
}
