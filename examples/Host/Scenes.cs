/*
 * Maps a mode name to the right scene build: each mode picks the game-mode component for its
 * player set-up and, for beanstalk modes, adds the beanstalk level afterwards. Build records the
 * level, then builds between Engine.BeginScene and Engine.EndScene. Peer passes a command to
 * whichever multiplayer handler is running.
 */
using System;
using UnityEngine;

/// <summary>
/// The gameplay scene of each mode, built in code as its scene file would hold it.
/// </summary>
public static class Scenes
{
	public static readonly string[] Modes = { "single", "beanstalk", "coop-local", "coop-local-beanstalk", "versus-beanstalk", "coop-gc", "coop-gc-beanstalk", "versus-gc-beanstalk", "screenshots" };

	public static bool IsMode(string mode)
	{
		return Array.IndexOf(Modes, mode) >= 0;
	}

	public static int DefaultLevel(string mode)
	{
		// Any mode whose name contains "beanstalk" opens on level 10; every other mode opens on
		// level 3.
		return mode.Contains("beanstalk") ? 10 : 3;
	}

	/// <summary>Gameplay scenes are 2 (the bridge) to 10 (the beanstalk).</summary>
	public static bool IsGameplayScene(object level)
	{
		// Only a boxed int passes; a string such as "5" or any other numeric type returns false.
		return level is int && (int)level >= 2 && (int)level <= 10;
	}

	public static void Build(string mode, int level, bool server)
	{
		// Set before the scene begins, so objects built below see the requested level.
		Application.loadedLevel = level;
		Engine.BeginScene();
		SceneBuilder builder = new SceneBuilder(level);
		switch (mode)
		{
		case "single":
			builder.BuildSinglePlayer<SinglePlayer>();
			break;
		case "beanstalk":
			builder.BuildSinglePlayer<SinglePlayerBeanstalk>();
			builder.BuildBeanstalkLevel();
			break;
		case "coop-local":
			builder.BuildNetworkGame<MultiPlayerCOOPLocal>(server);
			break;
		case "coop-local-beanstalk":
			builder.BuildNetworkGame<MultiPlayerCOOPLocalBeanstalk>(server);
			builder.BuildBeanstalkLevel();
			break;
		case "versus-beanstalk":
			builder.BuildNetworkGame<MultiPlayerVersusBeanstalk>(server);
			builder.BuildBeanstalkLevel();
			break;
		case "coop-gc":
			builder.BuildGameCenterGame<MultiPlayerCOOPGC>(server);
			break;
		case "coop-gc-beanstalk":
			builder.BuildGameCenterGame<MultiPlayerCOOPGCBeanstalk>(server);
			builder.BuildBeanstalkLevel();
			break;
		case "versus-gc-beanstalk":
			builder.BuildGameCenterGame<MultiPlayerGCBeanstalk>(server);
			builder.BuildBeanstalkLevel();
			break;
		case "screenshots":
			builder.BuildScreenshotsDialog();
			break;
		default:
			// An unknown mode throws before Engine.EndScene is reached.
			throw new ArgumentException("no scene for mode " + mode);
		}
		Engine.EndScene();
	}

	public static void Peer(string[] words)
	{
		// The first check wins, so a handler that matched both types would take the first branch.
		if (GamePlayController.Handler is MultiPlayerGC)
		{
			SceneBuilder.PeerGameCenter(words);
			return;
		}
		if (GamePlayController.Handler is MultiPlayerVersus)
		{
			SceneBuilder.Peer(words);
			return;
		}
		throw new ArgumentException("no other player in this mode");
	}
}
