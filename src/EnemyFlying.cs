using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyFlying : EnemyModel
{
	public IEnumerator UpdateCR()
	{
		yield break;
	}
}
