using System;
using UnityEngine;

/// <summary>
/// What differs between the platforms the game is built for.
/// </summary>
public static class ConditionalCompile
{
	public static bool IsNetworkReachable = true;

	public static void GADeviceModelAndOS()
	{
		Analytics.logEvent("DEVICE", "MODEL AND OS", "Console", Environment.OSVersion.ToString(), 1);
	}

	public static void GoToGameRatingPage()
	{
		Application.OpenURL("https://example.com/rate");
	}
}
