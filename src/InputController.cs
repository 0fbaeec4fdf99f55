using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InputController : MonoBehaviour
{
	public void SetPerkButtonActive(bool bool0)
	{
	}
}
