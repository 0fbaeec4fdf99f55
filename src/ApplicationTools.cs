using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ApplicationTools
{
	public static void LoadLevelGamePlay()
	{
	}

	public static void LoadLevelMainMenu(bool bool0)
	{
	}

	public static void LoadLevelMainMenuAtPrestigeModeSelect()
	{
	}
}
