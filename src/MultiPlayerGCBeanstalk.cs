/*
 * Runs a two-player online beanstalk round whose score is the greatest height each player climbs
 * above a fixed start, kept per player and as a shared maximum. Peers trade string-encoded byte
 * messages through TestGCWithRPC: each ...GC handler parses the bytes and calls the matching
 * ...RPC method, which the sender also calls directly so both devices apply the same change.
 * InitialWaitForPlayersToInitialize creates the players, then WaitToLoadPlayersCoroutine waits on
 * load and reset flags before starting the SetHeights and SyncPlayers coroutines. A round ends
 * when, after one death, a player is or goes above the dead player's height, or the second player
 * dies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class MultiPlayerGCBeanstalk : MultiPlayerGC
{
	/// <summary>
	/// Subtracted from a player's y position in SetHeights, so a player at y = 10.5915878 counts as
	/// 10.0 m.
	/// </summary>
	protected const float initialHeight = 0.5915878f;
	/// <summary>
	/// Greatest height any player has reached this round; raised by SetHeights, SetRemoteHeightRPC
	/// and PlayerDiedBSRPC and cleared in RestartLevel. ComputeScore gives the round win to whoever
	/// holds it.
	/// </summary>
	protected float maxHeightReached;
	/// <summary>
	/// Filled once per player in OnPlayerHasAwaken; the indexer lookups elsewhere throw
	/// KeyNotFoundException for a controller that never awoke.
	/// </summary>
	protected Dictionary<PlayerController,float> heightReachedPerPlayer = new Dictionary<PlayerController,float>();
	/// <summary>
	/// Set when the local player dies first and must wait; only then does ForceEnterDeathScreenGC
	/// act on the peer's death-screen message. Cleared in RestartLevel.
	/// </summary>
	protected bool waitingForOtherToFinish;
	/// <summary>
	/// Set once this device has reset its level modules; together with the inherited
	/// resetToInitialStateAckGC it gates SpawnTimeOut and WaitToLoadPlayersCoroutine, which clears
	/// both for the next round.
	/// </summary>
	bool resetToInitialState;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		// Replaces the dictionary from the field initializer, so each Awake starts with no player
		// entries.
		this.heightReachedPerPlayer = new Dictionary<PlayerController, float>();
	}
	

	/// <summary>
	/// Sets the Remote Height from a peer message
	/// </summary>
	/// <param name='bytes'>
	/// Serialized height.
	/// </param>
	public void SetRemoteHeightGC(byte[] bytes)
	{
		string[] strings = StringUtils.GetStringParamsFromBytes(bytes);
		
		// Invariant culture matches the sender's formatting, so "12.5" parses the same whatever
		// the device locale.
		this.SetRemoteHeightRPC(float.Parse(strings[0], CultureInfo.InvariantCulture));
	}
	

	/// <summary>
	/// Spawns a level module and tells the other peers which one was spawned
	/// </summary>
	public override void SpawnLevelModule()
	{
		// -1 lets the module controller choose; the returned index is sent so SpawnPlatformGC on
		// the peer spawns the same module.
		int index = this.gc.LevelModuleController.SpawnModule(-1);
		
		TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("SpawnPlatformGC", StringUtils.GetBytesFromString(index.ToString()), true);
	}

	/// <summary>
	/// Ons the player has awaken.
	/// </summary>
	/// <param name='aPlayerController'>
	/// A player controller.
	/// </param>
	public override void OnPlayerHasAwaken(PlayerController aPlayerController)
	{
		base.OnPlayerHasAwaken(aPlayerController);
		
		// Each player starts at 0 m; Dictionary.Add throws if the same controller awakes twice.
		this.heightReachedPerPlayer.Add(aPlayerController, 0f);
	}

	/// <summary>
	/// Sets the Remote Height
	/// </summary>
	/// <param name='height'>
	/// Height.
	/// </param>
	[RPC]
	public virtual void SetRemoteHeightRPC(float height)
	{
		// Mathf.Max keeps the larger value, so a stale report cannot lower the stored height:
		// stored 8.2 and received 7.9 stays 8.2.
		this.heightReachedPerPlayer[this.RemotePlayerController] = Mathf.Max(this.heightReachedPerPlayer[this.RemotePlayerController], height);
		
		this.UpdateInGameMuffinCount();
		
		// When someone has already died and the remote player passes the round maximum, the remote
		// player is deactivated and the round ends on this device.
		if (this.maxHeightReached < height)
		{
			this.maxHeightReached = height;
			
			if (this.deadPlayers > 0)
			{
				this.DeactivatePlayerRPC(this.RemotePlayerController.PlayerID);
				this.RemotePlayerController.DetonateEggsAndMines();

				this.ShowDeathScreen();
			}
		}
	}

	public override void OnPlayerDied(PlayerController aPC)
	{
		// Only the device that owns the player reports the death, with its height, so the peer
		// gets one report; the sender then applies it locally too.
		if (aPC.IsLocal)
		{
			TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("PlayerDiedBSGC", StringUtils.GetBytesFromParams(new object[] { aPC.PlayerID.ToString(), this.heightReachedPerPlayer[aPC].ToString(CultureInfo.InvariantCulture) }), true);
			this.PlayerDiedBSRPC(aPC.PlayerID, this.heightReachedPerPlayer[aPC]);
		}
	}

	public void PlayerDiedBSGC(byte[] bytes)
	{
		string[] strings = StringUtils.GetStringParamsFromBytes(bytes);

		// Fields arrive in the order OnPlayerDied packs them: player ID, then the
		// invariant-culture height.
		this.PlayerDiedBSRPC(int.Parse(strings[0]), float.Parse(strings[1], CultureInfo.InvariantCulture));
	}

	[RPC]
	protected virtual void PlayerDiedBSRPC(int aPlayerID, float heightReached)
	{
		DebugMuffin.LogSelneren("Players Dead: " + this.deadPlayers + " maxheight: " + this.maxHeightReached);
		// An ID outside the player list is ignored and the dead-player count is not raised.
		if (aPlayerID < 0 || aPlayerID >= this.playerControllers.Count)
		{
			return;
		}
		PlayerController pc = this.playerControllers[aPlayerID];
		// Only the dying local player stops syncing and the perk-button coroutine, loses its
		// muffin streak and sends achievements.
		if (pc.IsLocal)
		{
			this.StopCoroutine("SyncPlayers");
			gc.StopCoroutine("DisplayPerkButtonWhenSlowdownIsAvailableAgain");
			this.MuffinsGatheredWithoutEnemyKill = 0;
			
			this.StartCoroutine("SendAchievements");
		}

		this.loadedPlayers.Remove(pc);
		
		// A reported height can only raise the stored values, never lower them.
		if (this.heightReachedPerPlayer[pc] < heightReached)
		{
			this.heightReachedPerPlayer[pc] = heightReached;
			
			if (this.maxHeightReached < heightReached)
			{
				this.maxHeightReached = heightReached;
			}
		}
		
		
		// Dying below the maximum means the other player already climbed higher, so every player
		// is deactivated and the round ends: dead at 5.0 with a maximum of 7.0 ends it.
		if (this.heightReachedPerPlayer[pc] < this.maxHeightReached)
		{
			foreach (PlayerController p in this.playerControllers)
			{
				this.DeactivatePlayerRPC(p.PlayerID);
				p.DetonateEggsAndMines();
			}
			
			this.ShowDeathScreen();
		}
		else if (this.deadPlayers > 0)
		{
			this.ShowDeathScreen();
		}
		else
		{
			gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(true);
			if (!pc.IsLocal)
			{
				GeneralPurposeVariables.OtherPlayerDied = true;
				gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("OPPONENT_DIED") + "\n" + Language.Instance.GetText("GO_HIGHER_THAN_YOUR_OPPONENT"), true);
			}
			else
			{
				gc.currCamera.EnterPauseMenu(true); //this will lock the input from the player
				this.waitingForOtherToFinish = true; //lock input of local player
				gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("WAITING_FOR_OPPONENT_TO_FINISH_ROUND"), true);
			}
		}
		
		
		// Counted after the branches so they see the count before this death; 0 there means first
		// death.
		this.deadPlayers++;
		
		DebugMuffin.LogSelneren("Player Died!");
			
		pc.Deactivate();
		pc.DetonateEggsAndMines();
	}
	
	protected override void ShowDeathScreen()
	{
		base.ShowDeathScreen();
		
		// Sent after the base call; the peer's ForceEnterDeathScreenGC only acts if that peer is
		// waiting for this player.
		TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("ForceEnterDeathScreenGC", new byte[1], true); //force the other player die too
	}
	
	/// <summary>
	/// Shows the death screen without sending ForceEnterDeathScreenGC, so handling the peer's
	/// message does not echo it back.
	/// </summary>
	protected void ShowDeathScreenForRemotePlayer()
	{
		base.ShowDeathScreen();
	}

	public void ForceEnterDeathScreenGC(byte[] bytes)
	{
		// Only the player who died first and is waiting reacts; the remote player is then removed,
		// deactivated and counted as dead.
		if (this.waitingForOtherToFinish)
		{
			PlayerController pc = this.RemotePlayerController;
			
			this.loadedPlayers.Remove(pc);
			
			this.DeactivatePlayerRPC(pc.PlayerID);
			
			foreach (PlayerController p in this.playerControllers)
			{
				p.DetonateEggsAndMines();
			}
			
			this.ShowDeathScreenForRemotePlayer();
			
			this.deadPlayers ++;
			
			pc.Deactivate();
		}
	}
	
	
	/// <summary>
	/// Updates the muffin count.
	/// </summary>
	public override void UpdateInGameMuffinCount()
	{
		// With fewer than two players the remote player's entry is not read, and zeros are shown.
		if (this.playerControllers.Count < 2)
		{
			this.gc.inGameMuffinCount.SetText("0 m\n0 m", true);
		}
		else
		{
			// Local height on the first line, remote on the second, one decimal each, e.g. "12.3
			// m\n8.0 m".
			this.gc.inGameMuffinCount.SetText(this.heightReachedPerPlayer[this.gc.playerController].ToString("0.0") + " m\n" + 
				this.heightReachedPerPlayer[this.RemotePlayerController].ToString("0.0") + " m", true);
		}
	}
	
	protected override void ComputeScore()
	{
		bool isDraw = false;

		// Exact float comparison, so a draw needs identical heights.
		if (this.heightReachedPerPlayer[this.gc.playerController] == this.heightReachedPerPlayer[this.RemotePlayerController])
		{
			this.gc.popUpSystem.AddSimpleMessage(Language.Instance.GetText("DRAW"), this.OnGoingSoloDismiss, this.gc.popUpSystem.popupSimple, false);
			this.gc.popUpSystem.ShowAllMessages();
			
			isDraw = true;
		}
		else if (this.heightReachedPerPlayer[this.gc.playerController] > this.heightReachedPerPlayer[this.RemotePlayerController])
		{
			this.gc.popUpSystem.AddSimpleMessage(Language.Instance.GetText("YOU_WIN_THIS_BEANSTALK_ROUND"), this.OnGoingSoloDismiss, this.gc.popUpSystem.popupSimple, false);
			this.gc.popUpSystem.ShowAllMessages();
		}
		else
		{
			this.gc.popUpSystem.AddSimpleMessage(Language.Instance.GetText("YOU_LOST_THIS_BEANSTALK_ROUND"), this.OnGoingSoloDismiss, this.gc.popUpSystem.popupSimple, false);
			this.gc.popUpSystem.ShowAllMessages();
		}

		Instantiator.Instance.ResetEnemySpawner = true;
		
		foreach (PlayerController p in this.playerControllers)
		{
			// On a draw no one scores; otherwise any player whose height equals the maximum wins
			// the round. Reaching matchesNeededToWin shows the final popup, updates achievements
			// and the leaderboard for the local winner, and resets all win counts and the round
			// number to 1.
			if (isDraw == false && this.heightReachedPerPlayer[p] == this.maxHeightReached)
			{
				this.versusWins[p]++;
				
				if (this.versusWins[p] >= this.matchesNeededToWin)
				{
					string title;
					
					if (p.IsLocal)
					{
						title = Language.Instance.GetText("YOU_WIN");

						AchievementManager.AchConsecutiveVersusCheck(1);

						int totalVersusWins = AchievementManager.AchTotalVersusCheck(1);
						Achievements.PostLeaderboardResult(Achievements.Leaderboard.TotalOnlineVersusWins, totalVersusWins);
					}
					else
					{
						title = Language.Instance.GetText("YOU_LOSE");
						
						AchievementManager.AchConsecutiveVersusCheckReset();
					}
					
					this.gc.popUpSystem.AddPopupWithButtonsMessage(title, new EventHandler[] { this.OnRematchClicked, this.OnNewStageClicked, OnbuttonQuitYesPressed }
					, this.gc.popUpSystem.popupWithThreeButtons, this.gc.soundPop);
					
					this.gc.popUpSystem.ShowAllMessages();
					
					foreach (PlayerController pp in this.playerControllers)
					{
						this.versusWins[pp] = 0;
					}
					
					this.roundNumber = 1;
				}
			}
		}
	}
	
	protected override void LocalPlayerWithIDCollectedMuffin(int muffinType, int muffinIndex, float x, float y, float z, int muffinToDeactivate, int aPlayerID)
	{
		
		// In this mode a collected muffin is swapped out: the given one is deactivated and the
		// given type spawned at the given position; the player ID is not used.
		this.inst.DeactivateMuffin(muffinToDeactivate);
		this.inst.SpawnMuffin(muffinType, muffinIndex, x, y, z);
	}

	/// <summary>
	/// Restarts the level /// rematch
	/// </summary>
	protected override void RestartLevel()
	{
		base.RestartLevel();
		
		// Heights, the maximum and muffin counts are all zeroed so a rematch starts from 0 m, then
		// the display is redrawn.
		this.heightReached = 0f;
		
		
		
		this.maxHeightReached = 0f;
		this.maxCollectedMuffins = 0;
		
		foreach (PlayerController pc in this.playerControllers)
		{
			this.heightReachedPerPlayer[pc] = 0f;
			this.muffinsPerPlayer[pc] = 0;
		}

		this.UpdateInGameMuffinCount();
		
		this.waitingForOtherToFinish = false;
	}
	
	protected override IEnumerator InitPlayers ()
	{
		// The server resets its modules, spawns two, sends their indices so the peer builds the
		// same two, sends its ack and sets its own flag.
		if (this.isOnlineMultiplayerServer)
		{
			LevelModuleController.Instance.ResetToInitialState();
			
			int module1 = this.gc.LevelModuleController.SpawnModule(-1);
			int module2 = this.gc.LevelModuleController.SpawnModule(-1);
			
			TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("ResetToInitialStateGC", StringUtils.GetBytesFromParams(new object[] { module1, module2 }), true);
			TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("ResetToInitialStateAckGC", new byte[1], true);
			
			this.resetToInitialState = true;
		}
		
		// SpawnTimeOut has no time limit: it waits frame by frame until this device has reset and
		// the peer's ack has arrived.
		yield return this.StartCoroutine(this.SpawnTimeOut());
		
		foreach (PlayerController playerController in this.playerControllers)
		{
			// The remote player's synced proxy is moved to the spawn point for its ID.
			if (this.networkPlayerSyncGCForRemotePlayer && !playerController.IsLocal)
			{
				Vector3 txyz = this.gc.playerSpawnPositions[playerController.PlayerID].position;
				this.networkPlayerSyncGCForRemotePlayer.ResetPosition(txyz);
			}
		}
		
		if (this.isOnlineMultiplayerServer)
		{	
			// Only the server spawns new modules, once the first ones stand on both devices; clients follow through SpawnPlatformGC messages.
			this.StopCoroutine("ModuleSpawner");
			this.StartCoroutine("ModuleSpawner");
			foreach (PlayerController playerController in this.playerControllers)
			{
				// Each activation and, after WaitToActivatePlayersCoroutine, each initialisation
				// is sent to peers and then applied locally; the client only waits.
				TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("ActivatePlayerGC", StringUtils.GetBytesFromString(playerController.PlayerID.ToString()), true);
				this.ActivatePlayerRPC(playerController.PlayerID);
			}
			
			yield return this.StartCoroutine(this.WaitToActivatePlayersCoroutine());
			
			foreach (PlayerController playerController in this.playerControllers)
			{
				TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("InitPlayerGC", StringUtils.GetBytesFromString(playerController.PlayerID.ToString()), true);
				this.InitPlayerRPC(playerController.PlayerID);
			}
		}
		else
		{
			yield return this.StartCoroutine(this.WaitToActivatePlayersCoroutine());
		}
	}
	
	private IEnumerator SpawnTimeOut()
	{
		// Ends once both flags are true.
		while (!this.resetToInitialStateAckGC || !this.resetToInitialState)
		{
			DebugMuffin.LogSelneren("Waiting for modules");
			yield return null;
		}
	}
	
	protected override IEnumerator WaitToLoadPlayersCoroutine()
	{
		yield return this.StartCoroutine(this.ShowRoundNumber());
		
		// Waits for load and load-ack from the peer plus both reset flags, then clears all four so
		// the next round must set them again.
		while (!this.otherPlayerHasLoaded || !this.otherPlayerHasLoadedAck || !this.resetToInitialState || !this.resetToInitialStateAckGC)
		{
			yield return null;
		}
		
		this.otherPlayerHasLoaded = false;
		this.otherPlayerHasLoadedAck = false;
		this.resetToInitialStateAckGC = false;
		this.resetToInitialState = false;
		
		this.StartSpawningMuffins();
		
		if (this.networkPlayerSyncGCForRemotePlayer)
		{
			this.networkPlayerSyncGCForRemotePlayer.enabled = true;
			this.networkPlayerSyncGCForRemotePlayer.SyncPosition = true;
		}
		
		// Stopping before starting keeps a single running instance of each named coroutine across
		// rounds.
		this.StopCoroutine("SetHeights");
		this.StartCoroutine("SetHeights");
		
		this.StopCoroutine("SyncPlayers");
		this.StartCoroutine("SyncPlayers");
		
		TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("OtherPlayerReadyToSpawnEnemiesGC", new byte[1], true);
	}
	
	
	protected override IEnumerator InitialWaitForPlayersToInitialize()
	{
		if (this.gc.LoadingScreenObject)
		{
			this.gc.LoadingScreenObject.ShowWaitingForOtherPlayers();
			this.gc.LoadingScreenObject.StartCoroutine("ShowForceDisconnect");
		}
		
		yield return this.StartCoroutine(this.WaitToLoadLevel());
		
		this.CreatePlayer(this.gc.playerController);
		this.CreateRemotePlayer();
		
		this.gc.SetPrefsForLocalUnlockedCharacters();
		this.InitializePlayerIndependentStuff();
		
		// Both flags are set here so the first WaitToLoadPlayersCoroutine does not wait for a
		// module reset message.
		this.resetToInitialState = true;
		this.resetToInitialStateAckGC = true;
		
		yield return this.StartCoroutine(this.WaitToLoadPlayersCoroutine());
		this.SetCharacterProperties();
		
		this.SortPlayers();
		
		this.SetPlayersAura();

		this.InitializePerks();
		
		// Without a loading screen the level is started directly.
		if (this.gc.LoadingScreenObject)
		{		
			this.gc.LoadingScreenObject.LevelWasLoaded(true);
		}
		else
		{	
			DebugMuffin.LogWarning("no loading screen found");
			this.ReadyToStartLevel();
		}
	}
	
	protected virtual IEnumerator ModuleSpawner()
	{
		// Each frame, for each player who has jumped and is above the spawn height but below the
		// first active muffin, the server spawns and broadcasts a module. With no active muffin
		// that bound is y = 0.
		while (this.gameObject.active)
		{
			foreach (PlayerController pc in this.playerControllers)
			{
				if (pc.HadFirstJumped)
				{
					if(pc.XForm.position.y > this.gc.LevelModuleController.SpawnHeight)
					{
						if(pc.XForm.position.y < this.GetActiveMuffinPos().y) 
						{
							this.SpawnLevelModule();
						}
					}
				}
			}

	    	yield return null;
		}
	}
	
	protected virtual IEnumerator SetHeights ()
	{

		// Waits until both players exist, since the loops below read both entries.
		while (this.playerControllers.Count < 2)
		{
			yield return null;
		}
		
		// Runs while neither player has jumped, zeroing heights so movement before the first jump
		// is not counted.
		while (!GamePlayController.Instance.playerController.HadFirstJumped && !this.RemotePlayerController.HadFirstJumped)
		{
			foreach (PlayerController pc in this.playerControllers)
			{
				this.heightReachedPerPlayer[pc] = 0f;
			}
			yield return null;
		}

		// One more reset once someone has jumped.
		foreach (PlayerController pc in this.playerControllers)
		{
			this.heightReachedPerPlayer[pc] = 0f;
			DebugMuffin.LogSelneren("Resetting height");
		}
		
		this.UpdateInGameMuffinCount();


		while (this.gameObject.active)
		{
			foreach (PlayerController pc in this.playerControllers)
			{
				if (pc.HadFirstJumped)
				{

					// A player at y = 10.5915878 gives 10.0 m.
					float height = pc.XForm.position.y - MultiPlayerGCBeanstalk.initialHeight;

					if (height > this.heightReachedPerPlayer[pc])
					{						
						this.heightReachedPerPlayer[pc] = height;
						
						if (this.maxHeightReached < height)
						{
							this.maxHeightReached = height;
							// After a death, a climber passing the maximum wins the round: the
							// local owner sends its height to the peer, then both players' devices
							// deactivate the climber, send DeactivatePlayerGC and show the death
							// screen.
							if (this.deadPlayers > 0)
							{	
								if (pc.IsLocal)
								{
									TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("SetRemoteHeightGC", StringUtils.GetBytesFromString(this.heightReachedPerPlayer[pc].ToString(CultureInfo.InvariantCulture)), true); //set RemoteHeightOnTheOtherClient	
									DebugMuffin.LogSelneren("Deactivating player because it reached higher than the other dead player");
								}
								
								//deactivates the player and Ack to the other player
								this.DeactivatePlayerRPC(pc.PlayerID);
								TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes(
									"DeactivatePlayerGC",
									StringUtils.GetBytesFromString(pc.PlayerID.ToString()),
									true
									);
								this.ShowDeathScreen();
							}
						}
					}
				}
			}
			
			// Checked each frame so the alert starts and stops as positions change.
			if (this.IsPlayerInSuddenDeathZone())
			{
				this.gc.LevelModuleController.StartSuddenDeathAlert();
			}
			else
			{
				this.gc.LevelModuleController.StopSuddenDeathAlert();
			}
			
			this.UpdateInGameMuffinCount();
			
			yield return null;
		}
	}
	
	public override void OnPlayerFallThroughHole(PlayerController aPlayerController, Vector3 respawnPosition)
	{
		// Only the owning device counts the achievement and broadcasts the kill, then applies it
		// locally.
		if (aPlayerController.IsLocal)
		{
			AchievementManager.AchFeltInFireCheck(1);
			
			TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("StartKillPlayerGC", new byte[1], true);
			aPlayerController.StartKillPlayerRPC();
		}
	}
	
	/// <summary>
	/// Returns the first active normal muffin in pool order, or Vector3.zero when none is active.
	/// </summary>
	private Vector3 GetActiveMuffinPos()
	{
		foreach (MuffinScript mfs in Instantiator.Instance.normalMuffins.Items)
		{
			if (mfs.gameObject.active)
			{
				return mfs.transform.position;
			}
		}
		
		return Vector3.zero;
	}
	
	public void ResetToInitialStateAckGC(byte[] bytes)
	{
		this.resetToInitialStateAckGC = true;
	}
	
	public void ResetToInitialStateGC(byte[] bytes)
	{
		string[] strings = StringUtils.GetStringParamsFromBytes(bytes);
		
		// Module indices arrive in the order InitPlayers packs them.
		int m1 = int.Parse(strings[0]);
		int m2 = int.Parse(strings[1]);
		
		this.ResetToInitialStateRPC(m1, m2);
	}
	
	public void SpawnPlatformGC(byte[] bytes)
	{
		string[] strings = StringUtils.GetStringParamsFromBytes(bytes);
		
		this.SpawnPlatformRPC(int.Parse(strings[0]));
	}
	
	[RPC]
	private void ResetToInitialStateRPC(int m1, int m2)
	{
		// Sets this device's flag, rebuilds the same two modules the server spawned, and acks back
		// so the server's SpawnTimeOut can end.
		this.resetToInitialState = true;
		
		this.gc.LevelModuleController.ResetToInitialState();
		
		this.gc.LevelModuleController.SpawnModule(m1);
		this.gc.LevelModuleController.SpawnModule(m2);
		
		TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("ResetToInitialStateAckGC", new byte[1], true);
	}
	
	[RPC]
	public void SpawnPlatformRPC(int moduleIndex)
	{
		DebugMuffin.LogSelneren("Msg received to spawn platform: " + moduleIndex);
		
		this.gc.LevelModuleController.SpawnModule(moduleIndex);
	}
	
	
	protected override void ShowHighScoreIfNecessary(bool newHighScore)
	{
		if (newHighScore)
		{
			// Reads the same key IsAnewHighScore writes, so the stored value shown is the record
			// just saved.
			int starsToShow = DifficultyManager.StarsToShowBasedOnLevelHighscore(GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2, PrefsWriter.GetValueCSPM<int>("LevelHighScore_" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2), 0));

			this.gc.popUpSystem.AddHighScoreMessage(
					starsToShow,
					Language.Instance.GetText("LEVEL_NAME_" + (this.gc.LEVEL_ACTUALLY_LOADED - 2)) + " " + Language.Instance.GetText("LEVEL") + ":",
					PrefsWriter.GetValueCSPM<int>("LevelHighScore_" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2), 0).ToString("0.0"),
					this.OnPopUpHideOnClickClicked,
					GamePlayController.Instance.popUpSystem.popupHighScore,
					this.gc.popUpSystem.soundAchivement
			);

			this.gc.popUpSystem.ShowAllMessages();
		}
	}
	
	protected override bool PrepareToEnterDeathScreen()
	{
		// Only the local player's height is checked; the call also saves and posts a new record.
		bool newHighScore = this.IsAnewHighScore(this.heightReachedPerPlayer[this.gc.playerController]);

		return newHighScore;
	}
	
	protected bool IsAnewHighScore(float height)
	{
		// Records are stored as whole numbers and the height is floored: 12.9 against a stored 12
		// is no record, 13.1 saves 13.
		float currentHighScore = PrefsWriter.GetValueCSPM<int>("LevelHighScore_" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2), 0);

		if (Mathf.FloorToInt(height) > currentHighScore)
		{
			currentHighScore = height;
			Achievements.PostLeaderboardResult(Achievements.Leaderboard.TotalMuffinsOnLevelBeanstalk, Mathf.FloorToInt(height));
			
			PrefsWriter.SetValueCSPM<int>("LevelHighScore_" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2), Mathf.FloorToInt(height));
			
			return true;
		}
		return false;
	}
	
	public override bool IsPlayerInSuddenDeathZone()
	{
		// Only applies while the local player lives and the opponent has not died.
		if (this.gc.playerController.Alive && !GeneralPurposeVariables.OtherPlayerDied)
		{
			LevelModule prev = this.gc.LevelModuleController.prevModule;
			
			LevelModule curr = this.gc.LevelModuleController.currentModule;
			
			// True when the remote player is above the current module, the local player is below
			// the previous one, and more than two platforms exist.
			if (this.RemotePlayerController.transform.position.y > curr.transform.position.y)
			{
				if ((this.gc.playerController.XForm.position.y < prev.transform.position.y) && (this.gc.LevelModuleController.PlatformCount > 2))
				{
					
					return true;
					
				}
			}
			
			return false;
		}
		else
		{ 
			return false; 
		}
	}
}
