using System.Collections;
using UnityEngine;

/// <summary>
/// A pooled monster. It hurts the player it touches, dies of fatal damage and reports all of it to
/// the running game mode.
/// </summary>
public class EnemyModel : MonoBehaviour
{
	public int enemyType;
	public int PoolIndex;
	public int XPPoints = 10;
	public int hitPoints = 1;
	public float deathTime = 0.5f;
	public int direction = 1;
	public bool IsDead;
	public bool IsInRageMode;
	public float animationSpeed = 1f;
	int health;

	public Transform XForm
	{
		get { return transform; }
	}

	public Animation Anim
	{
		get { return animation; }
	}

	public CharacterController CharacterController
	{
		get { return GetComponent<CharacterController>(); }
	}

	public int EnemyType()
	{
		return enemyType;
	}

	/// <summary>
	/// An angry enemy asks the mode to put it in rage mode, so every player sees the same rage.
	/// </summary>
	public virtual void Spawn(int newDirection, bool angry)
	{
		IsDead = false;
		IsInRageMode = false;
		health = hitPoints;
		direction = newDirection;
		gameObject.SetActiveRecursively(true);
		RefreshEnemyAnimationSpeed();
		if (angry)
		{
			GamePlayController.Handler.OnEnemyInRageMode(enemyType, PoolIndex);
		}
	}

	public void ChangeDirectionLocal(int newDirection)
	{
		direction = newDirection;
	}

	public void RefreshEnemyAnimationSpeed()
	{
		animationSpeed = GamePlayController.Instance.EnemyAnimationSpeed;
	}

	public void ReceiveDamage(WeaponTable.AttackInfo attack)
	{
		if (IsDead)
		{
			return;
		}
		health -= attack.damage;
		if (health <= 0)
		{
			GamePlayController.Handler.OnEnemyReceivedFatalDamage(this, attack);
		}
	}

	public void Die(WeaponTable.AttackInfo attack)
	{
		IsDead = true;
		CountDeath();
		GamePlayController.Handler.MuffinsGatheredWithoutEnemyDead = 0;
		GamePlayController.Handler.OnEnemyKilled(true, attack.owner, this);
		StartCoroutine(DeactivateAfterDeath());
	}

	IEnumerator DeactivateAfterDeath()
	{
		yield return new WaitForSeconds(deathTime);
		GamePlayController.Handler.OnEnemyDeactivated(this);
	}

	public void SimpleDeactivate()
	{
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>The achievement counters of enemies that died (each kind counts its own).</summary>
	protected virtual void CountDeath()
	{
	}

	/// <summary>The loading-tip counters of players this enemy killed.</summary>
	public virtual void CountKill()
	{
	}

	protected virtual void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		if (pc && pc.Alive && !IsDead)
		{
			GamePlayController.Handler.OnPlayerHitByEnemy(this, pc);
		}
	}
}
