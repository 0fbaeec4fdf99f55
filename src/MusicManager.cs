using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
	public void FadePitch(float float0, float float1)
	{
	}

	public void StopMusic()
	{
	}
}
