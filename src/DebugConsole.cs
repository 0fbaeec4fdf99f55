using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class DebugConsole
{
	public static void LogRenrania(string string0)
	{
	}
}
