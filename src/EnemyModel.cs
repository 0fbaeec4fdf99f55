using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyModel : MonoBehaviour
{
	public Animation Anim;

	public CharacterController CharacterController;

	public bool IsDead;

	public bool IsInRageMode;

	public int PoolIndex;

	public Transform XForm;

	public int XPPoints;

	public void ChangeDirectionLocal(int int0)
	{
	}

	public void Die(WeaponTable.AttackInfo attackInfo0)
	{
	}

	public int EnemyType()
	{
		return default(int);
	}

	public void RefreshEnemyAnimationSpeed()
	{
	}

	public void SimpleDeactivate()
	{
	}
}
