using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
	public void LevelWasLoaded(bool bool0)
	{
	}

	public void ShowWaitingForOtherPlayers()
	{
	}
}
