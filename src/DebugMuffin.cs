using UnityEngine;

/// <summary>
/// The game's log, with a channel for each developer.
/// </summary>
public static class DebugMuffin
{
	public static void LogBari(string message)
	{
		Debug.Log(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}

	public static void LogRenrania(string message)
	{
		Debug.Log(message);
	}

	public static void LogSelneren(string message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}

	/// <summary>Extra stats are kept only when the "StatsDebug" pref is set.</summary>
	public static bool StatsDebugEnabled()
	{
		return PrefsWriter.GetValue<bool>("StatsDebug", false);
	}
}
