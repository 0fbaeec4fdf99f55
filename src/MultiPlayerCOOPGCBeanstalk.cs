/*
 * Runs a two-player cooperative beanstalk mode on top of MultiPlayerGCBeanstalk, where each player
 * owns one muffin and the shared score is the greatest height either player has climbed. Network
 * messages arrive in the ...GC methods, which unpack a byte payload and call the matching ...RPC
 * method. Local actions broadcast through TestGCWithRPC and then run the same RPC on this peer, so
 * both sides apply the same change. A pickup flows from OnPlayerTouchedMuffin through
 * PlayerTouchedMuffin and PlayerTouchedMuffinRPC into LocalPlayerWithIDCollectedMuffin, where
 * firstMuffinToSpawn pairs up collections so the server can respawn both muffins together. A
 * player who dies can be revived by a teammate touching their muffin; a death while the other
 * player is already down opens the death screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

internal class MultiPlayerCOOPGCBeanstalk : MultiPlayerGCBeanstalk
{
	/// <summary>
	/// Lazily filled cache behind the LocalPlayerController property; it stays null until a local
	/// controller has been registered.
	/// </summary>
	private PlayerController localPlayerController;

	/// <summary>
	/// Holds the first muffin collection of a pair until a second arrives; null means no collection
	/// is pending. Cleared on restart, by the client on the second collection, and by
	/// SpawnNextMuffin.
	/// </summary>
	private MultiPlayerCOOPGCBeanstalk.MuffinToSPawn firstMuffinToSpawn;

	protected override void Awake()
	{
		// The base Awake runs first, so the assignment below replaces whatever instance it
		// registered with this co-op controller.
		base.Awake();
		MultiPlayerGC.Instance = this;
	}

	public void ReviveDeadPlayerGC(byte[] bytes)
	{
		// The payload carries no data; the sender passes a single placeholder byte.
		this.ReviveDeadPlayerRPC();
	}

	public void ConfigureMuffinsGC(byte[] bytes)
	{
		this.ConfigureMuffinsRPC();
	}

	public override void PlayerTouchedMuffinGC(byte[] bytes)
	{
		// Expects eight fields in the order written by PlayerTouchedMuffin: player ID, picked
		// muffin pool index, x, y, z, new pool index, new character, new spawn point index. The
		// floats are parsed with the invariant culture so a decimal comma on either device cannot
		// break them.
		string[] strings = StringUtils.GetStringParamsFromBytes(bytes);
		this.PlayerTouchedMuffinRPC(int.Parse(strings[0]), int.Parse(strings[1]), float.Parse(strings[2], CultureInfo.InvariantCulture), float.Parse(strings[3], CultureInfo.InvariantCulture), float.Parse(strings[4], CultureInfo.InvariantCulture), int.Parse(strings[5]), int.Parse(strings[6]), int.Parse(strings[7]));
	}

	[RPC]
	public override void SpawnMuffinRPC(int muffinType, int muffinIndex, float x, float y, float z, int spawnPointIndex)
	{
		// Called directly by the server after its network delay, and on peers through the
		// SpawnMuffinGC message.
		this.inst.SpawnMuffin(muffinType, muffinIndex, x, y, z, spawnPointIndex);
	}

	[RPC]
	protected override void PlayerDiedBSRPC(int aPlayerID, float heightReached)
	{
		PlayerController playerController = this.playerControllers[aPlayerID];
		playerController.Alive = false;
		if (playerController.IsLocal)
		{
			// Only the dying local player stops its own syncing and perk timer and sends
			// achievements; the remote copy only updates shared state.
			base.StopCoroutine("SyncPlayers");
			this.gc.StopCoroutine("DisplayPerkButtonWhenSlowdownIsAvailableAgain");
			this.MuffinsGatheredWithoutEnemyKill = 0;
			base.StartCoroutine("SendAchievements");
		}
		// The recorded height only ever rises, and maxHeightReached follows it, so a late death
		// report cannot lower the score.
		this.loadedPlayers.Remove(playerController);
		if (this.heightReachedPerPlayer[playerController] < heightReached)
		{
			this.heightReachedPerPlayer[playerController] = heightReached;
			if (this.maxHeightReached < heightReached)
			{
				this.maxHeightReached = heightReached;
			}
		}
		// deadPlayers is checked before it is incremented. First death: 0, so the survivor sees
		// the revive hint and the dead player waits in the pause menu; count becomes 1. Second
		// death: 1 > 0, so the death screen opens.
		if (this.deadPlayers > 0)
		{
			this.ShowDeathScreen();
		}
		else
		{
			this.gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(true);
			if (!playerController.IsLocal)
			{
				GeneralPurposeVariables.OtherPlayerDied = true;
				this.gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("TEAMMATE_DIED") + "\n" + Language.Instance.GetText("PICK_UP_HIS_MUFFIN_TO_REVIVE_HIM"), true);
			}
			else
			{
				this.gc.currCamera.EnterPauseMenu(true);
				this.waitingForOtherToFinish = true;
				this.gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("WAITING_FOR_TEAMATE_TO_REVIVE"), true);
			}
		}
		this.deadPlayers++;
		playerController.Deactivate();
		playerController.DetonateEggsAndMines();
	}

	[RPC]
	protected void PlayerTouchedMuffinRPC(int pID, int mID, float x, float y, float z, int newMID, int newCharacter, int spawnPointIndex)
	{
		PlayerController playerController = this.playerControllers[pID];
		// Fetched before LocalPlayerWithIDCollectedMuffin deactivates the muffin; its position
		// still anchors the floating texts below.
		MuffinScript pickedMuffin = this.inst.GetMuffinForPlayerController(playerController);
		if (this.gc.Diablo)
		{
			this.gc.Diablo.OneMuffinWasPicked();
		}
		if (this.gc.ChristmasLevelLoaded)
		{
			playerController.ShowSantaSack(false);
			base.ChangeChimneyState(false);
		}
		AudioUtils.PlaySoundClip(playerController.AudioSource, playerController.transformSound);
		// A Bull keeps its current form and only stores the new character for later; every other
		// character switches weapon right away.
		if (playerController.CurrentPlayerType.PlayerCharacterType == PlayerType.CharacterType.Bull)
		{
			((Bull)playerController.CurrentPlayerType).PreviousPlayerCharacterType = (PlayerType.CharacterType)newCharacter;
			if (playerController.IsLocal)
			{
				Instantiator.Instance.SpawnFloatingText(pickedMuffin.transform.position + Vector3.up * 2f, Language.Instance.GetText("CHARACTER_NAME_" + newCharacter));
			}
		}
		else
		{
			playerController.ChangeWeaponRPC(newCharacter);
		}
		// Score text, sound, XP (+30) and muffin counter are applied only on the peer that owns
		// the collecting player.
		if (playerController.IsLocal)
		{
			if (playerController.characters[newCharacter].soundAppear)
			{
				VoiceManager.PlayLadyTaunt(playerController.AudioSource, playerController.characters[newCharacter].soundAppear);
			}
			Instantiator.Instance.SpawnScoreText(pickedMuffin.transform.position, 30);
			if (base.FirstMuffin())
			{
				AchievementManager.AchFirstMuffinVersusCheck();
			}
			this.xpGathered += 30;
			this.muffinsGathered++;
			this.gc.inGameMuffinIcon.PunchScale(Vector3.one * 0.06f, 1f, 0f, true);
		}
		// Argument order is shifted on purpose: newMID becomes the index to spawn next and mID the
		// muffin to deactivate. The muffin type comes from the collecting player's own muffin.
		this.LocalPlayerWithIDCollectedMuffin(this.inst.GetMuffinTypeForPlayerController(playerController), newMID, x, y, z, mID, playerController.PlayerID, spawnPointIndex);
		if (playerController.IsLocal)
		{
			base.CheckIfUnlockOccured();
		}
	}

	[RPC]
	private void ReviveDeadPlayerRPC()
	{
		// Resetting to 0 means the next death shows the revive hint again instead of the death
		// screen.
		this.deadPlayers = 0;
		// Falls back to the first controller when nobody is dead, so the revive always has a
		// target.
		PlayerController deadPlayerController = this.GetDeadPlayerController();
		int playerID = deadPlayerController.PlayerID;
		// The spawn point is chosen by the revived player's ID, putting each player back at their
		// own start position.
		this.playerControllers[playerID].SetPosition(this.gc.playerSpawnPositions[playerID].position);
		this.playerControllers[playerID].ActivateGO();
		if (deadPlayerController.IsLocal)
		{
			base.InitializeMusicManager();
			base.InitializePauseMenuController();
			this.gc.pauseMenuController.buttonBackToMainMenuFromMultiplayerGC.gameObject.SetActiveRecursively(false);
		}
		// On the survivor's peer, remote position sync resumes and WaitToTouchGround runs for the
		// revived player, then the revive hint is hidden.
		if (!deadPlayerController.IsLocal)
		{
			GeneralPurposeVariables.OtherPlayerDied = false;
			if (this.networkPlayerSyncGCForRemotePlayer)
			{
				this.networkPlayerSyncGCForRemotePlayer.SyncPosition = true;
			}
			base.StartCoroutine(this.WaitToTouchGround(deadPlayerController));
			this.gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(false);
		}
		deadPlayerController.ClearParticles();
		deadPlayerController.ShowAndSpawn();
		if (deadPlayerController.IsLocal)
		{
			base.ShowGamePlayGui();
			// Stopped before starting so only one SyncPlayers coroutine runs after the revive.
			base.StopCoroutine("SyncPlayers");
			base.StartCoroutine("SyncPlayers");
		}
		// Gives the revived player a period of god mode on every peer that runs this RPC.
		base.GodModeTimerRPC(playerID);
	}

	[RPC]
	private void ConfigureMuffinsRPC()
	{
		// Muffin owner index matches the playerControllers index: muffin 0 belongs to controller
		// 0, muffin 1 to controller 1.
		this.inst.SetMuffinOwner(this.playerControllers[0], 0);
		this.inst.SetMuffinOwner(this.playerControllers[1], 1);
		// The colours are swapped between server and client: the server sees muffin 0 red and 1
		// blue, the client sees the reverse.
		if (this.isOnlineMultiplayerServer)
		{
			this.inst.SetMuffinColor(Color.red, 0);
			this.inst.SetMuffinColor(Color.blue, 1);
		}
		else
		{
			this.inst.SetMuffinColor(Color.blue, 0);
			this.inst.SetMuffinColor(Color.red, 1);
		}
	}

	[RPC]
	protected override void SetScoreRPC(int aPlayerID, int aScore)
	{
		// The high score is kept per level, in a key made from the prefs value LevelToLoad; it is
		// written only when the new score is higher.
		string key = "OnlineCoopScore" + PrefsWriter.GetValue<int>("LevelToLoad", 0);
		if (PrefsWriter.GetValue<int>(key, 0) < aScore)
		{
			PrefsWriter.SetValue<int>(key, aScore);
		}
		this.gc.pauseMenuController.currentScore.SetText(Language.Instance.GetText("SCORE") + " " + aScore.ToString("0.0") + "   " + Language.Instance.GetText("HIGH_SCORE") + " " + PrefsWriter.GetValue<int>(key, 0).ToString("0.0"), true);
	}

	[RPC]
	public override void SetRemoteHeightRPC(float height)
	{
		// Overwrites the remote player's height with the received value, while maxHeightReached
		// only ever increases.
		this.heightReachedPerPlayer[this.RemotePlayerController] = height;
		this.UpdateInGameMuffinCount();
		if (this.maxHeightReached < height)
		{
			this.maxHeightReached = height;
		}
	}

	public override void OnPlayerTouchedMuffin(PlayerController aPC, MuffinScript aMuffin)
	{
		// Only the peer that owns the touching player handles contact; the other peer learns of it
		// through PlayerTouchedMuffinGC.
		if (aPC.IsLocal)
		{
			if (aMuffin.Owner == aPC)
			{
				// Own muffin: a normal pickup credited to the toucher.
				this.PlayerTouchedMuffin(aMuffin, aPC, true);
			}
			else if (!aMuffin.Owner.Alive)
			{
				// Teammate's muffin while the teammate is dead: the pickup is credited to the dead
				// owner, and the revive is sent to peers and then applied here. Touching a living
				// teammate's muffin does nothing.
				this.PlayerTouchedMuffin(aMuffin, aMuffin.Owner, false);
				TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("ReviveDeadPlayerGC", new byte[1], true);
				this.ReviveDeadPlayerRPC();
			}
		}
	}

	public override void OnButtonRestartPressed()
	{
		// ShowPerkSelectionMenu sets this flag, so the restart runs once each time the menu is
		// shown.
		if (this.canPressTapToStart)
		{
			this.canPressTapToStart = false;
			this.deadPlayers = 0;
			if (this.isOnlineMultiplayerServer)
			{
				// Only the server resets the shared score, sending player 0 and score 0.
				TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("SetScoreGC", StringUtils.GetBytesFromParams(new object[]
				{
					0,
					0
				}), true);
			}
			// Restarting the coroutine keeps a single restart handshake running even if it was
			// already started.
			base.StopCoroutine("WaitForRemotePlayerToBeReadyToRestart");
			base.StartCoroutine("WaitForRemotePlayerToBeReadyToRestart");
			foreach (PlayerController pc in this.playerControllers)
			{
				this.muffinsPerPlayer[pc] = 0;
			}
		}
	}

	public override void OnPlayerHasAwaken(PlayerController aPlayerController)
	{
		// Controllers are appended in wake-up order; the code that indexes the list by PlayerID
		// relies on that order matching the IDs.
		this.playerControllers.Add(aPlayerController);
		if (!aPlayerController.IsLocal)
		{
			// Only the remote teammate gets a radar dot.
			this.playerRadarDots.Add(this.gc.AttachRadarDotToTransform(aPlayerController.transform, this.gc.playerRadarDotTransform, this.gc.playerRadarDot));
		}
		this.heightReachedPerPlayer.Add(aPlayerController, 0f);
		this.muffinsPerPlayer.Add(aPlayerController, 0);
	}

	public override void ShowPerkSelectionMenu()
	{
		this.canPressTapToStart = true;
		// Clears the restart handshake flags so WaitForRemotePlayerToBeReadyToRestart starts fresh
		// for the next round.
		this.readyToRestartForRemotePlayer = false;
		this.readyToRestartForRemotePlayerAck = false;
		this.gc.currCamera.EnterPauseMenu(true);
		this.gc.pauseMenuController.pauseCamera.enabled = true;
		this.gc.pauseMenuController.XpSet(this.xpGathered);
		this.gc.ShowGamePlayGUI(false);
		base.InitializeMusicManager();
		this.gc.pauseMenuController.ShowPerkSelectionMenu();
		string key = "OnlineCoopScore" + PrefsWriter.GetValue<int>("LevelToLoad", 0);
		// Compares the stored int with the float height and stores the rounded height. Example:
		// stored 12 and height 12.6 gives 12 < 12.6, so 13 is stored, and the text shows "12.6"
		// and a high score of "13.0".
		if (PrefsWriter.GetValue<int>(key, 0) < this.maxHeightReached)
		{
			PrefsWriter.SetValue<int>(key, Mathf.RoundToInt(this.maxHeightReached));
		}
		this.gc.ResetToInitialPlayerSpawnPosition();
		// Hides the per-player score panel used by other modes; co-op shows the single shared
		// score in currentScore.
		this.gc.pauseMenuController.scorePlayerRed.transform.parent.gameObject.SetActiveRecursively(false);
		this.gc.pauseMenuController.currentScore.SetText(Language.Instance.GetText("SCORE") + " " + this.maxHeightReached.ToString("0.0") + "   " + Language.Instance.GetText("HIGH_SCORE") + " " + PrefsWriter.GetValue<int>(key, 0).ToString("0.0"), true);
		this.gc.pauseMenuController.playerLevelText.transform.localPosition = this.gc.pauseMenuController.playerLevelTextPositionInMultiplayer.localPosition;
	}

	private PlayerController LocalPlayerController
	{
		// Scans the list only while the cache is null, so it keeps trying until a local controller
		// has been registered. If more than one controller were local, the last one would win.
		get
		{
			if (this.localPlayerController == null)
			{
				foreach (PlayerController playerController in this.playerControllers)
				{
					if (playerController.IsLocal)
					{
						this.localPlayerController = playerController;
					}
				}
			}
			return this.localPlayerController;
		}
	}

	public override void ShowGUI()
	{
		// Puts the lives UI back at its starting position, then selects the muffin icon material
		// by the loaded level kind.
		Transform playerLivesUIParent = this.gc.playerLivesUI[0].transform.parent;
		playerLivesUIParent.localPosition = this.gc.initialPlayerLivesParentPosition;
		if (this.gc.ChristmasLevelLoaded)
		{
			this.gc.inGameMuffinIcon.renderer.material = this.gc.muffinIconMaterials[3];
		}
		else if (this.gc.BeanStalkLevelLoaded)
		{
			this.gc.inGameMuffinIcon.renderer.material = this.gc.muffinIconMaterials[6];
		}
		else
		{
			this.gc.inGameMuffinIcon.renderer.material = this.gc.muffinIconMaterials[0];
		}
		// Co-op uses a single muffin icon, so the blue one is hidden.
		this.gc.inGameMuffinIconBlue.active = false;
	}

	public override void ReadyToStartLevel()
	{
		if (this.gc.TutorialGUIManager)
		{
			this.gc.TutorialGUIManager.DeactivateAndDestroy();
		}
		// The order matters: players and enemies are stopped, muffins are configured, and the
		// new-high-score check runs before ShowPerkSelectionMenu, which may raise the stored
		// OnlineCoopScore value.
		this.DeactivatePlayers();
		if (this.isOnlineMultiplayerServer)
		{
			// Only the server starts enemy spawning and later SyncEnemies; the client receives
			// enemy state from it.
			this.StartSpawningEnemies();
		}
		this.DeactivateEnemies();
		this.ConfigureMuffins();
		bool newHighScore = this.PrepareToEnterDeathScreen();
		this.ShowPerkSelectionMenu();
		this.ShowHighScoreIfNecessary(newHighScore);
		if (this.isOnlineMultiplayerServer)
		{
			base.StopCoroutine("SyncEnemies");
			base.StartCoroutine("SyncEnemies");
		}
		GeneralPurposeVariables.CanReceiveCloudUpdates = true;
	}

	protected override bool PrepareToEnterDeathScreen()
	{
		// The co-op score is the shared maximum height, not a per-player muffin count.
		return base.IsAnewHighScore(this.maxHeightReached);
	}

	protected override IEnumerator SpawnMuffinCR()
	{
		// After a short delay, two muffins are placed: type 0 at the first spawn point and type 1
		// at the first of that point's next spawn points.
		yield return new WaitForSeconds(0.5f);
		MuffinSpawnPoint sp = this.GetFirstTimeValidMuffinSpawnPosition();
		int spawnIndexlocal = this.inst.muffinSpawnPositions.Items.IndexOf(sp);
		Vector3 vLocal = this.GetSpawnPoint(sp);
		sp = sp.nextMuffinSpawnPoints[0];
		int spawnIndexRemote = this.inst.muffinSpawnPositions.Items.IndexOf(sp);
		Vector3 vRemote = this.GetSpawnPoint(sp);
		// Pool indices are taken here so both peers spawn the same pooled objects.
		int muffinIndexLocal = this.inst.muffinPools[0].GetNextObject().PoolIndex;
		int muffinIndexRemote = this.inst.muffinPools[1].GetNextObject().PoolIndex;
		TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("SpawnMuffinGC", StringUtils.GetBytesFromParams(new object[]
		{
			0,
			muffinIndexLocal,
			vLocal.x,
			vLocal.y,
			vLocal.z,
			spawnIndexlocal
		}), true);
		TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("SpawnMuffinGC", StringUtils.GetBytesFromParams(new object[]
		{
			1,
			muffinIndexRemote,
			vRemote.x,
			vRemote.y,
			vRemote.z,
			spawnIndexRemote
		}), true);
		// The local spawn waits one network one-way delay so it appears at about the same time as
		// on the peer receiving the messages above.
		yield return new WaitForSeconds(this.networkLag.GetOneWayLagInSeconds());
		this.SpawnMuffinRPC(0, muffinIndexLocal, vLocal.x, vLocal.y, vLocal.z, spawnIndexlocal);
		this.SpawnMuffinRPC(1, muffinIndexRemote, vRemote.x, vRemote.y, vRemote.z, spawnIndexRemote);
		yield break;
	}

	protected override void AttachMuffinRadarDots()
	{
		// The server tracks muffin pool 0 on its radar and the client tracks pool 1.
		int muffinsOwner;
		if (this.isOnlineMultiplayerServer)
		{
			muffinsOwner = 0;
		}
		else
		{
			muffinsOwner = 1;
		}
		foreach (MuffinScript muffin in this.inst.muffinPools[muffinsOwner].Items)
		{
			this.gc.AttachRadarDotToTransform(muffin.transform, this.gc.muffinRadarDotTransform, this.gc.muffinRadarDot);
		}
	}

	protected override void RestoreTextMultiplayerText()
	{
		this.gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("WAITING_FOR_TEAMATE_TO_REVIVE"), true);
	}

	protected override void RestartLevel()
	{
		// Drops any half-collected pair so the new round does not spawn a leftover muffin.
		this.firstMuffinToSpawn = null;
		base.RestartLevel();
	}

	protected override IEnumerator ModuleSpawner()
	{
		while (base.gameObject.active)
		{
			// Runs every frame, but only acts once both players exist.
			if (this.playerControllers.Count == 2)
			{
				bool needToSpawnModuleP1 = false;
				bool needToSpawnModuleP2 = false;
				bool needToSpawnModuleM1 = false;
				bool needToSpawnModuleM2 = false;
				PlayerController pc = this.playerControllers[0];
				float currentModuleYPosition = this.gc.LevelModuleController.currentModule.transform.position.y;
				if (pc.HadFirstJumped)
				{
					if (pc.XForm.position.y > currentModuleYPosition)
					{
						needToSpawnModuleP1 = true;
					}
				}
				MuffinScript muffin = this.inst.GetMuffinForPlayerController(pc);
				if (!muffin.gameObject.active)
				{
					needToSpawnModuleM1 = true;
				}
				else if (muffin.transform.position.y > currentModuleYPosition)
				{
					needToSpawnModuleM1 = true;
				}
				pc = this.playerControllers[1];
				if (pc.HadFirstJumped)
				{
					if (pc.XForm.position.y > currentModuleYPosition)
					{
						needToSpawnModuleP2 = true;
					}
				}
				muffin = this.inst.GetMuffinForPlayerController(pc);
				if (!muffin.gameObject.active)
				{
					needToSpawnModuleM2 = true;
				}
				else if (muffin.transform.position.y > currentModuleYPosition)
				{
					needToSpawnModuleM2 = true;
				}
				// A new module spawns only when both players, after their first jump, are above
				// the current module's y and both muffins are inactive or above it. Example:
				// module at y 50, players at 55 and 52, both muffins hidden, so it spawns; if
				// either player has not jumped yet, it does not.
				if (needToSpawnModuleP1 && needToSpawnModuleP2 && needToSpawnModuleM1 && needToSpawnModuleM2)
				{
					this.SpawnLevelModule();
				}
			}
			yield return null;
		}
		yield break;
	}

	protected override IEnumerator SetHeights()
	{
		// Waits for both controllers before any height is tracked.
		while (this.playerControllers.Count < 2)
		{
			yield return null;
		}
		// Keeps all heights at zero until either player makes a first jump, then resets them once
		// more.
		while (!GamePlayController.Instance.playerController.HadFirstJumped && !this.RemotePlayerController.HadFirstJumped)
		{
			foreach (PlayerController pc in this.playerControllers)
			{
				this.heightReachedPerPlayer[pc] = 0f;
			}
			yield return null;
		}
		foreach (PlayerController pc in this.playerControllers)
		{
			this.heightReachedPerPlayer[pc] = 0f;
			DebugMuffin.LogSelneren("Resetting height");
		}
		this.UpdateInGameMuffinCount();
		while (base.gameObject.active)
		{
			foreach (PlayerController playerController in this.playerControllers)
			{
				if (playerController.HadFirstJumped)
				{
					// Height is measured from the shared starting height, and each player's value
					// only rises. Example: initialHeight 2 and y 14.5 give 12.5, recorded if above
					// that player's best.
					float height = playerController.XForm.position.y - MultiPlayerGCBeanstalk.initialHeight;
					if (height > this.heightReachedPerPlayer[playerController])
					{
						this.heightReachedPerPlayer[playerController] = height;
						if (this.maxHeightReached < height)
						{
							this.maxHeightReached = height;
						}
					}
				}
			}
			this.UpdateInGameMuffinCount();
			yield return null;
		}
		yield break;
	}

	public override void OnChangePlayerSpawnPosition(int i, Vector3 position)
	{
		GamePlayController.Instance.playerSpawnPositions.Items[i].transform.position = position;
	}

	protected void PlayerTouchedMuffin(MuffinScript aMuffin, PlayerController aPC, bool pickUpItsOwn)
	{
		// The touched muffin is hidden at once on this peer; the RPC below deactivates it again by
		// pool index on every peer.
		aMuffin.gameObject.SetActiveRecursively(false);
		MuffinSpawnPoint sp = this.GetValidMuffinSpawnPosition(aMuffin, pickUpItsOwn);
		// The new character is chosen for aPC, which is the dead owner when this pickup is a
		// revive.
		int charType = (int)base.GetNewRandomCharacterType(aPC);
		// The next pool index is always taken from pool 0, whatever the type of the touched
		// muffin.
		int poolIndex = this.inst.muffinPools[0].GetNextObject().PoolIndex;
		int newMuffinSpawnPointIndex = this.inst.muffinSpawnPositions.Items.IndexOf(sp);
		// Coordinates are sent as zeros; the respawn position comes from the spawn point index
		// instead.
		TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("PlayerTouchedMuffinGC", StringUtils.GetBytesFromParams(new object[]
		{
			aPC.PlayerID,
			aMuffin.PoolIndex,
			0f,
			0f,
			0f,
			poolIndex,
			charType,
			newMuffinSpawnPointIndex
		}), true);
		this.PlayerTouchedMuffinRPC(aPC.PlayerID, aMuffin.PoolIndex, 0f, 0f, 0f, poolIndex, charType, newMuffinSpawnPointIndex);
	}

	protected void LocalPlayerWithIDCollectedMuffin(int muffinType, int muffinIndex, float x, float y, float z, int muffinToDeactivate, int aPlayerID, int spawnPointIndex)
	{
		// muffinToDeactivate is a pool index inside the pool selected by muffinType.
		MuffinScript muffin = this.inst.muffinPools[muffinType][muffinToDeactivate];
		muffin.gameObject.SetActiveRecursively(false);
		// Pairs up collections: the first is only remembered. On the second, the server spawns
		// both muffins and the client just clears its record, because the server's SpawnMuffinGC
		// messages will place them.
		if (this.firstMuffinToSpawn == null)
		{
			this.firstMuffinToSpawn = new MultiPlayerCOOPGCBeanstalk.MuffinToSPawn(muffinType, this.inst.muffinSpawnPositions.Items[spawnPointIndex], spawnPointIndex);
		}
		else if (this.isOnlineMultiplayerServer)
		{
			base.StartCoroutine(this.SpawnNextMuffin(muffinType, muffinIndex, spawnPointIndex));
		}
		else
		{
			this.firstMuffinToSpawn = null;
		}
		PlayerController playerToIncrease = this.playerControllers[aPlayerID];
		// Counts the muffin for the player given by ID, which for a revive is the dead owner.
		this.muffinsPerPlayer[playerToIncrease]++;
		this.UpdateInGameMuffinCount();
	}

	protected IEnumerator SpawnNextMuffin(int muffinType, int muffinIndex, int spawnPointIndex)
	{
		// Needs firstMuffinToSpawn to be set; it supplies the first muffin's type, spawn point and
		// index, and is cleared once both are spawned.
		MuffinSpawnPoint msp = this.inst.muffinSpawnPositions.Items[spawnPointIndex];
		Vector3 firstMuffinPos = this.firstMuffinToSpawn.spawnPoint.transform.position;
		Vector3 secondMuffinPos = msp.transform.position;
		// Both messages carry the same pool index, muffinIndex, each used in its own muffin type's
		// pool.
		TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("SpawnMuffinGC", StringUtils.GetBytesFromParams(new object[]
		{
			this.firstMuffinToSpawn.muffinType,
			muffinIndex,
			firstMuffinPos.x,
			firstMuffinPos.y,
			firstMuffinPos.z,
			this.firstMuffinToSpawn.index
		}), true);
		TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("SpawnMuffinGC", StringUtils.GetBytesFromParams(new object[]
		{
			muffinType,
			muffinIndex,
			secondMuffinPos.x,
			secondMuffinPos.y,
			secondMuffinPos.z,
			spawnPointIndex
		}), true);
		// Like SpawnMuffinCR, waits one one-way delay so the server spawns at about the same time
		// as the client.
		yield return new WaitForSeconds(this.networkLag.GetOneWayLagInSeconds());
		this.inst.SpawnMuffin(this.firstMuffinToSpawn.muffinType, muffinIndex, firstMuffinPos.x, firstMuffinPos.y, firstMuffinPos.z, this.firstMuffinToSpawn.index);
		this.inst.SpawnMuffin(muffinType, muffinIndex, secondMuffinPos.x, secondMuffinPos.y, secondMuffinPos.z, spawnPointIndex);
		this.firstMuffinToSpawn = null;
		yield break;
	}

	protected override void ComputeScore()
	{
		// Co-op scoring is height-based, so this only sets the enemy spawner reset flag and zeroes
		// each player's muffin count.
		Instantiator.Instance.ResetEnemySpawner = true;
		foreach (PlayerController pc in this.playerControllers)
		{
			this.muffinsPerPlayer[pc] = 0;
		}
	}

	public override void UpdateInGameMuffinCount()
	{
		// Shows 0.0 m until both controllers exist; after that it shows the shared maximum height.
		if (this.playerControllers.Count < 2)
		{
			this.gc.inGameMuffinCount.SetText("0.0 m", true);
		}
		else
		{
			this.gc.inGameMuffinCount.SetText(this.maxHeightReached.ToString("0.0") + " m", true);
		}
	}

	private void ConfigureMuffins()
	{
		// Only the server starts configuration: it tells peers, then applies it itself. A client
		// applies it when ConfigureMuffinsGC arrives.
		if (this.isOnlineMultiplayerServer)
		{
			TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("ConfigureMuffinsGC", new byte[1], true);
			this.ConfigureMuffinsRPC();
		}
	}

	protected override void GoSolo(string aMessage)
	{
		// In solo play both muffins turn yellow.
		this.inst.SetMuffinColor(Color.yellow, 0);
		this.inst.SetMuffinColor(Color.yellow, 1);
		// Each side hides the first muffin of the other player's pool: the server hides pool 1 and
		// the client hides pool 0, the reverse of the pools tracked in AttachMuffinRadarDots.
		if (this.isOnlineMultiplayerServer)
		{
			DebugConsole.LogRenrania("Go Solo Server");
			this.inst.muffinPools[1][0].gameObject.SetActiveRecursively(false);
		}
		else
		{
			DebugMuffin.LogRenrania("Go Solo Client");
			this.inst.muffinPools[0][0].gameObject.SetActiveRecursively(false);
		}
		base.GoSolo(aMessage);
	}

	public MuffinSpawnPoint GetValidMuffinSpawnPosition(MuffinScript muffin, bool pickedUpItsOwn)
	{
		// While a collection is pending, the new point must differ from where that pending muffin
		// will spawn.
		if (this.firstMuffinToSpawn != null)
		{
			return muffin.SpawnPoint.GetNextSpawnPointDifferentFromOtherMuffinPosition(this.firstMuffinToSpawn.spawnPoint);
		}
		MuffinSpawnPoint otherMuffinSpawnPoint;
		// Otherwise the other muffin is avoided: for an own pickup it is the remote player's
		// muffin, for a revive (the touched muffin belongs to the remote player) it is the local
		// player's.
		if (pickedUpItsOwn)
		{
			otherMuffinSpawnPoint = this.inst.GetMuffinForPlayerController(this.RemotePlayerController).SpawnPoint;
		}
		else
		{
			otherMuffinSpawnPoint = this.inst.GetMuffinForPlayerController(this.LocalPlayerController).SpawnPoint;
		}
		return muffin.SpawnPoint.GetNextSpawnPointDifferentFromOtherMuffinPosition(otherMuffinSpawnPoint);
	}

	private PlayerController GetDeadPlayerController()
	{
		// Returns the first controller that is not alive, or controller 0 when all are alive.
		foreach (PlayerController playerController in this.playerControllers)
		{
			if (!playerController.Alive)
			{
				return playerController;
			}
		}
		return this.playerControllers[0];
	}

	public override List<ObjectPool<MuffinScript>> OnPopulateMuffinsPool(ObjectPool<MuffinScript> normalMuffins, ObjectPool<MuffinScript> silverMuffins, ObjectPool<MuffinScript> goldMuffins)
	{
		// The order sets the pool indices used everywhere else: 0 is silver, 1 is gold and 2 is
		// normal.
		return new List<ObjectPool<MuffinScript>>
		{
			silverMuffins,
			goldMuffins,
			normalMuffins
		};
	}

	private Vector3 GetSpawnPoint(MuffinSpawnPoint sp)
	{
		// A unit-sphere point scaled by the radius with z dropped gives an offset in the x-y plane
		// no longer than the radius. Example: radius 2 could give (1.2, -1.0, 0) around the point.
		Vector3 randomVector = UnityEngine.Random.onUnitSphere * sp.spawnPointRadius;
		return sp.transform.position + new Vector3(randomVector.x, randomVector.y, 0f);
	}

	public MuffinSpawnPoint GetFirstTimeValidMuffinSpawnPosition()
	{
		// The first placement always starts at the first listed spawn point.
		return this.inst.muffinSpawnPositions.Items[0];
	}

	/// <summary>
	/// Record of a collected muffin waiting for its pair: muffin type, spawn point, and that
	/// point's index in muffinSpawnPositions.
	/// </summary>
	private class MuffinToSPawn
	{
		public int muffinType;

		public MuffinSpawnPoint spawnPoint;

		public int index;

		public MuffinToSPawn(int muffinType, MuffinSpawnPoint spawnPoint, int index)
		{
			this.muffinType = muffinType;
			this.spawnPoint = spawnPoint;
			this.index = index;
		}
	}
}
