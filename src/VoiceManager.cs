using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class VoiceManager
{
	public static void PlayLadyTaunt(AudioSource audioSource0, AudioClip audioClip1)
	{
	}
}
