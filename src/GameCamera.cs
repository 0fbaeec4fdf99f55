using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public float ZoomInPercent;

	public void EnterPauseMenu(bool bool0 = true)
	{
	}

	public void StartShaker(Vector2 vector0)
	{
	}

	public void StartVerticalShaker(Vector2 vector0)
	{
	}
}
