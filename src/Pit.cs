using UnityEngine;

/// <summary>
/// The pit in the level's floor: a player falls into the fire below it, a creature or a muffin
/// falls through.
/// </summary>
public class Pit : MonoBehaviour
{
	/// <summary>Where a player who survives the fire comes back.</summary>
	public Transform respawnPoint;

	void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		if (pc)
		{
			GamePlayController.Handler.OnPlayerFallThroughHole(pc, respawnPoint.position);
		}
		EnemyModel enemy = other.GetComponent<EnemyModel>();
		if (enemy && !enemy.IsDead)
		{
			GamePlayController.Handler.OnEnemyFallThroughHole(enemy);
		}
		MuffinScript muffin = other.GetComponent<MuffinScript>();
		if (muffin)
		{
			GamePlayController.Handler.OnMuffinFallThroughHole(muffin);
		}
	}
}
