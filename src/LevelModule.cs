using UnityEngine;

/// <summary>
/// A section of the beanstalk, stacked on the one below.
/// </summary>
public class LevelModule : MonoBehaviour
{
	public float height = 4f;
	/// <summary>Where the players come back to life once the climb has passed this module, one per player.</summary>
	public Transform[] playerSpawnPoints;
}
