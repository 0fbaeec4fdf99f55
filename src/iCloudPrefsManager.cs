using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class iCloudPrefsManager
{
	/// <summary>Pushes every cloud-synced key that is still stored, with its current value as text.</summary>
	public static void SetPlayerPrefs()
	{
		foreach (KeyValuePair<string, Type> synced in PrefsWriter.CloudSyncedKeys)
		{
			if (PlayerPrefs.HasKey(synced.Key))
			{
				iCloudKeyValueStore.SetString(synced.Key, ValueAsText(synced.Key, synced.Value));
			}
		}
	}

	static string ValueAsText(string key, Type type)
	{
		if (type == typeof(float))
		{
			return PlayerPrefs.GetFloat(key, 0f).ToString(CultureInfo.InvariantCulture);
		}
		if (type == typeof(string))
		{
			return PlayerPrefs.GetString(key, "");
		}
		// ints, and bools kept as 0/1
		return PlayerPrefs.GetInt(key, 0).ToString();
	}
}
