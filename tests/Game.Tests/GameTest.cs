using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene and cleared prefs, and reads what the engine printed.
/// </summary>
public abstract class GameTest
{
	protected readonly StringWriter printed = new StringWriter();

	protected GameTest()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Engine.Output = printed;
		UnityEngine.Random.seed = 1;
	}

	protected string Printed
	{
		get { return printed.ToString(); }
	}
}
