using System;
using UnityEngine;

/// <summary>
/// Starts a level and feeds it the events the engine would deliver, one per line of standard input.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length == 0 || !Scenes.IsMode(args[0]))
		{
			Console.Error.WriteLine("usage: Host <" + string.Join("|", Scenes.Modes) + "> [level] [server|client]");
			return 2;
		}
		int level = args.Length > 1 ? int.Parse(args[1]) : Scenes.DefaultLevel(args[0]);
		bool server = args.Length < 3 || args[2] != "client";
		// The console: the scripts' errors, and the exceptions the engine catches, go to standard error.
		Debug.Quiet = false;
		Session session = new Session(args[0], level, server);
		string line;
		while (!session.Ended && (line = Console.ReadLine()) != null)
		{
			try
			{
				session.Apply(line);
			}
			catch (ArgumentException e)
			{
				Console.Error.WriteLine(e.Message);
			}
		}
		return 0;
	}
}
