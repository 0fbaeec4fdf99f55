using UnityEngine;

public static class AudioUtils
{
	public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
	{
		AudioSource.PlayClipAtPoint(clip, position);
	}

	/// <summary>Plays the clip once on the source, over what it is playing.</summary>
	public static void PlaySoundClip(AudioSource source, AudioClip clip)
	{
		source.PlayOneShot(clip);
	}

	/// <summary>Stops the source if the clip it is playing is this one.</summary>
	public static void StopLoopingSound(AudioSource source, AudioClip clip)
	{
		if (source.isPlaying && source.clip == clip)
		{
			source.Stop();
		}
	}
}
