/*
 * Passes a message straight through to Unity's debug log.
 */
using UnityEngine;

public static class DebugConsole
{
	public static void LogRenrania(string message)
	{
		Debug.Log(message);
	}
}
