using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PrefsWriter
{
	public static string goingSoloMessage;

	public static T GetValue<T>(string string0, T t1)
	{
		return default(T);
	}

	public static T GetValueCS<T>(string string0, T t1)
	{
		return default(T);
	}

	public static T GetValueCSPM<T>(string string0, T t1)
	{
		return default(T);
	}

	public static T GetValueCSPM<T>(string string0, T t1, int int2)
	{
		return default(T);
	}

	public static void SetValue<T>(string string0, T t1)
	{
	}

	public static void SetValueCS<T>(string string0, T t1)
	{
	}

	public static void SetValueCSPM<T>(string string0, T t1)
	{
	}
}
