using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GameExtensions
{
	public static void AddNewTextMeshesToLanguageUpdates(this GameObject gameObject0)
	{
	}

	public static void SetText(this TextMesh textMesh0, string string1, bool bool2 = false)
	{
	}
}
