using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Two players on two machines, joined over Unity's network: what co-op and versus share. The
/// server's player has ID 0, the client's ID 1, and playerControllers is indexed by ID. Where the
/// Game Center family differs it overrides IsServer, SendRPC and IsLocalPlayer.
/// </summary>
public class MultiPlayerVersus : BaseGameMode
{
	/// <summary>The other machine's player as this machine shows it (IsRemote set).</summary>
	public PlayerController remotePlayer;
	public int matchesNeededToWin = 3;
	public float reviveGodModeTime = 3f;

	public static NetworkPlayer OtherNetworkPlayer;

	protected List<PlayerController> playerControllers = new List<PlayerController>();
	/// <summary>The players in the round: spawned and not dead.</summary>
	protected List<PlayerController> loadedPlayers = new List<PlayerController>();
	protected Dictionary<PlayerController, int> muffinsPerPlayer = new Dictionary<PlayerController, int>();
	protected Dictionary<PlayerController, int> versusWins = new Dictionary<PlayerController, int>();
	protected List<Transform> playerRadarDots = new List<Transform>();
	protected NetworkPlayerSync remoteNetworkPlayerSync;
	protected int deadPlayers;
	protected int xpGathered;
	protected int muffinsGathered;
	protected int maxCollectedMuffins;
	protected int roundNumber = 1;
	protected float heightReached;

	List<PlayerController> playersReadyToRestart = new List<PlayerController>();
	bool roundOver = true;
	protected bool otherPlayerGone;

	protected NetworkView NView
	{
		get { return networkView; }
	}

	protected virtual bool IsServer
	{
		get { return Network.isServer; }
	}

	protected virtual void SendRPC(string rpcName, RPCMode mode, params object[] args)
	{
		NView.RPC(rpcName, mode, args);
	}

	protected virtual bool IsLocalPlayer(PlayerController pc)
	{
		return !pc.IsRemote;
	}

	protected PlayerController RemotePlayerController
	{
		get { return playerControllers.Find(pc => !IsLocalPlayer(pc)); }
	}

	public override int XpGathered
	{
		get { return xpGathered; }
		set { xpGathered = value; }
	}

	public override int MuffinsGathered
	{
		get { return muffinsGathered; }
		set { muffinsGathered = value; }
	}

	#region level start and restart
	/// <summary>Each machine brings its own player and shows the other's; they come in ID order.</summary>
	public override void OnLevelSetupReady(LevelSetUp aLevelSetUp)
	{
		base.OnLevelSetupReady(aLevelSetUp);
		OtherNetworkPlayer.index = IsServer ? 1 : 0;
		PlayerController local = gc.playerController;
		if (IsServer)
		{
			gc.playerController = InstantiatePlayer(local);
			InstantiatePlayer(remotePlayer);
		}
		else
		{
			InstantiatePlayer(remotePlayer);
			gc.playerController = InstantiatePlayer(local);
		}
		gc.SetPrefsForLocalUnlockedCharacters();
		AttachMuffinRadarDots();
		InitializeMusicManager();
		InitializePerks();
		if (gc.LoadingScreenObject)
		{
			gc.LoadingScreenObject.LevelWasLoaded(false);
		}
		else
		{
			ReadyToStartLevel();
		}
	}

	/// <summary>A player made from its prefab, at its ID's spawn point.</summary>
	protected PlayerController InstantiatePlayer(PlayerController prefab)
	{
		return (PlayerController)Instantiate(prefab, gc.playerSpawnPositions[prefab.PlayerID].position, Quaternion.identity);
	}

	public override void OnPlayerHasAwaken(PlayerController pc)
	{
		playerControllers.Add(pc);
		if (!IsLocalPlayer(pc))
		{
			playerRadarDots.Add(gc.AttachRadarDotToTransform(pc.transform, gc.playerRadarDotTransform, gc.playerRadarDot));
		}
		muffinsPerPlayer.Add(pc, 0);
		versusWins.Add(pc, 0);
	}

	public override void OnNetworkSyncScriptAwake(MonoBehaviour networkPlayerSync)
	{
		if (!IsLocalPlayer(networkPlayerSync.GetComponent<PlayerController>()))
		{
			remoteNetworkPlayerSync = networkPlayerSync as NetworkPlayerSync;
		}
	}

	/// <summary>The round waits in the perk menu until both players are ready.</summary>
	public override void ReadyToStartLevel()
	{
		if (gc.TutorialGUIManager)
		{
			gc.TutorialGUIManager.DeactivateAndDestroy();
		}
		if (IsServer)
		{
			DeactivatePlayers();
			StartSpawningEnemies();
			DeactivateEnemies();
		}
		bool newHighScore = PrepareToEnterDeathScreen();
		ShowPerkSelectionMenu();
		ShowHighScoreIfNecessary(newHighScore);
		GeneralPurposeVariables.CanReceiveCloudUpdates = true;
	}

	public override void OnButtonRestartPressed()
	{
		deadPlayers = 0;
		SendRPC("ThisPlayerIsReadyToRestartRPC", RPCMode.All, gc.playerController.PlayerID);
		gc.pauseMenuController.buttonLevelUpCharacters.gameObject.SetActiveRecursively(false);
		gc.pauseMenuController.buttonLevelSelect.gameObject.SetActiveRecursively(false);
		gc.pauseMenuController.notificationBadge.gameObject.SetActiveRecursively(false);
	}

	/// <summary>The restart handshake: the round starts again once every player still here is ready.</summary>
	[RPC]
	protected void ThisPlayerIsReadyToRestartRPC(int aPlayerID)
	{
		PlayerController ready = playerControllers[aPlayerID];
		if (!playersReadyToRestart.Contains(ready))
		{
			playersReadyToRestart.Add(ready);
		}
		foreach (PlayerController pc in playerControllers)
		{
			if (!playersReadyToRestart.Contains(pc) && !(otherPlayerGone && !IsLocalPlayer(pc)))
			{
				if (IsLocalPlayer(ready))
				{
					gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(true);
					gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("WAITING_FOR_OTHER_PLAYER"), true);
				}
				return;
			}
		}
		playersReadyToRestart.Clear();
		RestartLevel();
	}

	protected override void RestartLevel()
	{
		roundOver = false;
		// Gone for good, the other player stays counted out: alone, a death ends the round.
		deadPlayers = otherPlayerGone ? 1 : 0;
		playersReadyToRestart.Clear();
		GeneralPurposeVariables.OtherPlayerDied = otherPlayerGone;
		// The players stand where they fell until they are brought in, a gone one never: what they
		// climbed counts no more.
		foreach (PlayerController pc in playerControllers)
		{
			pc.HadFirstJumped = false;
		}
		gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(false);
		// The handshake borrowed the notification; the mode's own text goes back for the round.
		RestoreTextMultiplayerText();
		base.RestartLevel();
	}

	protected override IEnumerator InitPlayers()
	{
		Network.SetReceivingEnabled(OtherNetworkPlayer, 30, true);
		Network.SetSendingEnabled(30, true);
		loadedPlayers.Clear();
		foreach (PlayerController pc in playerControllers)
		{
			if (otherPlayerGone && !IsLocalPlayer(pc))
			{
				continue;
			}
			pc.CurrentPlayerType.StopAnimDie();
			pc.SetPosition(gc.playerSpawnPositions[pc.PlayerID].position);
			pc.ClearParticles();
			pc.ShowAndSpawn();
			loadedPlayers.Add(pc);
		}
		if (remoteNetworkPlayerSync)
		{
			remoteNetworkPlayerSync.SyncPosition = true;
		}
		yield break;
	}

	protected override IEnumerator WaitToLoadPlayersCoroutine()
	{
		StartSpawningMuffins();
		yield break;
	}

	public override void InitializePerks()
	{
		for (int i = 0; i < 6; i++)
		{
			gc.playerController.SetPerkActive(i, PrefsWriter.GetValueCSPM<int>("PERK_" + i, 0) == 1);
		}
	}

	protected void ShowGamePlayGui()
	{
		gc.ShowGamePlayGUI(true);
		gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(false);
	}

	protected virtual void AttachMuffinRadarDots()
	{
		foreach (MuffinScript muffin in inst.muffinPools[0].Items)
		{
			gc.AttachRadarDotToTransform(muffin.transform, gc.muffinRadarDotTransform, gc.muffinRadarDot);
		}
	}

	protected virtual void RestoreTextMultiplayerText()
	{
	}
	#endregion

	#region players
	/// <summary>The server decides who is in play and tells every machine.</summary>
	protected void DeactivatePlayers()
	{
		foreach (PlayerController pc in playerControllers)
		{
			SendRPC("DeactivatePlayerRPC", RPCMode.All, pc.PlayerID);
		}
	}

	[RPC]
	protected void DeactivatePlayerRPC(int aPlayerID)
	{
		playerControllers[aPlayerID].Deactivate();
	}

	[RPC]
	protected void GodModeTimerRPC(int aPlayerID)
	{
		PlayerController pc = playerControllers[aPlayerID];
		pc.StopCoroutine("GodModeTimer");
		pc.StartCoroutine("GodModeTimer", reviveGodModeTime);
	}

	/// <summary>The Bull's rage ends, on each machine, in the character its player came from.</summary>
	public override void OnPlayerChangeWeapon(int newCharacterType, int playerID)
	{
		playerControllers[playerID].ChangeWeaponLocal((PlayerType.CharacterType)newCharacterType);
	}

	/// <summary>The rage bar is this machine's player's.</summary>
	public override void OnUpdateRageProgressBar(float value, Bull aBull)
	{
		if (IsLocalPlayer(aBull.transform.parent.GetComponent<PlayerController>()))
		{
			gc.RageProgressBar.UpdateProgressBar(value);
		}
	}

	public override IEnumerator OnBlinkOneRound(Bull bull, float blinkLength)
	{
		yield return bull.StartCoroutine(bull.BlinkOneRoundSimple(blinkLength));
	}

	/// <summary>
	/// A revived player appears at its spawn point, on the ground; from then on the positions its
	/// machine streams are taken again.
	/// </summary>
	protected IEnumerator WaitToTouchGround(PlayerController pc)
	{
		do
		{
			yield return null;
		}
		while (pc.XForm.position.y > gc.playerSpawnPositions[pc.PlayerID].position.y);
		if (remoteNetworkPlayerSync)
		{
			remoteNetworkPlayerSync.SyncPosition = true;
		}
	}

	/// <summary>Each machine decides what hits its own player; the other's is told by RPC.</summary>
	public override void OnPlayerHitByEnemy(EnemyModel aEnemy, PlayerController aPC)
	{
		if (IsLocalPlayer(aPC))
		{
			aPC.TouchedByEnemy(aEnemy);
		}
	}

	public override void OnPlayerFallThroughHole(PlayerController aPlayerController, Vector3 respawnPosition)
	{
		if (IsLocalPlayer(aPlayerController))
		{
			aPlayerController.FallInFire(respawnPosition);
		}
	}

	public override void OnPlayerDied(PlayerController aPC)
	{
		if (IsLocalPlayer(aPC))
		{
			SendRPC("PlayerDiedRPC", RPCMode.All, aPC.PlayerID);
		}
	}

	[RPC]
	protected virtual void PlayerDiedRPC(int aPlayerID)
	{
	}

	IEnumerator SendAchievements()
	{
		yield return null;
		AchievementManager.SendCachedAchivements();
	}

	public override bool ShouldNOTSpawnNewEnemies()
	{
		return !playerControllers.Exists(pc => pc.gameObject.active);
	}

	/// <summary>The server spawns the enemies; a client is sent them.</summary>
	public override void StartSpawningEnemies()
	{
		if (IsServer)
		{
			base.StartSpawningEnemies();
			StopCoroutine("SyncEnemies");
			StartCoroutine("SyncEnemies");
		}
	}

	/// <summary>The server's monsters go to the client whenever they change: type, pool index, position and direction of each, in one text.</summary>
	IEnumerator SyncEnemies()
	{
		string sent = "";
		while (true)
		{
			List<object> enemies = new List<object>();
			foreach (EnemyModel enemy in inst.activeEnemies)
			{
				enemies.AddRange(new object[] { enemy.EnemyType(), enemy.PoolIndex, enemy.XForm.position.x, enemy.XForm.position.y, enemy.direction });
			}
			string text = string.Join(" ", enemies.ConvertAll(value => Convert.ToString(value, CultureInfo.InvariantCulture)));
			if (text != sent)
			{
				SendRPC("SyncEnemiesRPC", RPCMode.Others, text);
				sent = text;
			}
			yield return null;
		}
	}

	/// <summary>The client shows the server's monsters: those sent stand where they are, the others go.</summary>
	[RPC]
	protected void SyncEnemiesRPC(string enemies)
	{
		string[] strings = enemies.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		List<EnemyModel> shown = new List<EnemyModel>();
		for (int i = 0; i + 4 < strings.Length; i += 5)
		{
			EnemyModel enemy = inst.enemyPools[int.Parse(strings[i])][int.Parse(strings[i + 1])];
			enemy.XForm.position = new Vector3(float.Parse(strings[i + 2], CultureInfo.InvariantCulture), float.Parse(strings[i + 3], CultureInfo.InvariantCulture), enemy.XForm.position.z);
			if (!enemy.gameObject.active)
			{
				enemy.Spawn(int.Parse(strings[i + 4]), false);
				inst.activeEnemies.Add(enemy);
			}
			shown.Add(enemy);
		}
		foreach (EnemyModel enemy in inst.activeEnemies.ToArray())
		{
			if (!shown.Contains(enemy))
			{
				enemy.SimpleDeactivate();
				inst.activeEnemies.Remove(enemy);
			}
		}
	}
	#endregion

	#region muffins
	[RPC]
	public virtual void SpawnMuffinRPC(int muffinType, int muffinIndex, float x, float y, float z, int spawnPointIndex)
	{
		// The next muffin moves on from this one's point, on whichever machine picks it up.
		inst.CurrentMuffinSpawnPoint = inst.muffinSpawnPositions[spawnPointIndex];
		inst.SpawnMuffin(muffinType, muffinIndex, x, y, z, spawnPointIndex);
	}

	protected override IEnumerator SpawnFirstMuffin()
	{
		if (IsServer)
		{
			yield return new WaitForSeconds(0.5f);
			Vector3 p = GetValidMuffinSpawnPosition();
			SendRPC("SpawnMuffinRPC", RPCMode.All, 0, inst.muffinPools[0].GetNextObject().PoolIndex, p.x, p.y, p.z, inst.muffinSpawnPositions.Items.IndexOf(inst.CurrentMuffinSpawnPoint));
		}
	}

	/// <summary>The one muffin both players race for moves on along the spawn points.</summary>
	public override Vector3 GetValidMuffinSpawnPosition()
	{
		inst.CurrentMuffinSpawnPoint = inst.CurrentMuffinSpawnPoint ? inst.CurrentMuffinSpawnPoint.GetNextSpawnPoint(0) : inst.muffinSpawnPositions[0];
		return inst.CurrentMuffinSpawnPoint.transform.position;
	}

	public override void OnPlayerTouchedMuffin(PlayerController aPC, MuffinScript aMuffin)
	{
		if (IsLocalPlayer(aPC))
		{
			aMuffin.gameObject.SetActiveRecursively(false);
			Vector3 p = GetValidMuffinSpawnPosition();
			SendRPC("PlayerTouchedMuffinRPC", RPCMode.All, aPC.PlayerID, aMuffin.PoolIndex, p.x, p.y, p.z, inst.muffinPools[0].GetNextObject().PoolIndex, (int)GetNewRandomCharacterType(aPC));
		}
	}

	[RPC]
	protected void PlayerTouchedMuffinRPC(int pID, int mID, float x, float y, float z, int newMID, int newCharacter)
	{
		PlayerController pc = playerControllers[pID];
		// The next muffin moves on from the point the picker chose, on both machines.
		inst.CurrentMuffinSpawnPoint = inst.muffinSpawnPositions.Items.Find(sp => sp.transform.position == new Vector3(x, y, z)) ?? inst.CurrentMuffinSpawnPoint;
		AudioUtils.PlaySoundClip(pc.AudioSource, pc.transformSound);
		pc.ChangeWeaponRPC(newCharacter);
		if (IsLocalPlayer(pc))
		{
			inst.SpawnScoreText(pc.XForm.position, 30);
			if (FirstMuffin())
			{
				AchievementManager.AchFirstMuffinVersusCheck();
			}
			xpGathered += 30;
			muffinsGathered++;
		}
		muffinsPerPlayer[pc]++;
		LocalPlayerWithIDCollectedMuffin(0, newMID, x, y, z, mID, pID);
		if (IsLocalPlayer(pc))
		{
			CheckIfUnlockOccured();
		}
	}

	protected virtual void LocalPlayerWithIDCollectedMuffin(int muffinType, int muffinIndex, float x, float y, float z, int muffinToDeactivate, int aPlayerID)
	{
		inst.DeactivateMuffin(muffinToDeactivate);
		inst.SpawnMuffin(muffinType, muffinIndex, x, y, z);
	}

	[RPC]
	public virtual void PlayerTouchedGiftRPC(int pID, int muffinID)
	{
	}

	protected bool FirstMuffin()
	{
		return muffinsGathered == 0;
	}

	/// <summary>A character just unlocked comes first; otherwise any other unlocked one.</summary>
	protected PlayerType.CharacterType GetNewRandomCharacterType(PlayerController aPC)
	{
		if (gc.UnlockedCharacterIndex != -1)
		{
			return (PlayerType.CharacterType)gc.UnlockedCharacterIndex;
		}
		List<PlayerType.CharacterType> possible = new List<PlayerType.CharacterType>(gc.playerController.unlockedCharacters);
		if (possible.Count > 1)
		{
			Bull bull = aPC.CurrentPlayerType as Bull;
			possible.Remove(bull ? bull.PreviousPlayerCharacterType : aPC.CurrentPlayerCharacterType);
		}
		return possible[UnityEngine.Random.Range(0, possible.Count)];
	}

	/// <summary>
	/// The lifetime muffins with this game's reach a character's threshold: it is unlocked at once.
	/// No pop-up, as it would stop play on this machine only.
	/// </summary>
	protected void CheckIfUnlockOccured()
	{
		int muffinsForUnlock = PrefsWriter.GetValueCSPM<int>("TOTAL_COUNT", 0) + muffinsGathered;
		gc.CheckIfBullUnlocked(muffinsForUnlock);
		gc.UnlockedCharacterIndex = -1;
		for (int i = 4; i < GConst.UNLOCK_ORDER.Length; i++)
		{
			PlayerType.CharacterType type = GConst.UNLOCK_ORDER[i];
			if (muffinsForUnlock == gc.pauseMenuController.characterUpgradeMenus[(int)type].muffinsRequiredToUnlock
				&& type != PlayerType.CharacterType.Bull && type != PlayerType.CharacterType.Health && type != PlayerType.CharacterType.PerkSlots)
			{
				gc.UnlockedCharacterIndex = (int)type;
				PrefsWriter.SetValueCSPM<bool>("CharacterUnlocked" + type, true);
				gc.playerController.unlockedCharacters.Add(type);
			}
		}
	}
	#endregion

	#region death screen and score
	/// <summary>Once per round, on each machine, however many of the players' messages end it.</summary>
	protected virtual void ShowDeathScreen()
	{
		if (roundOver)
		{
			return;
		}
		roundOver = true;
		roundNumber++;
		gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(false);
		DeactivateEnemies();
		// Read before ComputeScore, which may clear the round's counts.
		bool newHighScore = PrepareToEnterDeathScreen();
		ComputeScore();
		ShowPerkSelectionMenu();
		ShowHighScoreIfNecessary(newHighScore);
	}

	protected virtual bool PrepareToEnterDeathScreen()
	{
		return false;
	}

	protected virtual void ComputeScore()
	{
		Instantiator.Instance.ResetEnemySpawner = true;
	}

	/// <summary>Versus: the perk menu shows the round to come and the wins so far.</summary>
	public override void ShowPerkSelectionMenu()
	{
		StopCoroutine("SendPlayerPrefs");
		StartCoroutine("SendPlayerPrefs");
		gc.currCamera.EnterPauseMenu(true);
		gc.pauseMenuController.pauseCamera.enabled = true;
		gc.pauseMenuController.XpSet(xpGathered);
		gc.ShowGamePlayGUI(false);
		InitializeMusicManager();
		gc.pauseMenuController.ShowPerkSelectionMenu();
		gc.pauseMenuController.scorePlayerRed.transform.parent.gameObject.SetActiveRecursively(true);
		gc.pauseMenuController.currentScore.SetText(Language.Instance.GetText("ROUND") + " " + roundNumber + "   " + Language.Instance.GetText("YOU") + " " + versusWins[gc.playerController], true);
		gc.pauseMenuController.scorePlayerRed.SetText(Language.Instance.GetText("OPPONENT") + " " + versusWins[RemotePlayerController], true);
		gc.pauseMenuController.playerLevelText.transform.localPosition = gc.pauseMenuController.playerLevelTextPositionInMultiplayer.localPosition;
	}

	protected virtual void ShowHighScoreIfNecessary(bool newHighScore)
	{
		if (newHighScore)
		{
			int level = gc.LEVEL_ACTUALLY_LOADED - 2;
			int highScore = PrefsWriter.GetValueCSPM<int>("LevelHighScore_" + level, 0);
			gc.popUpSystem.AddHighScoreMessage(DifficultyManager.StarsToShowBasedOnLevelHighscore(level, highScore), Language.Instance.GetText("LEVEL_NAME_" + level) + " " + Language.Instance.GetText("LEVEL") + ":", highScore.ToString(), OnPopUpHideOnClickClicked, gc.popUpSystem.popupHighScore, gc.popUpSystem.soundAchivement);
			gc.popUpSystem.ShowAllMessages();
		}
	}

	[RPC]
	protected virtual void SetScoreRPC(int aPlayerID, int aScore)
	{
	}

	protected void OnGoingSoloDismiss(object sender, EventArgs args)
	{
		gc.popUpSystem.HidePopUpMessage();
	}

	protected void OnRematchClicked(object sender, EventArgs args)
	{
		gc.popUpSystem.HidePopUpMessage();
		OnButtonRestartPressed();
	}

	/// <summary>The players pick the next stage in the menu.</summary>
	protected void OnNewStageClicked(object sender, EventArgs args)
	{
		gc.popUpSystem.HidePopUpMessage();
		ApplicationTools.LoadLevelMainMenu(true);
	}
	#endregion

	#region the other machine gone
	/// <summary>Unity calls this on the server when the client has left.</summary>
	void OnPlayerDisconnected(NetworkPlayer player)
	{
		gc.popUpSystem.ShowStatusMessage(Language.Instance.GetText("OTHER_PLAYER_LEFT"));
	}

	/// <summary>Unity calls this on a client when the server is gone; TestGCWithRPC when the other device has left the match.</summary>
	void OnDisconnectedFromServer()
	{
		gc.popUpSystem.ShowStatusMessage(Language.Instance.GetText("OTHER_PLAYER_LEFT"));
	}

	public override void OnButtonForceDisconnectPressed(object sender, EventArgs ea)
	{
		gc.popUpSystem.HideStatusMessage(true);
		GoSolo(Language.Instance.GetText("PLAYING_ALONE"));
	}

	/// <summary>
	/// The other player counts as dead from now on: with nobody left in play the round is over.
	/// His muffin, hidden by the co-op modes, stays out of play. A client left alone hosts the game
	/// itself: muffins, monsters and modules are its own from now on.
	/// </summary>
	protected virtual void GoSolo(string aMessage)
	{
		if (!IsServer)
		{
			Network.InitializeServer(1, 25000, false);
			StartSpawningEnemies();
		}
		otherPlayerGone = true;
		GeneralPurposeVariables.OtherPlayerDied = true;
		PlayerController other = RemotePlayerController;
		inst.MuffinTypeOutOfPlay = inst.GetMuffinTypeForPlayerController(other);
		if (loadedPlayers.Remove(other))
		{
			deadPlayers++;
		}
		other.Alive = false;
		other.Deactivate();
		foreach (Transform dot in playerRadarDots)
		{
			dot.gameObject.SetActiveRecursively(false);
		}
		gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(false);
		gc.popUpSystem.AddSimpleMessage(aMessage, OnGoingSoloDismiss, gc.popUpSystem.popupSimple, false);
		gc.popUpSystem.ShowAllMessages();
		if (!roundOver && loadedPlayers.Count == 0)
		{
			ShowDeathScreen();
		}
	}
	#endregion
}
