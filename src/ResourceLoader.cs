using UnityEngine;

public static class ResourceLoader
{
	public static AudioClip LoadAudioClip(string path)
	{
		return (AudioClip)Resources.Load(path, typeof(AudioClip));
	}

	public static Texture LoadTexture(string path)
	{
		return (Texture)Resources.Load(path, typeof(Texture));
	}

	/// <summary>The character's thumbnail, or its pencil sketch (shown before it is unlocked).</summary>
	public static Texture LoadCharacterTexture(PlayerType.CharacterType type, bool sketch)
	{
		return LoadTexture("CharacterThumbs/Thumb_" + type + (sketch ? "_Sketch" : ""));
	}
}
