using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ResourceLoader
{
	public static AudioClip LoadAudioClip(string string0)
	{
		return default(AudioClip);
	}

	public static Texture LoadCharacterTexture(PlayerType.CharacterType characterType0, bool bool1)
	{
		return default(Texture);
	}

	public static Texture LoadTexture(string string0)
	{
		return default(Texture);
	}
}
