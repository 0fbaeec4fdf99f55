using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AudioUtils
{
	public static void PlayClipAtPoint(AudioClip audioClip0, Vector3 vector1)
	{
	}

	public static void PlaySoundClip(AudioSource audioSource0, AudioClip audioClip1)
	{
	}

	public static void StopLoopingSound(AudioSource audioSource0, AudioClip audioClip1)
	{
	}
}
