using UnityEngine;

/// <summary>
/// Balancing by muffin counts. Level tables are indexed by the level's number (its scene index
/// minus 2).
/// </summary>
public static class DifficultyManager
{
	const int MUFFINS_PER_DIFFICULTY_STEP = 10;
	const int MAX_DIFFICULTY = 2;

	// Muffins to collect in one run on the level before to unlock each level; the bridge is open from the start.
	static readonly int[] MUFFINS_TO_UNLOCK_LEVEL = new int[] { 0, 10, 15, 20, 25, 30, 35, 40, 45 };

	// High scores for one, two and three stars; the beanstalk (level 8) is scored in metres.
	static readonly int[][] STAR_HIGHSCORES = new int[][] {
		new int[] { 5, 10, 20 },
		new int[] { 10, 20, 30 },
		new int[] { 15, 25, 40 },
		new int[] { 20, 30, 45 },
		new int[] { 20, 35, 50 },
		new int[] { 25, 40, 55 },
		new int[] { 25, 40, 60 },
		new int[] { 30, 45, 65 },
		new int[] { 50, 100, 200 } };

	public static int LastRunMuffinsCollected { get; set; }

	/// <summary>0 at the start of a run, one step more every 10 muffins, up to 2.</summary>
	public static int GetCurrentDifficulty(int muffinsGathered)
	{
		return Mathf.Min(muffinsGathered / MUFFINS_PER_DIFFICULTY_STEP, MAX_DIFFICULTY);
	}

	public static int MuffinsRequierdToUnlockLevel(int level)
	{
		return MUFFINS_TO_UNLOCK_LEVEL[level];
	}

	public static int StarsToShowBasedOnLevelHighscore(int level, int highscore)
	{
		int stars = 0;
		foreach (int needed in STAR_HIGHSCORES[level])
		{
			if (highscore >= needed)
			{
				stars++;
			}
		}
		return stars;
	}
}
