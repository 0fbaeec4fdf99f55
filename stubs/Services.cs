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

	public static void SetString(string key, string value)
	{
		Values[key] = value;
		Engine.Print("iCloud: " + key + "=" + value);
	}
}
