using UnityEngine;

/// <summary>
/// The stars earned on a level: the first ones shown, the rest hidden.
/// </summary>
public class LevelStars : MonoBehaviour
{
	public GameObject[] stars;

	public void SetStarsCount(int count)
	{
		for (int i = 0; i < stars.Length; ++i)
		{
			stars[i].SetActiveRecursively(i < count);
		}
	}
}
