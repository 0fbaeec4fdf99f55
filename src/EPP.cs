using UnityEngine;

/// <summary>
/// Player prefs for values that must survive as ints, such as the achievement re-post flags.
/// </summary>
public static class EPP
{
	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
}
