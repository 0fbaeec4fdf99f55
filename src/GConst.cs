using UnityEngine;

/// <summary>
/// The game's build flags and balancing tables.
/// </summary>
public static class GConst
{
	public static bool DemoBuild = false;
	public static bool UseOpenfeint = true;
	public static bool Use3rdPartyAppStores = false;
}
