using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class DifficultyManager
{
	public static int LastRunMuffinsCollected;

	public static int GetCurrentDifficulty(int int0)
	{
		return default(int);
	}

	public static int MuffinsRequierdToUnlockLevel(int int0)
	{
		return default(int);
	}

	public static int StarsToShowBasedOnLevelHighscore(int int0, int int1)
	{
		return default(int);
	}
}
