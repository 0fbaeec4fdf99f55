using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The host as a player starts it: the console shows what the scripts throw, and play goes on.</summary>
public class HostTests : GameTest
{
	[Fact]
	public void AScriptErrorIsShownWithItsFileAndLineAndPlayGoesOn()
	{
		expectedErrors = 2;
		TextReader input = Console.In;
		TextWriter error = Console.Error;
		StringWriter console = new StringWriter();
		Console.SetIn(new StringReader("peer SpawnMuffinGC 0 0\ntick 1\npeer PlayerDiedGC 1\ntick 1\n"));
		Console.SetError(console);
		try
		{
			Assert.Equal(0, Program.Main(new[] { "coop-gc", "3" }));
		}
		finally
		{
			Console.SetIn(input);
			Console.SetError(error);
			Debug.Quiet = true;
		}
		Assert.Contains("IndexOutOfRangeException", console.ToString());
		Assert.Contains("MultiPlayerGC.cs:line ", console.ToString());
		Assert.Contains("MultiPlayerCOOPGC.cs:line ", console.ToString());
	}
}
