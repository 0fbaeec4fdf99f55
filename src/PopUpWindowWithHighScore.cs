using UnityEngine;

public class PopUpWindowWithHighScore : PopUpWindow {
	
	public LevelStars levelStars;
	/// <summary>
	/// PopUpSystem calls this through onMessageShow when the high-score message appears.
	/// </summary>
	public void SetStars(int starsToSet)
	{
		if (levelStars)
		{
			levelStars.SetStarsCount(starsToSet);
		}
		else
		{
			DebugMuffin.LogError("missing component: LevelStars");			
		}
	}
	
}
