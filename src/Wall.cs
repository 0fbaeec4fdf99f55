using UnityEngine;

/// <summary>
/// A wall at the level's edge (the Yeti's ice wall is one too): a creature or a rolling pumpkin
/// that runs into it turns round, away from it.
/// </summary>
public class Wall : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		int away = other.transform.position.x < transform.position.x ? -1 : 1;
		EnemyModel enemy = other.GetComponent<EnemyModel>();
		if (enemy)
		{
			GamePlayController.Handler.OnEnemyHitCollider(enemy, away);
		}
		Pumpkin pumpkin = other.GetComponent<Pumpkin>();
		if (pumpkin)
		{
			GamePlayController.Handler.OnPumpkinHitCollider(pumpkin, away);
		}
	}
}
