using UnityEngine;

/// <summary>
/// One of a player's mines (the Bird's eggs): the first creature that steps on it sets it off,
/// and the owner's mine of that number explodes, hurting that creature.
/// </summary>
public class Mine : MonoBehaviour
{
	public PlayerController owner;
	public int PoolIndex;
	public int damage = 1;
	public AudioClip soundExplode;
	EnemyModel victim;

	void OnTriggerEnter(Collider other)
	{
		EnemyModel enemy = other.GetComponent<EnemyModel>();
		if (enemy && !enemy.IsDead)
		{
			victim = enemy;
			GamePlayController.Handler.OnMineExploded(owner, PoolIndex);
		}
	}

	public void Explode()
	{
		AudioUtils.PlayClipAtPoint(soundExplode, transform.position);
		if (victim)
		{
			victim.ReceiveDamage(new WeaponTable.AttackInfo(damage, owner));
		}
		victim = null;
		gameObject.SetActiveRecursively(false);
	}
}
