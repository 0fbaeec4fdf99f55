using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RageProgressBar : MonoBehaviour
{
	public void UpdateProgressBar(float float0)
	{
	}
}
