using UnityEngine;

/// <summary>
/// A character's weapon, a child of the character: the creature it reaches takes its damage. A
/// heavy weapon shakes the camera as it strikes; the Yeti's frost freezes instead of hurting.
/// </summary>
public class PlayerWeapon : MonoBehaviour
{
	public PlayerController owner;
	public int damage = 1;
	/// <summary>A heavy weapon's shake: x the amplitude (0 for a light weapon), y the seconds.</summary>
	public Vector2 shake;
	public bool shakeVertical;

	void OnTriggerEnter(Collider other)
	{
		EnemyModel enemy = other.GetComponent<EnemyModel>();
		if (!enemy || enemy.IsDead)
		{
			return;
		}
		if (owner.CurrentPlayerType is SnowMan)
		{
			GamePlayController.Handler.OnFreezeEnemy(enemy, WeaponTable.FROST_LENGTH_YETI[owner.CurrentPlayerType.CharacterLevel], owner);
			return;
		}
		if (shake.x > 0f)
		{
			if (shakeVertical)
			{
				GamePlayController.Handler.OnShakeCameraVertical(owner, shake);
			}
			else
			{
				GamePlayController.Handler.OnPlayerShootHeavyWeapon(owner, shake);
			}
		}
		enemy.ReceiveDamage(new WeaponTable.AttackInfo(damage, owner));
	}
}
