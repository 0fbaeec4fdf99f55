using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Typed access to PlayerPrefs for int, float, bool (kept as 0/1) and string.
/// CS keys are cloud synced (iCloudPrefsManager pushes them); CSPM keys are CS keys kept per
/// player mode, as key + "_" + mode.
/// </summary>
public static class PrefsWriter
{
	public static string goingSoloMessage;

	// Every cloud-synced key written so far, with the type its value is kept as.
	static readonly Dictionary<string, Type> cloudSyncedKeys = new Dictionary<string, Type>();

	public static Dictionary<string, Type> CloudSyncedKeys
	{
		get { return cloudSyncedKeys; }
	}

	public static T GetValue<T>(string key, T defaultValue)
	{
		object value;
		if (typeof(T) == typeof(int))
		{
			value = PlayerPrefs.GetInt(key, (int)(object)defaultValue);
		}
		else if (typeof(T) == typeof(float))
		{
			value = PlayerPrefs.GetFloat(key, (float)(object)defaultValue);
		}
		else if (typeof(T) == typeof(bool))
		{
			value = PlayerPrefs.GetInt(key, (bool)(object)defaultValue ? 1 : 0) != 0;
		}
		else
		{
			value = PlayerPrefs.GetString(key, (string)(object)defaultValue);
		}
		return (T)value;
	}

	public static void SetValue<T>(string key, T value)
	{
		if (typeof(T) == typeof(int))
		{
			PlayerPrefs.SetInt(key, (int)(object)value);
		}
		else if (typeof(T) == typeof(float))
		{
			PlayerPrefs.SetFloat(key, (float)(object)value);
		}
		else if (typeof(T) == typeof(bool))
		{
			PlayerPrefs.SetInt(key, (bool)(object)value ? 1 : 0);
		}
		else
		{
			PlayerPrefs.SetString(key, (string)(object)value);
		}
	}

	public static T GetValueCS<T>(string key, T defaultValue)
	{
		return GetValue<T>(key, defaultValue);
	}

	public static void SetValueCS<T>(string key, T value)
	{
		SetValue<T>(key, value);
		cloudSyncedKeys[key] = typeof(T);
	}

	public static T GetValueCSPM<T>(string key, T defaultValue)
	{
		return GetValueCSPM<T>(key, defaultValue, PlayerMode);
	}

	public static T GetValueCSPM<T>(string key, T defaultValue, int playerMode)
	{
		return GetValueCS<T>(key + "_" + playerMode, defaultValue);
	}

	public static void SetValueCSPM<T>(string key, T value)
	{
		SetValueCS<T>(key + "_" + PlayerMode, value);
	}

	static int PlayerMode
	{
		get { return GetValueCS<int>("PlayerMode", 0); }
	}
}
