/// <summary>
/// The game's wrapper over the analytics service: the label's parts are joined with "/".
/// </summary>
public static class Analytics
{
	public static void logEvent(string category, string action, string label, string value, int count)
	{
		AnalyticsService.TrackEvent(category, action, label + "/" + value, count);
	}

	public static void logEvent(string category, string action, string label, string value, string extra, int count)
	{
		AnalyticsService.TrackEvent(category, action, label + "/" + value + "/" + extra, count);
	}

	public static void logPageView(string page, string subpage)
	{
		AnalyticsService.TrackPageView(page + "/" + subpage);
	}
}
