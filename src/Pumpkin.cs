using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pumpkin : MonoBehaviour
{
	public void ChangeDirectionLocal(float float0)
	{
	}
}
