using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the level's music on its own AudioSource. Its fades count real time, as music goes on
/// while the game is slowed or paused.
/// </summary>
public class MusicManager : MonoBehaviour
{
	public AudioClip gameplayMusic;
	public float fadeInTime = 1f;
	public float musicVolume = 1f;

	float targetPitch;
	float pitchFadeTime;

	/// <summary>Started and stopped by name (BaseGameMode.InitializeMusicManager, the pause button).</summary>
	IEnumerator FadeGameplayMusic()
	{
		audio.clip = gameplayMusic;
		audio.loop = true;
		audio.volume = 0f;
		audio.Play();

		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - startTime < fadeInTime)
		{
			audio.volume = musicVolume * (Time.realtimeSinceStartup - startTime) / fadeInTime;
			yield return null;
		}
		audio.volume = musicVolume;
	}

	public void StopMusic()
	{
		audio.Stop();
	}

	/// <summary>Moves the pitch to the given one over time seconds; a new fade replaces a running one.</summary>
	public void FadePitch(float pitch, float time)
	{
		targetPitch = pitch;
		pitchFadeTime = time;
		StopCoroutine("FadePitchCR");
		StartCoroutine("FadePitchCR");
	}

	IEnumerator FadePitchCR()
	{
		float startPitch = audio.pitch;
		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - startTime < pitchFadeTime)
		{
			audio.pitch = Mathf.Lerp(startPitch, targetPitch, (Time.realtimeSinceStartup - startTime) / pitchFadeTime);
			yield return null;
		}
		audio.pitch = targetPitch;
	}
}
