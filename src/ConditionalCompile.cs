using UnityEngine;

/// <summary>
/// What differs between the platforms the game is built for.
/// </summary>
public static class ConditionalCompile
{
	public static bool IsNetworkReachable = true;

	public static void GADeviceModelAndOS()
	{
	}

	public static void GoToGameRatingPage()
	{
	}
}
