using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The scenes of a game over Game Center, as one of the two devices holds them: those of the local
/// network's game, with the peer messaging instead of the network view, and the players each in
/// their aura. What this device sends is printed as `peer: &lt;message&gt; &lt;values&gt;`.
/// </summary>
public partial class SceneBuilder
{
	/// <summary>The scene on the server (our player has ID 0) or on the client (ID 1).</summary>
	public void BuildGameCenterGame<TMode>(bool server) where TMode : MultiPlayerGC
	{
		BuildTwoPlayerGame<TMode>(server);
		TMode mode = root.GetComponent<TMode>();
		// Left so by the matchmaking that started the level.
		mode.isOnlineMultiplayerServer = server;
		Add<TestGCWithRPC>(Obj("GameCenter"));
		foreach (PlayerController pc in new PlayerController[] { gc.playerController, mode.remotePlayer })
		{
			pc.aura = Engine.BuildPrefab(() => Obj(pc.name + "Aura", pc.transform));
			Add<Renderer>(pc.aura);
			Add<NetworkPlayerSyncGC>(pc.gameObject);
		}
		GameCenterPeers.Sent = (data, reliable) => Engine.Print(("peer: " + TestGCWithRPC.MessageName(data) + " " + Values(TestGCWithRPC.Payload(data))).TrimEnd());
	}

	/// <summary>A payload's values, space-separated; the one-byte payload of a bare signal shows none.</summary>
	static string Values(byte[] payload)
	{
		return string.Join(" ", StringUtils.GetStringParamsFromBytes(payload)).Replace("\0", "");
	}

	/// <summary>
	/// What the other device sends: a message and its values, packed as TestGCWithRPC packs them, or
	/// `disconnect` (Game Center then tells that it left the match). Decimals are typed as in the
	/// other events and written as that device's StringUtils writes them.
	/// </summary>
	public static void PeerGameCenter(string[] words)
	{
		if (words.Length < 2)
		{
			throw new ArgumentException("missing message name");
		}
		if (words[1] == "disconnect")
		{
			GameCenterPeers.PlayerLeft();
			return;
		}
		if (MultiPlayerGC.Instance.GetType().GetMethod(words[1], new Type[] { typeof(byte[]) }) == null)
		{
			throw new ArgumentException("no message " + words[1]);
		}
		object[] values = new object[words.Length - 2];
		for (int i = 0; i < values.Length; i++)
		{
			float number;
			string word = words[i + 2];
			values[i] = word.Contains(".") && float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? (object)number : word;
		}
		GameCenterPeers.Receive(TestGCWithRPC.Pack(words[1], StringUtils.GetBytesFromParams(values)));
	}
}
