using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Language
{
	public static Language Instance;

	public string GetText(string string0)
	{
		return default(string);
	}

	public static string LevelNumberLanguageOrder(string string0, string string1, string string2)
	{
		return default(string);
	}
}
