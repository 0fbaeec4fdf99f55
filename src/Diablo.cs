using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Diablo : MonoBehaviour
{
	public void OneMuffinWasPicked()
	{
	}

	public void StartLaughing()
	{
	}

	public void ThrowABallOnBossHead()
	{
	}
}
