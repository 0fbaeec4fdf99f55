using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Two players on two devices joined over Game Center: what co-op and versus share there. It
/// differs from the local network's game in the transport (peer messages through TestGCWithRPC;
/// the message of an RPC is named with GC for RPC), in who is the server (what the matchmaking
/// left) and in the start: the devices wait for each other's load, then at every round the server
/// brings the players into play on both, and play starts once both have their players loaded.
/// </summary>
public class MultiPlayerGC : MultiPlayerVersus
{
	public static MultiPlayerGC Instance;

	/// <summary>Left by the matchmaking: the server's player has ID 0.</summary>
	public bool isOnlineMultiplayerServer;
	public float roundNumberTime = 1.5f;

	protected NetworkLag networkLag = new NetworkLag();
	protected NetworkPlayerSyncGC networkPlayerSyncGCForRemotePlayer;
	protected bool canPressTapToStart;
	protected bool otherPlayerHasLoaded;
	protected bool otherPlayerHasLoadedAck;
	protected bool readyToRestartForRemotePlayer;
	protected bool readyToRestartForRemotePlayerAck;
	protected bool resetToInitialStateAckGC;

	bool otherPlayerReadyToSpawnEnemies;
	string goSoloWhenStarted;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	#region the transport
	protected override bool IsServer
	{
		get { return isOnlineMultiplayerServer; }
	}

	protected override bool IsLocalPlayer(PlayerController pc)
	{
		return pc.IsLocal;
	}

	/// <summary>The local part runs at once, as Unity runs an RPC's; the rest goes as a peer message.</summary>
	protected override void SendRPC(string rpcName, RPCMode mode, params object[] args)
	{
		if (mode != RPCMode.Server || !isOnlineMultiplayerServer)
		{
			Send(rpcName.Substring(0, rpcName.Length - "RPC".Length) + "GC", args);
		}
		if (mode == RPCMode.All || (mode == RPCMode.Server && isOnlineMultiplayerServer))
		{
			GetType().GetMethod(rpcName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.GetTypeArray(args), null).Invoke(this, args);
		}
	}

	void Send(string messageName, params object[] values)
	{
		TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes(messageName, StringUtils.GetBytesFromParams(values), true);
	}
	#endregion

	#region the load
	/// <summary>Not the local network's start, which makes the players at once: here they wait for the other device.</summary>
	public override void OnLevelSetupReady(LevelSetUp aLevelSetUp)
	{
		InitializeGamePlayController(aLevelSetUp);
		StartCoroutine(StartLevelWhenLoaded());
	}

	/// <summary>The loading screen only hides: the level starts here once both devices have loaded it.</summary>
	IEnumerator StartLevelWhenLoaded()
	{
		yield return StartCoroutine(InitialWaitForPlayersToInitialize());
		if (gc.LoadingScreenObject)
		{
			ReadyToStartLevel();
		}
		if (goSoloWhenStarted != null)
		{
			GoSolo(goSoloWhenStarted);
		}
	}

	/// <summary>The beanstalk's adds its modules' flags; the order is the same.</summary>
	protected virtual IEnumerator InitialWaitForPlayersToInitialize()
	{
		if (gc.LoadingScreenObject)
		{
			gc.LoadingScreenObject.ShowWaitingForOtherPlayers();
			gc.LoadingScreenObject.StartCoroutine("ShowForceDisconnect");
		}
		yield return StartCoroutine(WaitToLoadLevel());
		CreatePlayer(gc.playerController);
		CreateRemotePlayer();
		gc.SetPrefsForLocalUnlockedCharacters();
		InitializePlayerIndependentStuff();
		yield return StartCoroutine(WaitToLoadPlayersCoroutine());
		SetCharacterProperties();
		SortPlayers();
		SetPlayersAura();
		InitializePerks();
		if (gc.LoadingScreenObject)
		{
			gc.LoadingScreenObject.LevelWasLoaded(true);
		}
		else
		{
			ReadyToStartLevel();
		}
	}

	/// <summary>This device has the level: it tells the other, and waits to hear the same and to be heard.</summary>
	protected IEnumerator WaitToLoadLevel()
	{
		SendLoaded();
		while (!otherPlayerHasLoaded || !otherPlayerHasLoadedAck)
		{
			yield return null;
		}
	}

	void SendLoaded()
	{
		networkLag.MessageSent();
		Send("OtherPlayerHasLoadedGC");
	}

	public void OtherPlayerHasLoadedGC(byte[] bytes)
	{
		otherPlayerHasLoaded = true;
		Send("OtherPlayerHasLoadedAckGC");
	}

	public void OtherPlayerHasLoadedAckGC(byte[] bytes)
	{
		networkLag.AnswerReceived();
		otherPlayerHasLoadedAck = true;
	}

	/// <summary>Ours: from now on gc.playerController is the one in the scene.</summary>
	protected void CreatePlayer(PlayerController aPlayerController)
	{
		gc.playerController = InstantiatePlayer(aPlayerController);
	}

	protected void CreateRemotePlayer()
	{
		InstantiatePlayer(remotePlayer);
	}

	protected void InitializePlayerIndependentStuff()
	{
		AttachMuffinRadarDots();
		InitializeMusicManager();
	}

	/// <summary>Who plays which player is what the matchmaking left: the server's player is 0, the client's 1.</summary>
	protected void SetCharacterProperties()
	{
		gc.playerController.PlayerID = isOnlineMultiplayerServer ? 0 : 1;
		RemotePlayerController.PlayerID = 1 - gc.playerController.PlayerID;
	}

	/// <summary>The players came in the order they were made; playerControllers is indexed by ID.</summary>
	protected void SortPlayers()
	{
		playerControllers.Sort((a, b) => a.PlayerID.CompareTo(b.PlayerID));
	}

	/// <summary>Each player glows in the colour of its muffins on this screen: ours red, the other's blue.</summary>
	protected void SetPlayersAura()
	{
		foreach (PlayerController pc in playerControllers)
		{
			if (pc.aura)
			{
				pc.aura.renderer.material.color = pc.IsLocal ? Color.red : Color.blue;
			}
		}
	}

	public override void OnNetworkSyncScriptAwake(MonoBehaviour networkPlayerSync)
	{
		if (!(networkPlayerSync is NetworkPlayerSyncGC))
		{
			// The local network's sync is of no use here.
			Destroy(networkPlayerSync);
			Destroy(networkPlayerSync.networkView);
		}
		else if (!networkPlayerSync.GetComponent<PlayerController>().IsLocal)
		{
			networkPlayerSyncGCForRemotePlayer = (NetworkPlayerSyncGC)networkPlayerSync;
		}
	}
	#endregion

	#region round start and restart
	/// <summary>The server brings the players into play on both devices: first standing at their spawn points, then spawned.</summary>
	protected override IEnumerator InitPlayers()
	{
		if (isOnlineMultiplayerServer)
		{
			foreach (PlayerController pc in playerControllers)
			{
				Send("ActivatePlayerGC", pc.PlayerID);
				ActivatePlayerRPC(pc.PlayerID);
			}
			yield return StartCoroutine(WaitToActivatePlayersCoroutine());
			foreach (PlayerController pc in playerControllers)
			{
				Send("InitPlayerGC", pc.PlayerID);
				InitPlayerRPC(pc.PlayerID);
			}
		}
		else
		{
			yield return StartCoroutine(WaitToActivatePlayersCoroutine());
		}
	}

	/// <summary>Gone for good, the other device's player is left out.</summary>
	bool InPlay(PlayerController pc)
	{
		return pc.IsLocal || !otherPlayerGone;
	}

	[RPC]
	protected void ActivatePlayerRPC(int aPlayerID)
	{
		PlayerController pc = playerControllers[aPlayerID];
		if (InPlay(pc))
		{
			pc.SetPosition(gc.playerSpawnPositions[aPlayerID].position);
			pc.ActivateGO();
		}
	}

	/// <summary>On a client, until the server's ActivatePlayerGC have come.</summary>
	protected IEnumerator WaitToActivatePlayersCoroutine()
	{
		while (playerControllers.Exists(pc => InPlay(pc) && !pc.gameObject.active))
		{
			yield return null;
		}
	}

	/// <summary>The player comes into play; with ours in play, this device has loaded the round.</summary>
	[RPC]
	protected void InitPlayerRPC(int aPlayerID)
	{
		PlayerController pc = playerControllers[aPlayerID];
		if (!InPlay(pc))
		{
			return;
		}
		pc.CurrentPlayerType.StopAnimDie();
		pc.ClearParticles();
		pc.ShowAndSpawn();
		if (!loadedPlayers.Contains(pc))
		{
			loadedPlayers.Add(pc);
		}
		if (pc.IsLocal)
		{
			SendLoaded();
		}
	}

	/// <summary>Play starts on each device once both have their players loaded, so nothing the server sends comes before the client's restart.</summary>
	protected override IEnumerator WaitToLoadPlayersCoroutine()
	{
		yield return StartCoroutine(ShowRoundNumber());
		while (!otherPlayerHasLoaded || !otherPlayerHasLoadedAck)
		{
			yield return null;
		}
		otherPlayerHasLoaded = false;
		otherPlayerHasLoadedAck = false;
		StartSpawningMuffins();
		if (networkPlayerSyncGCForRemotePlayer)
		{
			networkPlayerSyncGCForRemotePlayer.enabled = true;
			networkPlayerSyncGCForRemotePlayer.SyncPosition = true;
		}
		StopCoroutine("SyncPlayers");
		StartCoroutine("SyncPlayers");
		Send("OtherPlayerReadyToSpawnEnemiesGC");
	}

	protected IEnumerator ShowRoundNumber()
	{
		gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(true);
		gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("ROUND") + " " + roundNumber, true);
		yield return new WaitForSeconds(roundNumberTime);
		gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(false);
	}

	protected override void RestartLevel()
	{
		otherPlayerReadyToSpawnEnemies = false;
		if (otherPlayerGone)
		{
			// Alone: nobody to wait for.
			otherPlayerHasLoaded = true;
			otherPlayerHasLoadedAck = true;
			resetToInitialStateAckGC = true;
		}
		base.RestartLevel();
	}

	public override void ShowPerkSelectionMenu()
	{
		canPressTapToStart = true;
		readyToRestartForRemotePlayer = false;
		readyToRestartForRemotePlayerAck = false;
		base.ShowPerkSelectionMenu();
	}

	/// <summary>Once per death screen; the restart waits for the other device.</summary>
	public override void OnButtonRestartPressed()
	{
		if (canPressTapToStart)
		{
			canPressTapToStart = false;
			deadPlayers = 0;
			StopCoroutine("WaitForRemotePlayerToBeReadyToRestart");
			StartCoroutine("WaitForRemotePlayerToBeReadyToRestart");
		}
	}

	/// <summary>Both restart once each is ready and knows the other has heard it.</summary>
	IEnumerator WaitForRemotePlayerToBeReadyToRestart()
	{
		if (!otherPlayerGone)
		{
			Send("ReadyToRestartForRemotePlayerGC");
			gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(true);
			gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("WAITING_FOR_OTHER_PLAYER"), true);
			while (!readyToRestartForRemotePlayer || !readyToRestartForRemotePlayerAck)
			{
				yield return null;
			}
		}
		RestartLevel();
	}

	public void ReadyToRestartForRemotePlayerGC(byte[] bytes)
	{
		readyToRestartForRemotePlayer = true;
		Send("ReadyToRestartForRemotePlayerAckGC");
	}

	public void ReadyToRestartForRemotePlayerAckGC(byte[] bytes)
	{
		readyToRestartForRemotePlayerAck = true;
	}
	#endregion

	#region keeping the devices in step
	/// <summary>Our player's position goes to the other device whenever it has moved.</summary>
	IEnumerator SyncPlayers()
	{
		Vector3 sent = gc.playerController.XForm.position;
		while (true)
		{
			Vector3 position = gc.playerController.XForm.position;
			if (position != sent)
			{
				Send("SyncPlayersGC", position.x, position.y, position.z);
				sent = position;
			}
			yield return null;
		}
	}

	public void SyncPlayersGC(byte[] bytes)
	{
		string[] strings = StringUtils.GetStringParamsFromBytes(bytes);
		if (networkPlayerSyncGCForRemotePlayer)
		{
			networkPlayerSyncGCForRemotePlayer.ReceivePosition(new Vector3(float.Parse(strings[0], CultureInfo.InvariantCulture), float.Parse(strings[1], CultureInfo.InvariantCulture), float.Parse(strings[2], CultureInfo.InvariantCulture)));
		}
	}

	public void SyncEnemiesGC(byte[] bytes)
	{
		SyncEnemiesRPC(string.Join(" ", StringUtils.GetStringParamsFromBytes(bytes)));
	}

	/// <summary>The server spawns monsters once the client has started the round too.</summary>
	public override bool ShouldNOTSpawnNewEnemies()
	{
		return base.ShouldNOTSpawnNewEnemies() || !(otherPlayerReadyToSpawnEnemies || otherPlayerGone);
	}

	public void OtherPlayerReadyToSpawnEnemiesGC(byte[] bytes)
	{
		otherPlayerReadyToSpawnEnemies = true;
	}
	#endregion

	#region muffins
	/// <summary>Only the server places muffins; the client is sent them.</summary>
	protected override IEnumerator SpawnFirstMuffin()
	{
		if (isOnlineMultiplayerServer)
		{
			yield return StartCoroutine(SpawnMuffinCR());
		}
	}

	/// <summary>Versus: the one muffin both race for, as over the local network.</summary>
	protected virtual IEnumerator SpawnMuffinCR()
	{
		return base.SpawnFirstMuffin();
	}

	public void SpawnMuffinGC(byte[] bytes)
	{
		string[] strings = StringUtils.GetStringParamsFromBytes(bytes);
		SpawnMuffinRPC(int.Parse(strings[0]), int.Parse(strings[1]), float.Parse(strings[2], CultureInfo.InvariantCulture), float.Parse(strings[3], CultureInfo.InvariantCulture), float.Parse(strings[4], CultureInfo.InvariantCulture), int.Parse(strings[5]));
	}

	/// <summary>Versus: player, muffin, x, y, z, new muffin, new character.</summary>
	public virtual void PlayerTouchedMuffinGC(byte[] bytes)
	{
		string[] strings = StringUtils.GetStringParamsFromBytes(bytes);
		PlayerTouchedMuffinRPC(int.Parse(strings[0]), int.Parse(strings[1]), float.Parse(strings[2], CultureInfo.InvariantCulture), float.Parse(strings[3], CultureInfo.InvariantCulture), float.Parse(strings[4], CultureInfo.InvariantCulture), int.Parse(strings[5]), int.Parse(strings[6]));
	}
	#endregion

	#region the players
	public void ActivatePlayerGC(byte[] bytes)
	{
		ActivatePlayerRPC(int.Parse(StringUtils.GetStringParamsFromBytes(bytes)[0]));
	}

	public void InitPlayerGC(byte[] bytes)
	{
		InitPlayerRPC(int.Parse(StringUtils.GetStringParamsFromBytes(bytes)[0]));
	}

	public void DeactivatePlayerGC(byte[] bytes)
	{
		DeactivatePlayerRPC(int.Parse(StringUtils.GetStringParamsFromBytes(bytes)[0]));
	}

	public void PlayerDiedGC(byte[] bytes)
	{
		PlayerDiedRPC(int.Parse(StringUtils.GetStringParamsFromBytes(bytes)[0]));
	}

	/// <summary>The other device's player fell into the pit there.</summary>
	public void StartKillPlayerGC(byte[] bytes)
	{
		RemotePlayerController.StartKillPlayerRPC();
	}

	public void SetScoreGC(byte[] bytes)
	{
		string[] strings = StringUtils.GetStringParamsFromBytes(bytes);
		SetScoreRPC(int.Parse(strings[0]), int.Parse(strings[1]));
	}

	/// <summary>
	/// Alone, this device runs the game as the server would: muffins, monsters, modules. Still
	/// loading, the players are not made yet: the load goes on, as the server's, without waiting,
	/// and the game goes solo once the level has started.
	/// </summary>
	protected override void GoSolo(string aMessage)
	{
		isOnlineMultiplayerServer = true;
		if (playerControllers.Count < 2)
		{
			goSoloWhenStarted = aMessage;
			otherPlayerHasLoaded = true;
			otherPlayerHasLoadedAck = true;
			return;
		}
		goSoloWhenStarted = null;
		StartSpawningEnemies();
		base.GoSolo(aMessage);
	}
	#endregion
}
