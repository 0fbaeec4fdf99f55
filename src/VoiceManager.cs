using UnityEngine;

public static class VoiceManager
{
	/// <summary>The lady's voice line for the new character, over the change sound.</summary>
	public static void PlayLadyTaunt(AudioSource source, AudioClip clip)
	{
		source.PlayOneShot(clip);
	}
}
