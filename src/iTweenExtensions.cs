using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class iTweenExtensions
{
	public static void PunchScale(this GameObject gameObject0, Vector3 vector1, float float2, float float3 = 0, bool bool4 = false)
	{
	}
}
