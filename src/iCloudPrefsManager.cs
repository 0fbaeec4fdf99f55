using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class iCloudPrefsManager
{
	public static void SetPlayerPrefs()
	{
	}
}
