using UnityEngine;

/// <summary>
/// A place where a muffin can appear; each point knows where the next muffin may go, nearest first.
/// </summary>
public class MuffinSpawnPoint : MonoBehaviour
{
	public MuffinSpawnPoint[] nextMuffinSpawnPoints;
	public float spawnPointRadius = 0.5f;

	/// <summary>
	/// A harder difficulty reaches further down the list, so muffins come farther apart.
	/// </summary>
	public MuffinSpawnPoint GetNextSpawnPoint(int difficulty)
	{
		if (nextMuffinSpawnPoints.Length == 0)
		{
			return this;
		}
		int reach = Mathf.Min(difficulty + 1, nextMuffinSpawnPoints.Length);
		return nextMuffinSpawnPoints[Random.Range(0, reach)];
	}

	public MuffinSpawnPoint GetNextSpawnPointDifferentFromOtherMuffinPosition(MuffinSpawnPoint otherMuffinPosition)
	{
		foreach (MuffinSpawnPoint candidate in nextMuffinSpawnPoints)
		{
			if (candidate != otherMuffinPosition)
			{
				return candidate;
			}
		}
		return this;
	}
}
