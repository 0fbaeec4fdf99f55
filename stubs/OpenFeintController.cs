// Stands in for the OpenFeint social network's controller: it records and prints what the game submits, and answers nothing.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class OpenFeintController : MonoBehaviour
{
	public static OpenFeintController Instance;
	public readonly List<string> Submitted = new List<string>();

	void Awake()
	{
		Instance = this;
	}

	public void SubmitAchievement(int achievementId)
	{
		Record("achievement " + achievementId);
	}

	public void SubmitAchievement(int achievementId, float percentComplete)
	{
		Record("achievement " + achievementId + " " + percentComplete.ToString("0.##", CultureInfo.InvariantCulture) + "%");
	}

	public void SubmitScore(string leaderboardId, int score)
	{
		Record("score " + leaderboardId + " " + score);
	}

	public void OpenDashboard()
	{
		Record("dashboard");
	}

	void Record(string what)
	{
		Submitted.Add(what);
		Engine.Print("OpenFeint: " + what);
	}
}
