using UnityEngine;

/// <summary>
/// The stars earned on a level: the first ones shown, the rest hidden. The count is kept, since
/// showing the window it sits in shows all of its children.
/// </summary>
public class LevelStars : MonoBehaviour
{
	public GameObject[] stars;
	int count;

	public void SetStarsCount(int starsCount)
	{
		count = starsCount;
		LateUpdate();
	}

	void LateUpdate()
	{
		for (int i = 0; i < stars.Length; ++i)
		{
			if (stars[i].active != (i < count))
			{
				stars[i].SetActiveRecursively(i < count);
			}
		}
	}
}
