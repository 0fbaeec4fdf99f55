using System;
using UnityEngine;

/// <summary>
/// The scenes of a game over the local network, as one of the two machines holds them: the mode
/// with its network view, a spawn point per player, a muffin pool per player, and the players: ours
/// and the copy of the other machine's, which its machine moves and acts on.
/// </summary>
public partial class SceneBuilder
{
	/// <summary>The scene on the server (our player has ID 0) or on the client (ID 1).</summary>
	public void BuildNetworkGame<TMode>(bool server) where TMode : MultiPlayerVersus
	{
		// Left so by the menu that joined the game and started the level.
		Network.isServer = server;
		BuildTwoPlayerGame<TMode>(server);
		Add<NetworkView>(root);
	}

	/// <summary>What a game of two players on two machines holds, whatever joins the machines.</summary>
	void BuildTwoPlayerGame<TMode>(bool server) where TMode : MultiPlayerVersus
	{
		PrefsWriter.SetValue<int>("LevelToLoad", level);

		BuildController<TMode>();
		gc.playerSpawnPositions.Items.Add(Obj("PlayerSpawn1", null, new Vector3(-3, 0.5915878f, 0)).transform);
		BuildInstantiator();
		// On the Christmas level each player's muffin is a gift, as the level's own are.
		inst.silverMuffinPrefab = Engine.BuildPrefab(() => level == 8 ? Gift("GiftSilver") : Muffin<MuffinScript>("MuffinSilver"));
		inst.goldMuffinPrefab = Engine.BuildPrefab(() => level == 8 ? Gift("GiftGold") : Muffin<MuffinScript>("MuffinGold"));
		// Each player has the one muffin of its pool.
		inst.muffinsPerPool = 1;
		BuildGui();
		BuildPopUps();
		BuildPauseMenu();
		BuildLevel();
		if (level == 10)
		{
			// Below the stalk's foot: whoever falls off is lost.
			Pit pit = Add<Pit>(Obj("Pit", null, new Vector3(0, -3, 0)));
			pit.respawnPoint = gc.playerSpawnPositions[0];
		}
		int ours = server ? 0 : 1;
		gc.playerController = NetworkPlayerPrefab("Player", ours, false);
		root.GetComponent<TMode>().remotePlayer = NetworkPlayerPrefab("RemotePlayer", 1 - ours, true);
	}

	PlayerController NetworkPlayerPrefab(string name, int playerID, bool remote)
	{
		PlayerController pc = BuildPlayerPrefab(name, playerID);
		pc.IsRemote = remote;
		if (!pc.networkView)
		{
			Add<NetworkView>(pc.gameObject);
		}
		if (!pc.GetComponent<NetworkPlayerSync>())
		{
			Add<NetworkPlayerSync>(pc.gameObject);
		}
		return pc;
	}

	/// <summary>
	/// What the other machine sends: an RPC for the mode or for its player, or `disconnect` (Unity
	/// then tells the server that the client left, or a client that the server is gone).
	/// </summary>
	public static void Peer(string[] words)
	{
		if (words.Length < 2)
		{
			throw new ArgumentException("missing RPC name");
		}
		MultiPlayerVersus mode = (MultiPlayerVersus)GamePlayController.Handler;
		if (words[1] == "disconnect")
		{
			Engine.Guarded(() => mode.SendMessage(Network.isServer ? "OnPlayerDisconnected" : "OnDisconnectedFromServer", MultiPlayerVersus.OtherNetworkPlayer));
			return;
		}
		object[] args = new object[words.Length - 2];
		Array.Copy(words, 2, args, 0, args.Length);
		GameObject otherPlayer = Engine.Find("RemotePlayer(Clone)");
		// An RPC that takes one text (the monsters' SyncEnemiesRPC) takes the rest of the line.
		if (!mode.networkView.Receive(words[1], args) && !(otherPlayer && otherPlayer.networkView.Receive(words[1], args)) && !mode.networkView.Receive(words[1], new object[] { string.Join(" ", args) }))
		{
			throw new ArgumentException("no RPC " + words[1] + " with " + args.Length + " arguments");
		}
	}
}
