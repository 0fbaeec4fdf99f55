using UnityEngine;

/// <summary>
/// The Bull's rage: the bar's length is the rage from 0 to 1, and the bar shows only while there is some.
/// </summary>
public class RageProgressBar : MonoBehaviour
{
	public Transform bar;

	public void UpdateProgressBar(float value)
	{
		Vector3 scale = bar.localScale;
		scale.x = value;
		bar.localScale = scale;
		gameObject.SetActiveRecursively(value > 0);
	}
}
