// Stands in for the analytics service and iCloud's key-value store: both record and print what the game hands them.
using System.Collections.Generic;
using UnityEngine;

public static class AnalyticsService
{
	public static void TrackEvent(string category, string action, string label, int value)
	{
		Engine.Print("analytics: " + category + " " + action + " " + label + " " + value);
	}

	public static void TrackPageView(string page)
	{
		Engine.Print("analytics: page " + page);
	}
}

public static class iCloudKeyValueStore
{
	public static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

	/// <summary>Prints a value only when it changes, as the store would sync it.</summary>
	public static void SetString(string key, string value)
	{
		string old;
		if (!Values.TryGetValue(key, out old) || old != value)
		{
			Engine.Print("iCloud: " + key + "=" + value);
		}
		Values[key] = value;
	}
}
