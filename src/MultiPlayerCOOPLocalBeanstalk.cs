/*
 * Runs a two-player local co-op game on the beanstalk level, built on the versus mode it extends,
 * with both networked peers kept in step through RPCs. The server makes the spawning and
 * muffin-setup decisions and sends them with RPCMode.All, so each peer runs the same handler. Each
 * player owns one muffin pool. A pickup goes from OnPlayerTouchedMuffin to PlayerTouchedMuffinRPC
 * and then to LocalPlayerWithIDCollectedMuffin, which respawns muffins only in pairs through
 * firstMuffinToSpawn. After the first death the game waits for a revive, and after the second it
 * shows the death screen. The score is the greatest height either player has reached, saved per
 * level in prefs.
 */
using UnityEngine;
using System.Collections;
using System;

public class MultiPlayerCOOPLocalBeanstalk : MultiPlayerVersusBeanstalk {

	/// <summary>
	/// Cache filled lazily by the LocalPlayerController getter.
	/// </summary>
	private PlayerController localPlayerController;

	/// <summary>
	/// Holds the first pickup of a pair until the second one arrives; null means nothing is
	/// pending. RestartLevel clears it.
	/// </summary>
	private MuffinToSPawn firstMuffinToSpawn = null;

	/// <summary>
	/// A hidden muffin waiting for its partner: its pool index as muffinType, its spawn point, and
	/// that point's index in muffinSpawnPositions.
	/// </summary>
	private class MuffinToSPawn{
		public int muffinType;
		public MuffinSpawnPoint spawnPoint;
		public int index;

		public MuffinToSPawn(int muffinType,MuffinSpawnPoint spawnPoint,int index) {
			this.muffinType = muffinType;
			this.spawnPoint = spawnPoint;
			this.index = index;
		}
	}

	/// <summary>
	/// The server's SpawnFirstMuffin sends this to all peers, so each peer places the muffin itself
	/// through inst.SpawnMuffin.
	/// </summary>
	[RPC]
	public override void SpawnMuffinRPC(int muffinType,int muffinIndex,float x,float y,float z,int spawnPointIndex) {
		inst.SpawnMuffin(muffinType,muffinIndex,x,y,z,spawnPointIndex);
	}

	/// <summary>
	/// Sets newDiedMethodCalled so that a later PlayerDiedRPC for the same player skips its
	/// duplicate handling. Unlike that method, this one also records the height reached.
	/// </summary>
	[RPC]
	protected override void PlayerDiedBSRPC(int aPlayerID, float heightReached) {
		PlayerController pController = playerControllers[aPlayerID];

		newDiedMethodCalled[pController] = true;

		if(!pController.IsRemote) {
			gc.StopCoroutine("DisplayPerkButtonWhenSlowdownIsAvailableAgain");
			MuffinsGatheredWithoutEnemyKill = 0;
			StartCoroutine("SendAchievements");
		}

		loadedPlayers.Remove(pController);

		// Heights only rise. For example, a stored 12.0 and an incoming 15.5 make both the
		// player's value and, if it was lower, maxHeightReached 15.5.
		if(heightReachedPerPlayer[pController] < heightReached) {
			heightReachedPerPlayer[pController] = heightReached;
			
			if(maxHeightReached < heightReached) {
				maxHeightReached = heightReached;
			}
		}

		// deadPlayers is checked before it is incremented. At 0 this is the first death and a
		// notice is shown. At 1 both players are down and the death screen follows.
		if(deadPlayers > 0) {
			ShowDeathScreen();
		} else {
			gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(true);
			// If the remote player died, the local player is told to pick up the teammate's
			// muffin. If the local player died, the pause menu opens with a waiting notice.
			if(pController.IsRemote) {
				GeneralPurposeVariables.OtherPlayerDied = true;
				gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("TEAMMATE_DIED") + "\n" + Language.Instance.GetText("PICK_UP_HIS_MUFFIN_TO_REVIVE_HIM"));
			} else {
				gc.currCamera.EnterPauseMenu(true);
				gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("WAITING_FOR_TEAMATE_TO_REVIVE"));
			}
		}

		deadPlayers++;

		pController.Deactivate();
		pController.DetonateEggsAndMines();
	}

	/// <summary>
	/// Alive is cleared even when the rest is skipped, because GetDeadPlayerController finds the
	/// player to revive by it. The remaining steps repeat PlayerDiedBSRPC only for a player it did
	/// not already handle.
	/// </summary>
	[RPC]
	protected override void PlayerDiedRPC(int aPlayerID) {
		PlayerController pController = playerControllers[aPlayerID];
		pController.Alive = false;

		if(!newDiedMethodCalled[pController]) {
			if(!pController.IsRemote) {
				gc.StopCoroutine("DisplayPerkButtonWhenSlowdownIsAvailableAgain");
				MuffinsGatheredWithoutEnemyKill = 0;
				StartCoroutine("SendAchievements");
			}
			
			loadedPlayers.Remove(pController);
			
			if(deadPlayers > 0) {
				ShowDeathScreen();
			} else {
				gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(true);
				if(pController.IsRemote) {
					GeneralPurposeVariables.OtherPlayerDied = true;
					gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("TEAMMATE_DIED") + "\n" + Language.Instance.GetText("PICK_UP_HIS_MUFFIN_TO_REVIVE_HIM"));
				} else {
					gc.currCamera.EnterPauseMenu(true);
					gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("WAITING_FOR_TEAMATE_TO_REVIVE"));
				}
			}
			
			deadPlayers++;
			
			pController.Deactivate();
			pController.DetonateEggsAndMines();
		}
	}

	/// <summary>
	/// Runs on every peer. pID is the muffin owner's ID, which is the dead teammate's on a revive.
	/// mID is the touched muffin's pool index, newMID is the next pooled index, and newCharacter is
	/// the character to switch to.
	/// </summary>
	[RPC]
	protected void PlayerTouchedMuffinRPC(int pID,int mID,float x,float y,float z,int newMID,int newCharacter,int spawnPointIndex) {
		PlayerController pController = playerControllers[pID];
		MuffinScript muffinThatWasTouched = inst.GetMuffinForPlayerController(pController);

		if(gc.Diablo) {
			gc.Diablo.OneMuffinWasPicked();
		}

		AudioUtils.PlaySoundClip(pController.AudioSource,pController.transformSound);

		// A Bull keeps its form. The new character is stored as the one to return to, and the
		// local player sees that character's name as floating text.
		if(pController.CurrentPlayerType.PlayerCharacterType == PlayerType.CharacterType.Bull) {
			((Bull)pController.CurrentPlayerType).PreviousPlayerCharacterType = (PlayerType.CharacterType)newCharacter;

			if(!pController.IsRemote) {
				Instantiator.Instance.SpawnFloatingText(muffinThatWasTouched.transform.position + Vector3.up*2,Language.Instance.GetText("CHARACTER_NAME_"+newCharacter));
			}
		} else {
			pController.ChangeWeaponRPC(newCharacter);
		}

		if(!pController.IsRemote && pController.characters[newCharacter].soundAppear != null) {
			VoiceManager.PlayLadyTaunt(pController.AudioSource,pController.characters[newCharacter].soundAppear);
		}

		// Rewards such as score text, 30 XP and the muffin count apply only on the peer that owns
		// this player.
		if(!pController.IsRemote) {
			Instantiator.Instance.SpawnScoreText(muffinThatWasTouched.transform.position,30);
			if(FirstMuffin()) {
				AchievementManager.AchFirstMuffinVersusCheck();
			}
			xpGathered += 30;
			muffinsGathered++;
			gc.inGameMuffinIcon.PunchScale(Vector3.one*0.06f,1f,0);
		}

		// newMID is passed as the index to spawn and mID as the muffin to hide, so argument order
		// matters here.
		LocalPlayerWithIDCollectedMuffin(inst.GetMuffinTypeForPlayerController(pController),newMID,x,y,z,mID,pController.PlayerID,spawnPointIndex);

		if(!pController.IsRemote) {
			CheckIfUnlockOccured();
		}
	}

	/// <summary>
	/// Resets deadPlayers and turns group 30 traffic back on, which ReadyToStartLevel turned off.
	/// It then places the dead player at its spawn position and reactivates it. A revived local
	/// player gets music, pause menu, perks and GUI set up again. A revived remote player has
	/// position sync paused until WaitToTouchGround, and the notice is hidden. God mode starts
	/// last.
	/// </summary>
	[RPC]
	private void ReviveDeadPlayerRPC() {
		deadPlayers = 0;

		Network.SetReceivingEnabled(MultiPlayerVersus.OtherNetworkPlayer,30, true);
		Network.SetSendingEnabled(30, true);

		// If no controller has Alive false, the lookup falls back to player 0.
		PlayerController pController = GetDeadPlayerController();
		int pIndex = pController.PlayerID;

		playerControllers[pIndex].SetPosition(gc.playerSpawnPositions[pIndex].position);
		playerControllers[pIndex].ActivateGO();

		if(!pController.IsRemote) {
			InitializeMusicManager();
			InitializePauseMenuController();
			InitializePerks();
		}

		if(pController.IsRemote) {
			GeneralPurposeVariables.OtherPlayerDied = false;
			remoteNetworkPlayerSync.SyncPosition = false;
			StartCoroutine(WaitToTouchGround(pController));
			gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(false);
		}

		pController.ClearParticles();

		pController.ShowAndSpawn();

		if(!pController.IsRemote) {
			ShowGamePlayGui();
		}

		GodModeTimerRPC(pIndex);
	}

	/// <summary>
	/// Pool 0 goes to player 0 and pool 1 to player 1. The red and blue colours are swapped between
	/// server and client.
	/// </summary>
	[RPC]
	private void ConfigureMuffinsRPC() {
		inst.SetMuffinOwner(playerControllers[0],0);
		inst.SetMuffinOwner(playerControllers[1],1);

		if(Network.isServer) {
			inst.SetMuffinColor(Color.red,0);
			inst.SetMuffinColor(Color.blue,1);
		} else {
			inst.SetMuffinColor(Color.blue,0);
			inst.SetMuffinColor(Color.red,1);
		}
	}

	/// <summary>
	/// The key joins "LocalCoopScore" with the level number, for example "LocalCoopScore3". A
	/// stored 40 and a score of 41.6 store 42. The high score is saved as an int but shown with the
	/// "0.0" format.
	/// </summary>
	[RPC]
	protected void SetScoreRPC(int aPlayerID,float aScore) {
		string highScoreKey = "LocalCoopScore"+PrefsWriter.GetValue<int>("LevelToLoad",0);
		if(PrefsWriter.GetValue<int>(highScoreKey,0) < aScore) {
			PrefsWriter.SetValue<int>(highScoreKey,Mathf.RoundToInt(aScore));
		}
		
		gc.pauseMenuController.currentScore.SetText(Language.Instance.GetText("SCORE")+" "+aScore.ToString("0.0") + "   " + Language.Instance.GetText("HIGH_SCORE")+" "+PrefsWriter.GetValue<int>(highScoreKey,0).ToString("0.0"));
	}

	/// <summary>
	/// Only touches by the local player are handled, since each peer handles its own player.
	/// Touching your own muffin broadcasts a pickup. A teammate's muffin counts only while that
	/// teammate is dead: the pickup is credited to the owner and triggers a revive except on the
	/// Christmas level. Touching a living teammate's muffin does nothing.
	/// </summary>
	public override void OnPlayerTouchedMuffin(PlayerController aPC,MuffinScript aMuffin) {

		if(!aPC.IsRemote) {

			if(aMuffin.Owner==aPC) {

				// The muffin is hidden before the new spawn point is chosen.
				aMuffin.gameObject.SetActiveRecursively(false);

				MuffinSpawnPoint msp = GetValidMuffinSpawnPosition(aMuffin,true);
				int newRandomCharacter = (int)GetNewRandomCharacterType(aPC);

				NView.RPC("PlayerTouchedMuffinRPC",RPCMode.All,aPC.PlayerID,aMuffin.PoolIndex,0f,0f,0f,inst.muffinPools[0].GetNextObject().PoolIndex,newRandomCharacter,inst.muffinSpawnPositions.Items.IndexOf(msp));
			} else {
				if(!aMuffin.Owner.Alive) {
					aMuffin.gameObject.SetActiveRecursively(false);

					MuffinSpawnPoint msp = GetValidMuffinSpawnPosition(aMuffin,false);
					int newRandomCharacter = (int)GetNewRandomCharacterType(aPC);

					NView.RPC("PlayerTouchedMuffinRPC",RPCMode.All,aMuffin.Owner.PlayerID,aMuffin.PoolIndex,0f,0f,0f,inst.muffinPools[0].GetNextObject().PoolIndex,newRandomCharacter,inst.muffinSpawnPositions.Items.IndexOf(msp));
					if(!gc.ChristmasLevelLoaded) {
						NView.RPC("ReviveDeadPlayerRPC",RPCMode.All);
					}
				}
			}
		}
	}

	/// <summary>
	/// The server sends its maxHeightReached to the others before each peer broadcasts that it is
	/// ready. If the RPC throws, for example because the network view is gone, the error is logged
	/// and the local reset still runs.
	/// </summary>
	public override void OnButtonRestartPressed() {
		deadPlayers = 0;

		try {
			if(Network.isServer) {
				NView.RPC("SetScoreRPC",RPCMode.Others,0,maxHeightReached);
			}

			NView.RPC("ThisPlayerIsReadyToRestartRPC",RPCMode.All,gc.playerController.PlayerID);
		} catch(Exception) {
			DebugMuffin.LogWarning("Network view has already beed destroyed. Could not rematch. I'm goin solo...");
		}

		foreach(PlayerController pc in playerControllers) {
			heightReachedPerPlayer[pc] = 0f;
		}

		gc.pauseMenuController.buttonLevelUpCharacters.gameObject.SetActiveRecursively(false);
		gc.pauseMenuController.buttonLevelSelect.gameObject.SetActiveRecursively(false);
		gc.pauseMenuController.notificationBadge.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Registers controllers in the order they awake. Only the remote player gets a radar dot. The
	/// per-player tables start at zero and false.
	/// </summary>
	public override void OnPlayerHasAwaken(PlayerController aPlayerController) {
		playerControllers.Add(aPlayerController);

		if(aPlayerController.IsRemote) {
			playerRadarDots.Add(gc.AttachRadarDotToTransform(aPlayerController.transform,gc.playerRadarDotTransform,gc.playerRadarDot));
		}

		heightReachedPerPlayer.Add(aPlayerController,0f);
		muffinsPerPlayer.Add(aPlayerController,0);
		newDiedMethodCalled.Add(aPlayerController,false);
	}

	/// <summary>
	/// Stopping SendPlayerPrefs before starting it keeps only one copy running.
	/// </summary>
	public override void ShowPerkSelectionMenu() {
		StopCoroutine("SendPlayerPrefs");
		StartCoroutine("SendPlayerPrefs");

		gc.currCamera.EnterPauseMenu(true);
		gc.pauseMenuController.pauseCamera.enabled = true;
		gc.pauseMenuController.XpSet(xpGathered);

		gc.ShowGamePlayGUI(false);

		InitializeMusicManager();

		gc.pauseMenuController.ShowPerkSelectionMenu();


		// SCORE AREA

		string highScoreKey = "LocalCoopScore"+PrefsWriter.GetValue<int>("LevelToLoad",0);
		// maxHeightReached is saved as the level's high score only when it beats the stored int.
		if(PrefsWriter.GetValue<int>(highScoreKey,0) < maxHeightReached) {
			PrefsWriter.SetValue<int>(highScoreKey,Mathf.RoundToInt(maxHeightReached));
		}

		gc.ResetToInitialPlayerSpawnPosition();

		gc.pauseMenuController.scorePlayerRed.transform.parent.gameObject.SetActiveRecursively(false);

		gc.pauseMenuController.currentScore.SetText(Language.Instance.GetText("SCORE") + " " +maxHeightReached.ToString("0.0") + "   " + Language.Instance.GetText("HIGH_SCORE") + " "+PrefsWriter.GetValue<int>(highScoreKey,0).ToString("0.0"));

		gc.pauseMenuController.playerLevelText.transform.localPosition = gc.pauseMenuController.playerLevelTextPositionInMultiplayer.localPosition;

		// SCORE AREA

	}

	/// <summary>
	/// Scans all controllers without stopping early, so the last non-remote one wins. If none is
	/// found it stays null and the scan runs again on the next access.
	/// </summary>
	private PlayerController LocalPlayerController {
		get {
			if(localPlayerController==null) {
				foreach(PlayerController pController in playerControllers) {
					if(!pController.IsRemote) {
						localPlayerController = pController;
					}
				}
			}
			return localPlayerController;
		}
	}

	/// <summary>
	/// Group 30 send and receive stay off until ReviveDeadPlayerRPC turns them on. Only the server
	/// deactivates players and starts and deactivates enemies.
	/// </summary>
	public override void ReadyToStartLevel() {
		if(gc.TutorialGUIManager) {
			gc.TutorialGUIManager.DeactivateAndDestroy();
		}

		Network.SetReceivingEnabled(MultiPlayerVersus.OtherNetworkPlayer,30, false);
		Network.SetSendingEnabled(30, false);
		
		if(Network.isServer) {
			DeactivatePlayers();
			StartSpawningEnemies();
			DeactivateEnemies();
		}

		ConfigureMuffins();

		
		// The high-score flag is computed before ShowPerkSelectionMenu, which writes
		// maxHeightReached into the LocalCoopScore prefs key.
		bool newHighScore = PrepareToEnterDeathScreen();
		ShowPerkSelectionMenu();
		ShowHighScoreIfNecessary(newHighScore);
		GeneralPurposeVariables.CanReceiveCloudUpdates = true;
	}

	protected override bool PrepareToEnterDeathScreen() {
		return IsAnewHighScore(maxHeightReached);
	}

	/// <summary>
	/// Server only. After 0.5 s it spawns the type 0 muffin at spawn point 0 and the type 1 muffin
	/// at that point's first next point, each with a random offset.
	/// </summary>
	protected override IEnumerator SpawnFirstMuffin() {
		if(Network.isServer) {
			yield return new WaitForSeconds(.5f);

			MuffinSpawnPoint firstMuffinSpawnPoint = GetFirstTimeValidMuffinSpawnPosition();

			Vector3 spawnPoint = GetSpawnPoint(firstMuffinSpawnPoint);
			NView.RPC("SpawnMuffinRPC",RPCMode.All,0,inst.muffinPools[0].GetNextObject().PoolIndex,spawnPoint.x,spawnPoint.y,spawnPoint.z,inst.muffinSpawnPositions.Items.IndexOf(firstMuffinSpawnPoint));
			firstMuffinSpawnPoint = firstMuffinSpawnPoint.nextMuffinSpawnPoints[0];
			spawnPoint = GetSpawnPoint(firstMuffinSpawnPoint);
			NView.RPC("SpawnMuffinRPC",RPCMode.All,1,inst.muffinPools[1].GetNextObject().PoolIndex,spawnPoint.x,spawnPoint.y,spawnPoint.z,inst.muffinSpawnPositions.Items.IndexOf(firstMuffinSpawnPoint));
		}
	}

	/// <summary>
	/// The z part of the random unit-sphere point is dropped, so the offset lies in the XY plane
	/// within the radius. For example, radius 2 and a sphere point of (0.6, 0, 0.8) give an offset
	/// of (1.2, 0, 0).
	/// </summary>
	private Vector3 GetSpawnPoint(MuffinSpawnPoint sp) {
		Vector3 randomPosition = UnityEngine.Random.onUnitSphere * sp.spawnPointRadius;

		return sp.transform.position + new Vector3(randomPosition.x,randomPosition.y,0);
	}

	/// <summary>
	/// The server attaches radar dots to the muffins in pool 0 and the client to those in pool 1.
	/// </summary>
	protected override void AttachMuffinRadarDots() {
		int muffinsOwner;
		if(Network.isServer)
			muffinsOwner = 0;
		else
		 	muffinsOwner = 1;

		foreach(MuffinScript m in inst.muffinPools[muffinsOwner].Items) {
			gc.AttachRadarDotToTransform(m.transform,gc.muffinRadarDotTransform,gc.muffinRadarDot);
		}
	}

	protected override void RestoreTextMultiplayerText() {
		gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("WAITING_FOR_TEAMATE_TO_REVIVE"));
	}

	protected override void RestartLevel() {
		// Drops a half-finished pair so it does not carry over into the new round.
		firstMuffinToSpawn = null;
		base.RestartLevel();
	}

	/// <summary>
	/// Two modules are spawned up front. After that, once both players are present, another module
	/// is added only when both players (after their first jump) and both muffins are above the
	/// current module. An inactive muffin counts as above it, and a player who has not yet jumped
	/// blocks spawning.
	/// </summary>
	protected override IEnumerator ModuleSpawner() {

		SpawnLevelModule();
		SpawnLevelModule();

		while(gameObject.active) {

			if(playerControllers.Count == 2) {

				bool needToSpawnModuleP1 = false;
				bool needToSpawnModuleP2 = false;
				bool needToSpawnModuleM1 = false;
				bool needToSpawnModuleM2 = false;

				PlayerController pc = playerControllers[0];
				float currentModuleYPosition = gc.LevelModuleController.currentModule.transform.position.y;

				if(pc.HadFirstJumped) {
					if(pc.XForm.position.y > currentModuleYPosition) {
						needToSpawnModuleP1 = true;
					}
				}

				MuffinScript muffin = inst.GetMuffinForPlayerController(pc);

				if(!muffin.gameObject.active) {
					needToSpawnModuleM1 = true;
				} else if(muffin.transform.position.y > currentModuleYPosition) {
					needToSpawnModuleM1 = true;
				}

				pc = playerControllers[1];

				if(pc.HadFirstJumped) {
					if(pc.XForm.position.y > currentModuleYPosition) {
						needToSpawnModuleP2 = true;
					}
				}

				muffin = inst.GetMuffinForPlayerController(pc);
				
				if(!muffin.gameObject.active) {
					needToSpawnModuleM2 = true;
				} else if(muffin.transform.position.y > currentModuleYPosition) {
					needToSpawnModuleM2 = true;
				}

				if(needToSpawnModuleP1 && needToSpawnModuleP2 && needToSpawnModuleM1 && needToSpawnModuleM2) {
					SpawnLevelModule();
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Resets the lives panel position and picks the muffin icon material by level, checking
	/// Christmas first, then beanstalk, then the default. The blue icon is hidden.
	/// </summary>
	public override void ShowGUI() {
		Transform parentHolder = gc.playerLivesUI[0].transform.parent;
		parentHolder.localPosition = gc.initialPlayerLivesParentPosition;

		if(gc.ChristmasLevelLoaded) {
			gc.inGameMuffinIcon.renderer.material = gc.muffinIconMaterials[3];
			gc.highscoreMuffinIcon.renderer.material = gc.muffinIconMaterials[3];
		} else if(gc.BeanStalkLevelLoaded) {
			gc.inGameMuffinIcon.renderer.material = gc.muffinIconMaterials[6]; //BEANSTALKLOKAL
			gc.highscoreMuffinIcon.renderer.material = gc.muffinIconMaterials[6]; //BEANSTALKLOKAL
		} else {
			gc.inGameMuffinIcon.renderer.material = gc.muffinIconMaterials[0];
			gc.highscoreMuffinIcon.renderer.material = gc.muffinIconMaterials[0];
		}

		gc.inGameMuffinIconBlue.active = false;
	}

	public override void OnChangePlayerSpawnPosition(int i,Vector3 position) {
		GamePlayController.Instance.playerSpawnPositions.Items[i].transform.position = position;
	}

	/// <summary>
	/// Flags the enemy spawner for reset and zeroes each player's muffin count.
	/// </summary>
	protected override void ComputeScore() {
		Instantiator.Instance.ResetEnemySpawner = true;

		foreach(PlayerController pc in playerControllers) {
			muffinsPerPlayer[pc] = 0;
		}
	}

	/// <summary>
	/// Shows "0.0 m" until both players are present. After that it shows maxHeightReached, for
	/// example 23.456 as "23.5 m".
	/// </summary>
	public override void UpdateInGameMuffinCount() {
		if(playerControllers.Count < 2) {
			gc.inGameMuffinCount.SetText("0.0 m");
		} else {
			gc.inGameMuffinCount.SetText(maxHeightReached.ToString("0.0")+" m");
		}
	}

	/// <summary>
	/// The same muffinIndex is used for both spawns in a pair. The remembered muffin goes back at
	/// its spawn point's exact position with no random offset, and the current one at the point
	/// given by spawnPointIndex.
	/// </summary>
	protected void LocalPlayerWithIDCollectedMuffin(int muffinType,int muffinIndex,float x,float y,float z,int muffinToDeactivate, int aPlayerID, int spawnPointIndex) {
		PlayerController aPlayer = playerControllers[aPlayerID];
		muffinsPerPlayer[aPlayer]++;

		// The first pickup of a pair only hides the muffin picked up and remembers
		// where it belongs. The second pickup spawns both muffins at once, so the two always
		// reappear together.
		if(firstMuffinToSpawn == null) {
			MuffinScript muffinIWillLeaveInPlace = inst.muffinPools[muffinType][muffinToDeactivate];
			muffinIWillLeaveInPlace.gameObject.SetActiveRecursively(false);
			firstMuffinToSpawn = new MuffinToSPawn(muffinType,inst.muffinSpawnPositions.Items[spawnPointIndex],spawnPointIndex);
		} else {
			MuffinSpawnPoint msp = inst.muffinSpawnPositions.Items[spawnPointIndex];
			Vector3 firstPoint = firstMuffinToSpawn.spawnPoint.transform.position;
			Vector3 secondPoint = msp.transform.position;
			inst.SpawnMuffin(firstMuffinToSpawn.muffinType,muffinIndex,firstPoint.x,firstPoint.y,firstPoint.z,firstMuffinToSpawn.index);
			inst.SpawnMuffin(muffinType,muffinIndex,secondPoint.x,secondPoint.y,secondPoint.z,spawnPointIndex);
			firstMuffinToSpawn = null;
		}

		UpdateInGameMuffinCount();
	}

	/// <summary>
	/// Waits for both players. Heights stay at zero until either player jumps, then each frame
	/// height is y minus initialHeight. For example, y of 30 with initialHeight 5 gives 25, which
	/// can raise the player's best and maxHeightReached.
	/// </summary>
	protected override IEnumerator SetHeights() {
		while(playerControllers.Count<2) {
			yield return null;
		}
		
		while(!gc.playerController.HadFirstJumped && !RemotePlayerController.HadFirstJumped) {
			foreach(PlayerController pc in playerControllers) {
				heightReachedPerPlayer[pc] = 0f;
				DebugMuffin.LogSelneren("Resetting height");
			}
			yield return null;
		}

		UpdateInGameMuffinCount();
		
		while(gameObject.active) {
			
			foreach(PlayerController pc in playerControllers) {
				if(pc.HadFirstJumped) {
					float height = pc.XForm.position.y - initialHeight;
					if(height > heightReachedPerPlayer[pc]){
						heightReachedPerPlayer[pc] = height;
						
						if(maxHeightReached < height) {
							maxHeightReached = height;
						}
					}
				}
			}
			
			UpdateInGameMuffinCount();
			
			yield return null;
		}
		
	}

	/// <summary>
	/// Both muffins turn yellow. The server hides the first muffin of pool 1 and the client the
	/// first of pool 0, and then the base handling runs.
	/// </summary>
	protected override void GoSolo(string aMessage) {
		inst.SetMuffinColor(Color.yellow,0);
		inst.SetMuffinColor(Color.yellow,1);

		if(Network.isServer) {
			inst.muffinPools[1][0].gameObject.SetActiveRecursively(false);
		} else {
			inst.muffinPools[0][0].gameObject.SetActiveRecursively(false);
		}

		base.GoSolo(aMessage);
	}

    /// <summary>
    /// Picks the muffin's next spawn point so it does not match the other muffin's spot. With a
    /// pair pending, that spot is the remembered one. Otherwise it is the current spot of the
    /// remote player's muffin on an own pickup, or of the local player's muffin on a teammate
    /// pickup.
    /// </summary>
    public MuffinSpawnPoint GetValidMuffinSpawnPosition(MuffinScript muffin,bool pickedUpItsOwn) {
		if(firstMuffinToSpawn!=null) {
			return muffin.SpawnPoint.GetNextSpawnPointDifferentFromOtherMuffinPosition(firstMuffinToSpawn.spawnPoint);
		} else {
			MuffinSpawnPoint sp;
			if(pickedUpItsOwn) {
				sp = inst.GetMuffinForPlayerController(RemotePlayerController).SpawnPoint;
			} else {
				sp = inst.GetMuffinForPlayerController(LocalPlayerController).SpawnPoint;
			}

			return muffin.SpawnPoint.GetNextSpawnPointDifferentFromOtherMuffinPosition(sp);
		}
    }

    /// <summary>
    /// The first spawn always uses entry 0.
    /// </summary>
    public MuffinSpawnPoint GetFirstTimeValidMuffinSpawnPosition() {
		return inst.muffinSpawnPositions.Items[0];
    }

	private PlayerController GetDeadPlayerController() {
		foreach(PlayerController pc in playerControllers) {
			if(!pc.Alive) {
				return pc;
			}
		}
		return playerControllers[0];
	}

	/// <summary>
	/// Only the server broadcasts this, and clients just receive the RPC.
	/// </summary>
	private void ConfigureMuffins() {
		if(Network.isServer) {
			NView.RPC("ConfigureMuffinsRPC",RPCMode.All);
		}
	}

}
