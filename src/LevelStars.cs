using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelStars : MonoBehaviour
{
	public void SetStarsCount(int int0)
	{
	}
}
