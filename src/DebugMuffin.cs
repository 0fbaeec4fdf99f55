using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class DebugMuffin
{
	public static void LogBari(string string0)
	{
	}

	public static void LogError(string string0)
	{
	}

	public static void LogRenrania(string string0)
	{
	}

	public static void LogSelneren(string string0)
	{
	}

	public static void LogWarning(string string0)
	{
	}

	public static bool StatsDebugEnabled()
	{
		return default(bool);
	}
}
