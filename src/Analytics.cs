using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Analytics
{
	public static void logEvent(string string0, string string1, string string2, string string3, int int4)
	{
	}

	public static void logEvent(string string0, string string1, string string2, string string3, string string4, int int5)
	{
	}

	public static void logPageView(string string0, string string1)
	{
	}
}
