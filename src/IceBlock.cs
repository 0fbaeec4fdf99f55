using System.Collections;
using UnityEngine;

/// <summary>
/// The Yeti's ice: a cube round a frozen creature, or a wall. It melts after its time, and the
/// creature moves again.
/// </summary>
public class IceBlock : MonoBehaviour
{
	EnemyModel frozen;

	public void Show(Vector3 position, float seconds, EnemyModel enemy)
	{
		Thaw();
		transform.position = position;
		frozen = enemy;
		if (frozen)
		{
			frozen.animationSpeed = 0f;
		}
		gameObject.SetActiveRecursively(true);
		StopCoroutine("Melt");
		StartCoroutine("Melt", seconds);
	}

	IEnumerator Melt(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		Thaw();
		gameObject.SetActiveRecursively(false);
	}

	void Thaw()
	{
		if (frozen)
		{
			frozen.RefreshEnemyAnimationSpeed();
		}
		frozen = null;
	}
}
