using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bull : PlayerType
{
	public PlayerType.CharacterType PreviousPlayerCharacterType;

	public IEnumerator BlinkOneRoundSimple(float float0)
	{
		yield break;
	}
}
