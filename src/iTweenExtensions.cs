using UnityEngine;

public static class iTweenExtensions
{
	/// <summary>The iTween stand-in punches at once on scaled time: delay and ignoreTimeScale are not passed on.</summary>
	public static void PunchScale(this GameObject target, Vector3 amount, float time, float delay = 0, bool ignoreTimeScale = false)
	{
		iTween.PunchScale(target, amount, time);
	}
}
