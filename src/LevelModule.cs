using UnityEngine;

/// <summary>
/// A section of the beanstalk, stacked on the one below.
/// </summary>
public class LevelModule : MonoBehaviour
{
	public float height = 4f;
}
