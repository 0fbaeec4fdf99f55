using System;
using UnityEngine;

/// <summary>
/// Builds the gameplay scene of a mode in code, wiring the objects as the scene file would.
/// </summary>
public static class Scenes
{
	public static readonly string[] Modes = new string[0];

	public static bool IsMode(string mode)
	{
		return Array.IndexOf(Modes, mode) >= 0;
	}

	public static int DefaultLevel(string mode)
	{
		return 3;
	}

	public static void Build(string mode, int level, bool server)
	{
		throw new ArgumentException("no scene for mode " + mode);
	}

	public static void Peer(string[] words)
	{
		throw new ArgumentException("no other player in this mode");
	}
}
