using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dracula : MonoBehaviour
{
	public void PlayerDiedWhileAnimating()
	{
	}

	public void ShowDracula()
	{
	}
}
