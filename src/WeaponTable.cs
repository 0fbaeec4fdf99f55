using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponTable
{
	public class AttackInfo
	{
	}

	public static float[] FROST_LENGTH_YETI;
}
