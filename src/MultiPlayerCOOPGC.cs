/*
 * Runs the two-player co-op rules for online matches, where each player has a muffin (a gift on
 * Christmas levels) that grants a new character when picked up and revives a dead teammate when
 * the survivor collects the teammate's one. Each event is handled twice: the local peer sends a
 * byte message with SendMessageToAllPeersWithBytes and then calls the matching RPC method itself,
 * while remote peers get the bytes in a *GC method that parses and range-checks them before
 * calling the same RPC. The pending-respawn field firstMuffinToSpawn, deadPlayers and
 * muffinsPerPlayer are shared by these handlers. The server alone decides muffin colours and
 * owners, enemy spawning and when both muffins reappear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

internal class MultiPlayerCOOPGC : MultiPlayerGC
{
	PlayerController localPlayerController;
	/// <summary>
	/// Holds the respawn data of the first muffin collected since the last paired spawn. It is null
	/// when none is waiting, and GetValidMuffinSpawnPosition steers the next spawn away from its
	/// point.
	/// </summary>
	MuffinToSPawn firstMuffinToSpawn;
	
	/// <summary>
	/// Registers this object as the shared MultiPlayerGC instance after the base setup, so later
	/// lookups through Instance reach the co-op rules.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake();
		MultiPlayerGC.Instance = this; 
	}

	/// <summary>
	/// Receives a revive from the peer; the payload is a placeholder byte, so it is not read.
	/// </summary>
	public void ReviveDeadPlayerGC(byte[] bytes)
	{	
		ReviveDeadPlayerRPC();
	}

	public void ConfigureMuffinsGC(byte[] bytes)
	{
		ConfigureMuffinsRPC();
	}
	
	/// <summary>
	/// Expects eight text parameters in the order PlayerTouchedMuffin writes them: player ID, old
	/// muffin pool index, x, y, z, new muffin pool index, new character and spawn point index.
	/// </summary>
	public override void PlayerTouchedMuffinGC(byte[] bytes)
	{
		string[] strings = StringUtils.GetStringParamsFromBytes(bytes);
		// A short or unparsable payload is dropped instead of reaching the array indexing below.
		if(strings == null || strings.Length < 8)
		{ return; }
		int pID = int.Parse(strings[0]);
		int newCharacter = int.Parse(strings[6]);
		int spawnPointIndex = int.Parse(strings[7]);
		// The player, character and spawn point indices are checked against the local collections
		// because PlayerTouchedMuffinRPC indexes them without checks.
		if(!IsValidIndex(pID, playerControllers.Count))
		{ return; }
		if(!IsValidIndex(newCharacter, ((ICollection)playerControllers[pID].characters).Count))
		{ return; }
		if(!IsValidIndex(spawnPointIndex, inst.muffinSpawnPositions.Items.Count))
		{ return; }
		// Floats are parsed with the invariant culture to match how they were turned into text on
		// the sending side.
		PlayerTouchedMuffinRPC(pID, int.Parse(strings[1]),  float.Parse(strings[2], CultureInfo.InvariantCulture), float.Parse(strings[3], CultureInfo.InvariantCulture), float.Parse(strings[4], CultureInfo.InvariantCulture), int.Parse(strings[5]),  newCharacter,  spawnPointIndex );
	}
	
	private static bool IsValidIndex(int index, int count)
	{
		return index >= 0 && index < count;
	}
	
	/// <summary>
	/// Carries the player ID and the gift's pool index; only the player ID is checked, because the
	/// RPC indexes playerControllers with it.
	/// </summary>
	public void PlayerTouchedGiftGCCOOP(byte[] bytes)
	{
		string[] strings = StringUtils.GetStringParamsFromBytes(bytes);
		if(strings == null || strings.Length < 2)
		{ return; }
		int pID = int.Parse(strings[0]);
		if(!IsValidIndex(pID, playerControllers.Count))
		{ return; }
		PlayerTouchedGiftRPC(pID,  int.Parse(strings[1]) );
	}
	
	/// <summary>
	/// Spawns the muffin only on this peer; the network side is sent separately by the callers.
	/// </summary>
	[RPC] 
	public override void SpawnMuffinRPC(int muffinType, int muffinIndex, float x, float y, float z, int spawnPointIndex)
	{ inst.SpawnMuffin(muffinType, muffinIndex, x, y, z, spawnPointIndex);}
	
	/// <summary>
	/// A first death leaves the game running and waits for a revive; a second death, seen as
	/// deadPlayers already above zero, ends the round with the death screen.
	/// </summary>
	[RPC] 
	protected override void PlayerDiedRPC(int aPlayerID)
	{
		PlayerController pc = playerControllers[aPlayerID];
	
		pc.Alive = false;
		// Only the peer that owns the dead player stops the perk-button timer, resets the
		// muffins-without-kill streak and sends achievements.
		if(pc.IsLocal)
		{
			gc.StopCoroutine("DisplayPerkButtonWhenSlowdownIsAvailableAgain");
			MuffinsGatheredWithoutEnemyKill = 0;
			StartCoroutine("SendAchievements");
		}		
		
		
		
		// A dead player can no longer deliver, so the sack is hidden and the chimney is closed.
		if(gc.ChristmasLevelLoaded)
		{
			pc.ShowSantaSack(false);
			ChangeChimneyState(false);
		} 
		
		loadedPlayers.Remove(pc);
		
		// For example, when the teammate is already dead (deadPlayers is 1), this death makes 2
		// dead players and goes straight to the death screen.
		if(deadPlayers > 0)
		{
			ShowDeathScreen();
			
			if(gc.HaloweenLevelLoaded && gc.Dracula)
			{ gc.Dracula.PlayerDiedWhileAnimating(); }
		}
		else
		{
			// On Christmas levels a gift still parented to the dead player would vanish with them,
			// so the server drops it at a new spawn point for all peers.
			if(gc.ChristmasLevelLoaded && isOnlineMultiplayerServer)
			{
				MuffinScript remainingMuffin = inst.GetMuffinForPlayerController(pc);				
				if(remainingMuffin.transform.parent == pc.transform)
				{
					// Passing true makes the new point differ from the remote player's muffin
					// spawn point.
					MuffinSpawnPoint msp = GetValidMuffinSpawnPositionWhenDie(remainingMuffin, true );
					Vector3 spawnPointPos = GetSpawnPoint(msp);					
					int muffinType = inst.GetMuffinTypeForPlayerController(pc);						
					int indexOfMSP = inst.muffinSpawnPositions.Items.IndexOf(msp);					
					TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("SpawnMuffinGC", 
					                                                      StringUtils.GetBytesFromParams(new object[]{muffinType, remainingMuffin.PoolIndex, spawnPointPos.x, spawnPointPos.y, spawnPointPos.z, indexOfMSP  }), true);
					SpawnMuffinRPC(muffinType, remainingMuffin.PoolIndex, spawnPointPos.x, spawnPointPos.y, spawnPointPos.z,indexOfMSP  );					
				}
			}
		 
			gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(true);
		
			// The survivor is told to pick up the dead player's muffin; the dead player's own peer
			// pauses and waits.
			if(!pc.IsLocal)
			{				
				GeneralPurposeVariables.OtherPlayerDied = true;
				gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("TEAMMATE_DIED" )+ "\n"+
				                                        Language.Instance.GetText("PICK_UP_HIS_MUFFIN_TO_REVIVE_HIM" ) , true);
			}			
			else
			{				
				gc.currCamera.EnterPauseMenu(true);
				gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("WAITING_FOR_TEAMATE_TO_REVIVE"), true);
			}	
			
		}
		// Counted only after the branch above, so the check there sees how many players were
		// already dead.
		deadPlayers++;
	
		// Deactivates the player before detonating their eggs and mines.
		pc.Deactivate();		
		pc.DetonateEggsAndMines ();
	}
	
	/// <summary>
	/// Runs on every peer for one pickup: it changes the picker's character, gives rewards only on
	/// the picker's own peer, then hides the old muffin and queues the next one.
	/// </summary>
	[RPC]
	protected void PlayerTouchedMuffinRPC(int pID, int mID, float x, float y, float z, int newMID, int newCharacter, int spawnPointIndex)
	{	
		PlayerController pc = playerControllers[pID];
		MuffinScript pickedMuffin = inst.GetMuffinForPlayerController(pc);
		
		if(gc.Diablo) {gc.Diablo.OneMuffinWasPicked();}	
		
		if(gc.ChristmasLevelLoaded)
		{
			pc.ShowSantaSack(false);
			ChangeChimneyState(false);
		}
		
		AudioUtils.PlaySoundClip(pc.AudioSource, pc.transformSound);
		// A Bull keeps its form and only stores the new character for later, while any other
		// character changes weapon at once.
		if(pc.CurrentPlayerType.PlayerCharacterType == PlayerType.CharacterType.Bull)
		{
			((Bull)pc.CurrentPlayerType).PreviousPlayerCharacterType = (PlayerType.CharacterType)newCharacter;
			if(pc.IsLocal)
			{    Instantiator.Instance.SpawnFloatingText(pickedMuffin.transform.position + Vector3.up * 2, Language.Instance.GetText("CHARACTER_NAME_" + newCharacter));}
		}
		else
		{	pc.ChangeWeaponRPC(newCharacter); }
		
		// Score text, XP (+30), taunt and achievement checks happen only where the player is
		// local, so rewards are not doubled on the other peer.
		if(pc.IsLocal)
		{
			if(pc.characters[newCharacter].soundAppear)
			{ VoiceManager.PlayLadyTaunt(pc.AudioSource, pc.characters[newCharacter].soundAppear); }
			
			Instantiator.Instance.SpawnScoreText(pickedMuffin.transform.position, 30 );
			
			if(FirstMuffin())
			{ AchievementManager.AchFirstMuffinVersusCheck();}
			
			xpGathered+=30;
			muffinsGathered++;
			 
			gc.inGameMuffinIcon.PunchScale( Vector3.one * .06f, 1, 0, true);
		}
		
		// The muffin type is looked up from the player, and mID is the pool index of the muffin to
		// hide.
		LocalPlayerWithIDCollectedMuffin(inst.GetMuffinTypeForPlayerController(pc), newMID, x, y, z, mID, pc.PlayerID, spawnPointIndex);
		
		if(pc.IsLocal)
		{
			CheckIfUnlockOccured();
		}					
	}
	
	/// <summary>
	/// Brings back the one dead player at their spawn position; this assumes each PlayerID matches
	/// that player's index in playerControllers.
	/// </summary>
	[RPC]
	void ReviveDeadPlayerRPC()
	{
		// Cleared first so a later death counts as the first one again.
		deadPlayers = 0;
		PlayerController deadPlayerController = GetDeadPlayerController();
		int deadPlayerID = deadPlayerController.PlayerID;
		playerControllers[deadPlayerID].SetPosition(gc.playerSpawnPositions[deadPlayerID].position);
		playerControllers[deadPlayerID].ActivateGO();
		
		if(deadPlayerController.IsLocal)
		{
			InitializeMusicManager();
			InitializePauseMenuController();
			gc.pauseMenuController.buttonBackToMainMenuFromMultiplayerGC.gameObject.SetActiveRecursively(false);
		}
		
		// On the survivor's peer the remote player's position sync is resumed and the revive
		// notification is hidden.
		if(!deadPlayerController.IsLocal)
		{
			GeneralPurposeVariables.OtherPlayerDied = false;
			if(networkPlayerSyncGCForRemotePlayer)
		    { networkPlayerSyncGCForRemotePlayer.SyncPosition = true; }
			StartCoroutine(WaitToTouchGround(deadPlayerController));
			gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(false);
		}
		
		deadPlayerController.ClearParticles();
		deadPlayerController.ShowAndSpawn();
		// SyncPlayers is stopped before it starts so only one copy of the coroutine runs.
		if(deadPlayerController.IsLocal)
		{ 
			ShowGamePlayGui();
			StopCoroutine("SyncPlayers");
			StartCoroutine("SyncPlayers");
		}
		
		// Grants the revived player temporary invulnerability.
		GodModeTimerRPC(deadPlayerID);
	}
	
	/// <summary>
	/// Player 0 owns pool 0 and player 1 owns pool 1; colours are swapped between server and
	/// client, so each muffin shows a different colour on each peer.
	/// </summary>
	[RPC]
	void ConfigureMuffinsRPC()
	{
		inst.SetMuffinOwner(playerControllers[0], 0); inst.SetMuffinOwner(playerControllers[1], 1);		
		if(isOnlineMultiplayerServer)
		{ inst.SetMuffinColor(Color.red, 0); inst.SetMuffinColor(Color.blue, 1); }
		else
		{ inst.SetMuffinColor(Color.blue, 0); inst.SetMuffinColor(Color.red, 1); }		
	}
	
	/// <summary>
	/// Attaches the gift to the player who picked it up, hidden and at the player's origin, so it
	/// travels with them until delivery; PlayerDiedRPC checks this parenting.
	/// </summary>
	[RPC]
	public override void PlayerTouchedGiftRPC(int pID, int muffinID)
	{
		PlayerController pc = playerControllers[pID];
		SantaGiftScript pickedGift = (SantaGiftScript)inst.GetMuffinForPlayerController(pc);
		pc.ShowSantaSack(true);
		StopCoroutine("BlinkLights");
		StartCoroutine("BlinkLights");
		pickedGift.SetCarrier(pc);
		pickedGift.MakeInvisible(true);
		pickedGift.transform.parent = pc.transform;		
		pickedGift.transform.localPosition = Vector3.zero;	
	}
	
	/// <summary>
	/// Uses the local player's muffin count, not the arguments, and keeps the best per level under
	/// a key such as OnlineCoopScore3 for level 3: stored 12 and new 15 writes 15 and shows SCORE
	/// 15 and HIGH_SCORE 15.
	/// </summary>
	[RPC] 
	protected override void SetScoreRPC(int aPlayerID, int aScore)
	{	
		string highScoreKey = "OnlineCoopScore" + PrefsWriter.GetValue<int>("LevelToLoad", 0);
	
		int newScore =  muffinsPerPlayer[gc.playerController];
		if(PrefsWriter.GetValue<int>(highScoreKey, 0)	< newScore)	
		{
				PrefsWriter.SetValue<int>(highScoreKey, newScore);
		} 
	
		gc.pauseMenuController.currentScore.SetText((Language.Instance.GetText("SCORE") + " " +  newScore + "   " +
	                                            Language.Instance.GetText("HIGH_SCORE") + " " +  PrefsWriter.GetValue<int>(highScoreKey, 0) ) ,true);
	}
	
	/// <summary>
	/// Each peer handles only touches by its own player, so a pickup is sent once. Touching the own
	/// muffin gives a new character, while touching a dead teammate's muffin collects it for that
	/// teammate.
	/// </summary>
	public override void OnPlayerTouchedMuffin(PlayerController aPC, MuffinScript aMuffin)
	{
		if(aPC.IsLocal)
		{					
			if(aMuffin.Owner == aPC)
			{	
				DebugConsole.LogRenrania(inst.GetMuffinTypeForPlayerController(aPC) + " type");
				PlayerTouchedMuffin(aMuffin, aPC, true);
			}
			else if(!aMuffin.Owner.Alive)
			{	
				// The pickup is credited to the dead owner, with false so its new spawn point
				// avoids the local player's muffin.
				PlayerTouchedMuffin(aMuffin, aMuffin.Owner, false);	
				// On Christmas levels the revive comes through OnPlayerCollectedGift instead.
				if(!gc.ChristmasLevelLoaded)
				{
					TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("ReviveDeadPlayerGC", new byte[1], true);
					ReviveDeadPlayerRPC();
				} 
			}		
		}
	}
	
	/// <summary>
	/// Collecting the own gift only picks it up for carrying; collecting a dead teammate's gift
	/// revives them right away.
	/// </summary>
	public override void OnPlayerCollectedGift(PlayerController pc, SantaGiftScript gift)
	{
		if(pc.IsLocal)
		{					
			if(gift.Owner == pc)
			{	
				// PickedUp blocks repeated sends while the player keeps touching the gift.
				if(!gift.PickedUp)
				{		
					gift.ObjectDropComponent.enabled = false;
					AudioUtils.PlaySoundClip(gift.audio, gift.SoundPickup);
					TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("PlayerTouchedGiftGCCOOP", 
					                                                      StringUtils.GetBytesFromParams(	new object[] {pc.PlayerID, gift.PoolIndex}), true);
					PlayerTouchedGiftRPC(pc.PlayerID, gift.PoolIndex);
					gift.PickedUp = true;
				}
			}			
			else if(!gift.Owner.Alive)
			{	
				AudioUtils.PlaySoundClip(gift.audio, gift.SoundPickup);
				TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("ReviveDeadPlayerGC", new byte[1], true);
				ReviveDeadPlayerRPC();
			}
		}
	}
	
	/// <summary>
	/// Returns the gift to its home parent and then runs it through the normal muffin pickup, so a
	/// delivered gift scores and respawns like a muffin.
	/// </summary>
	public override void OnPlayerDeliveredGift(PlayerController pc, SantaGiftScript gift)
	{
		if(pc.IsLocal && pc)
		{
			gift.transform.parent = gift.MainParent;
			GamePlayController.Handler.OnPlayerTouchedMuffin(pc, gift);
			GamePlayController.Handler.OnPlayerEnterChimney(pc);
			gift.Carrier = null;
		}
	}
	
	/// <summary>
	/// canPressTapToStart allows one restart per perk menu; ShowPerkSelectionMenu arms it again.
	/// </summary>
	public override void OnButtonRestartPressed()
	{
		if(canPressTapToStart)
		{
			canPressTapToStart = false;
			deadPlayers = 0;
			
			if(isOnlineMultiplayerServer)
			{ 
				// The server sends its score before the counts are zeroed below, so the peer gets
				// the finished round's value.
				TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("SetScoreGC", 
				StringUtils.GetBytesFromParams(new object[]{0, muffinsPerPlayer[gc.playerController]  }), true); 
			}
			
			StopCoroutine("WaitForRemotePlayerToBeReadyToRestart");
			StartCoroutine("WaitForRemotePlayerToBeReadyToRestart");
			
			foreach(PlayerController pc in playerControllers)
			{ muffinsPerPlayer[pc] = 0;}
		}
	}
	
	/// <summary>
	/// Player registration: the list index becomes the ID used by the RPCs, only the remote player
	/// gets a radar dot, and the score starts at zero.
	/// </summary>
	public override void OnPlayerHasAwaken(PlayerController aPlayerController)
	{
		playerControllers.Add(aPlayerController);
		if(!aPlayerController.IsLocal)
		{ playerRadarDots.Add(gc.AttachRadarDotToTransform(aPlayerController.transform, gc.playerRadarDotTransform, gc.playerRadarDot)); }
		muffinsPerPlayer.Add(aPlayerController, 0);
	}

	/// <summary>
	/// Sets the restart flags again, opens the pause menu with the perk choice and stores a new
	/// per-level high score before showing score and best.
	/// </summary>
	public override void ShowPerkSelectionMenu()
	{
		canPressTapToStart = true;
		readyToRestartForRemotePlayer = false;
		readyToRestartForRemotePlayerAck = false;

		gc.currCamera.EnterPauseMenu(true); 
		gc.pauseMenuController.pauseCamera.enabled = true;		
		gc.pauseMenuController.XpSet(xpGathered);		
		gc.ShowGamePlayGUI(false);
		InitializeMusicManager();
		gc.pauseMenuController.ShowPerkSelectionMenu();
		
		string highScoreKey = "OnlineCoopScore" + PrefsWriter.GetValue<int>("LevelToLoad", 0);		
		int newScore = muffinsPerPlayer[gc.playerController];
		
		if(PrefsWriter.GetValue<int>(highScoreKey, 0) < newScore)	
		{	
			PrefsWriter.SetValue<int>(highScoreKey, newScore);	
		}
		
		// Hides the red player's score panel, which co-op does not use.
		gc.pauseMenuController.scorePlayerRed.transform.parent.gameObject.SetActiveRecursively(false);	
		gc.pauseMenuController.currentScore.SetText((Language.Instance.GetText("SCORE") + " " +  muffinsPerPlayer[gc.playerController] + "   " +
	                                            Language.Instance.GetText("HIGH_SCORE") + " " + PrefsWriter.GetValue<int>(highScoreKey, 0) ) ,true);				
		
		gc.pauseMenuController.playerLevelText.transform.localPosition = gc.pauseMenuController.playerLevelTextPositionInMultiplayer.localPosition;
	}
	
	/// <summary>
	/// Found once and cached; if no local player is registered yet it stays null and is searched
	/// again on the next read.
	/// </summary>
	PlayerController LocalPlayerController
	{
		get
		{	
			if(localPlayerController== null)
			{ 
				// If more than one were local, the last one in the list would win.
				foreach(PlayerController pc in playerControllers)
				{ 			
					if(pc.IsLocal)
						localPlayerController = pc;
				}
			} 
			return localPlayerController;
		}		
	}

	/// <summary>
	/// Picks the in-game muffin icon by level (Christmas 3, BeanStalk 6, otherwise 0) and hides the
	/// second, blue icon that co-op does not use.
	/// </summary>
	public override void ShowGUI()
	{
		Transform playerLivesUIParent = gc.playerLivesUI[0].transform.parent;
		playerLivesUIParent.localPosition = gc.initialPlayerLivesParentPosition;
		
		 if(gc.ChristmasLevelLoaded) {gc.inGameMuffinIcon.renderer.material = gc.muffinIconMaterials[3];}
		 else if(gc.BeanStalkLevelLoaded) {gc.inGameMuffinIcon.renderer.material = gc.muffinIconMaterials[6];}
	     else {gc.inGameMuffinIcon.renderer.material = gc.muffinIconMaterials[0]; }
	     gc.inGameMuffinIconBlue.active = false;
	}
	
	/// <summary>
	/// Order matters here: players and enemies are reset before muffins are set up, the high-score
	/// flag is read before the perk menu writes a new best, and only the server starts enemy
	/// spawning and syncing.
	/// </summary>
	public override void ReadyToStartLevel()
	{
		if(gc.TutorialGUIManager)
			gc.TutorialGUIManager.DeactivateAndDestroy();
		
		DeactivatePlayers();
		if(isOnlineMultiplayerServer)
		{  StartSpawningEnemies(); }
		DeactivateEnemies ();		
		ConfigureMuffins();
		bool newHighScore = PrepareToEnterDeathScreen();		
		ShowPerkSelectionMenu();
		ShowHighScoreIfNecessary(newHighScore);

		if(isOnlineMultiplayerServer)
		{ StopCoroutine("SyncEnemies"); StartCoroutine("SyncEnemies"); }
		
		GeneralPurposeVariables.CanReceiveCloudUpdates = true;
	}
	
	protected override bool PrepareToEnterDeathScreen()
    {  return gc.pauseMenuController.MuffinCountSet(muffinsPerPlayer[gc.playerController]);	}
	
	/// <summary>
	/// Initial spawn: the local player's muffin goes to a point far from them, and the remote
	/// player's muffin goes to a point far from the remote player that also differs from the first
	/// one.
	/// </summary>
	protected override IEnumerator SpawnMuffinCR()
	{   
		yield return new WaitForSeconds(.5f);
		MuffinSpawnPoint sp = GetFirstTimeValidMuffinSpawnPosition(LocalPlayerController, null);
		int spawnIndexlocal = inst.muffinSpawnPositions.Items.IndexOf(sp);
		Vector3 vLocal = GetSpawnPoint(sp);
		sp = GetFirstTimeValidMuffinSpawnPosition(RemotePlayerController, sp);
		int spawnIndexRemote = inst.muffinSpawnPositions.Items.IndexOf(sp);
		Vector3 vRemote = GetSpawnPoint(sp);
		// Pool 0 is used for the local player's muffin and pool 1 for the remote player's,
		// matching the types 0 and 1 sent below.
		int muffinIndexLocal = inst.muffinPools[0].GetNextObject().PoolIndex;
		int muffinIndexRemote = inst.muffinPools[1].GetNextObject().PoolIndex;
		
		
		
		TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("SpawnMuffinGC", 
		                                                      StringUtils.GetBytesFromParams(new object[]{0, muffinIndexLocal, vLocal.x, vLocal.y, vLocal.z, spawnIndexlocal }), true);
		TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("SpawnMuffinGC", 
		                                                      StringUtils.GetBytesFromParams(new object[]{1, muffinIndexRemote, vRemote.x, vRemote.y, vRemote.z, spawnIndexRemote  }), true);
		// Waiting one-way lag before the local spawn makes both peers show the muffins at about
		// the same moment.
		yield return new WaitForSeconds(networkLag.GetOneWayLagInSeconds()); 
		SpawnMuffinRPC(0, muffinIndexLocal, vLocal.x, vLocal.y, vLocal.z, spawnIndexlocal);
		SpawnMuffinRPC(1, muffinIndexRemote, vRemote.x, vRemote.y, vRemote.z, spawnIndexRemote );
	}
	
	/// <summary>
	/// Radar dots go only on the muffins of the pool this peer's role owns: pool 0 on the server,
	/// pool 1 on the client.
	/// </summary>
	protected override void AttachMuffinRadarDots()
	{
		int muffinsOwner;
		if(isOnlineMultiplayerServer)
		{ muffinsOwner = 0; }
		else
		{ muffinsOwner = 1; }
		
		foreach(MuffinScript muffin in inst.muffinPools[muffinsOwner].Items)
		{
			gc.AttachRadarDotToTransform(muffin.transform, gc.muffinRadarDotTransform, gc.muffinRadarDot);
		}
	}
	
	protected override void RestoreTextMultiplayerText()
	{ gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("WAITING_FOR_TEAMATE_TO_REVIVE"), true); }

	/// <summary>
	/// Drops a waiting paired spawn so the new round does not place a muffin from the old one.
	/// </summary>
	protected override void RestartLevel()
	{  firstMuffinToSpawn = null; base.RestartLevel (); }
	
	/// <summary>
	/// Hides the touched muffin at once, then picks a respawn point, a random new character and the
	/// next pool-0 index, and sends these to all peers before running the same RPC locally.
	/// </summary>
	protected void PlayerTouchedMuffin(MuffinScript aMuffin, PlayerController aPC, bool pickUpItsOwn)
	{
		aMuffin.gameObject.SetActiveRecursively(false);
		MuffinSpawnPoint msp = GetValidMuffinSpawnPosition(aMuffin, pickUpItsOwn);	
		Vector3 spawnPointPos = GetSpawnPoint(msp);		
		int newRandomCharacterType = (int)GetNewRandomCharacterType(aPC);
		int newMuffinIndex = inst.muffinPools[0].GetNextObject().PoolIndex;
		int indexOfMSP = inst.muffinSpawnPositions.Items.IndexOf(msp);
		TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("PlayerTouchedMuffinGC", 
		                                                      StringUtils.GetBytesFromParams(new object[]{aPC.PlayerID, aMuffin.PoolIndex, spawnPointPos.x, spawnPointPos.y, spawnPointPos.z, newMuffinIndex, newRandomCharacterType, indexOfMSP }), true);
		PlayerTouchedMuffinRPC(aPC.PlayerID, aMuffin.PoolIndex, spawnPointPos.x, spawnPointPos.y, spawnPointPos.z, newMuffinIndex, newRandomCharacterType , indexOfMSP);
	}	

	/// <summary>
	/// Pairs collections: the first one is only stored, and the second one makes the server spawn
	/// both muffins while the client clears its pending entry. Either way, the collector's count
	/// goes up by one.
	/// </summary>
	protected void LocalPlayerWithIDCollectedMuffin(int muffinType, int muffinIndex, float x, float y, float z,int muffinToDeactivate, int aPlayerID, int spawnPointIndex)
	{
		// muffinToDeactivate is a pool index, so it picks the exact muffin within the type's pool.
		MuffinScript muffin = inst.muffinPools[muffinType][muffinToDeactivate];
		muffin.gameObject.SetActiveRecursively(false);
		if(firstMuffinToSpawn == null)
		{
			DebugConsole.LogRenrania("LocalPlayerWithIDCollectedMuffin " + muffinType + " " + spawnPointIndex);
			firstMuffinToSpawn = new MuffinToSPawn(muffinType, x,  y,  z,  inst.muffinSpawnPositions.Items[spawnPointIndex], spawnPointIndex );
		}
		else if(isOnlineMultiplayerServer)
		{
			DebugConsole.LogRenrania("Spawn muffin " + muffinType + " " + spawnPointIndex);
			StartCoroutine(SpawnNextMuffin(muffinType,  muffinIndex,   x,  y,  z, spawnPointIndex));	
		}
		else
		{ firstMuffinToSpawn = null; }
		
		PlayerController playerToIncrease = playerControllers[aPlayerID];
		muffinsPerPlayer[playerToIncrease]++;
		
	
		UpdateInGameMuffinCount();
	}
	
	/// <summary>
	/// Sends both spawns to the peers, waits one-way lag, then spawns locally, using the stored
	/// first muffin's type, position and point for one and the arguments for the other.
	/// </summary>
	protected IEnumerator SpawnNextMuffin(int muffinType, int muffinIndex, float x, float y, float z, int spawnPointIndex)
	{		
		TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("SpawnMuffinGC", 
		StringUtils.GetBytesFromParams(new object[]{firstMuffinToSpawn.muffinType, muffinIndex, firstMuffinToSpawn.xPosition, firstMuffinToSpawn.yPosition, firstMuffinToSpawn.zPosition, firstMuffinToSpawn.index  }), true);
		
		TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("SpawnMuffinGC", 
		                                                      StringUtils.GetBytesFromParams(new object[]{ muffinType, muffinIndex, x, y, z, spawnPointIndex }), true);
		
		yield return new WaitForSeconds(networkLag.GetOneWayLagInSeconds()); 	
				
		inst.SpawnMuffin(firstMuffinToSpawn.muffinType,  muffinIndex, firstMuffinToSpawn.xPosition, firstMuffinToSpawn.yPosition, firstMuffinToSpawn.zPosition, firstMuffinToSpawn.index);		
		inst.SpawnMuffin(muffinType,  muffinIndex, x,  y,  z, spawnPointIndex);		
		// Cleared only after both local spawns, because the spawn calls above read it.
		firstMuffinToSpawn = null;
	}

	protected override void ComputeScore()
	{ Instantiator.Instance.ResetEnemySpawner = true; }
	
	/// <summary>
	/// Shows "0" until both players are registered, since muffinsPerPlayer is only complete then.
	/// </summary>
	public override void UpdateInGameMuffinCount()
	{ 
		if(playerControllers.Count < 2)
		{ gc.inGameMuffinCount.SetText("0", true); }
		else
		{ gc.inGameMuffinCount.SetText(muffinsPerPlayer[gc.playerController] + "", true); }
	}

	
	/// <summary>
	/// Only the server sets owners and colours; clients get them through ConfigureMuffinsGC.
	/// </summary>
	private void ConfigureMuffins()
	{
		if(isOnlineMultiplayerServer)
		{
			TestGCWithRPC.Instance.SendMessageToAllPeersWithBytes("ConfigureMuffinsGC", new byte[1], true);
			ConfigureMuffinsRPC();
		}
	}

	/// <summary>
	/// When the partner leaves, both muffins turn yellow and the first muffin of the partner's pool
	/// is hidden: pool 1 on the server, pool 0 on the client.
	/// </summary>
	protected override void GoSolo(string aMessage)
	{  
		inst.SetMuffinColor(Color.yellow, 0); inst.SetMuffinColor(Color.yellow, 1);
		
		if(isOnlineMultiplayerServer)
		{ DebugConsole.LogRenrania("Go Solo Server"); inst.muffinPools[1][0].gameObject.SetActiveRecursively(false); }
		else
		{ DebugMuffin.LogRenrania("Go Solo Client"); inst.muffinPools[0][0].gameObject.SetActiveRecursively(false); }
		
		base.GoSolo (aMessage);
	}
	
	/// <summary>
	/// Stores the type, position, spawn point and spawn-point index of one muffin waiting to
	/// respawn.
	/// </summary>
	class MuffinToSPawn
	{
		public int muffinType;
		public float xPosition; 
		public float yPosition;
		public float zPosition;
		public MuffinSpawnPoint spawnPoint;
		public int index;
		
		public MuffinToSPawn(int muffinType, float xPosition, float yPosition, float zPosition, MuffinSpawnPoint spawnPoint, int index)
		{
			this.muffinType = muffinType;
			this.xPosition = xPosition;
			this.zPosition = zPosition;
			this.yPosition = yPosition;
			this.spawnPoint = spawnPoint;			 
			this.index = index;
		}
	}
	
	/// <summary>
	/// Used when a player dies carrying their gift, to find a point that differs from the other
	/// muffin's spawn point.
	/// </summary>
	public MuffinSpawnPoint GetValidMuffinSpawnPositionWhenDie(MuffinScript muffin, bool pickedUpItsOwn)
	{	
		return muffin.SpawnPoint.GetNextSpawnPointDifferentFromOtherMuffinPosition(GetOtherMuffinPosition(pickedUpItsOwn));
	}
	
	/// <summary>
	/// A waiting first muffin takes priority, so two respawns in a row do not share a spawn point.
	/// </summary>
	public MuffinSpawnPoint GetValidMuffinSpawnPosition(MuffinScript muffin, bool pickedUpItsOwn)
	{
		if(firstMuffinToSpawn != null)
		{ return muffin.SpawnPoint.GetNextSpawnPointDifferentFromOtherMuffinPosition(firstMuffinToSpawn.spawnPoint);  }
		else
		{ return muffin.SpawnPoint.GetNextSpawnPointDifferentFromOtherMuffinPosition(GetOtherMuffinPosition(pickedUpItsOwn)); }
	}
	
	/// <summary>
	/// If the picker took their own muffin the other one belongs to the remote player; otherwise
	/// the picker collected the teammate's, and the local player's muffin is the other one.
	/// </summary>
	MuffinSpawnPoint GetOtherMuffinPosition(bool pickedUpItsOwn)
	{
		MuffinSpawnPoint otherMuffinPosition;
		if(pickedUpItsOwn)
		{ otherMuffinPosition = inst.GetMuffinForPlayerController(RemotePlayerController).SpawnPoint; }
		else
		{ otherMuffinPosition = inst.GetMuffinForPlayerController(LocalPlayerController).SpawnPoint; }
		return otherMuffinPosition;
	}
	
	/// <summary>
	/// Returns the first player who is not alive, or player 0 when everyone is alive.
	/// </summary>
	PlayerController GetDeadPlayerController()
	{
		foreach(PlayerController pc in playerControllers)
		{
			if(!pc.Alive)
			{ return pc; }
		}
		
		return playerControllers[0];
	}
	
	/// <summary>
	/// Pool order in the returned list sets each pool's index: silver first, gold second, normal
	/// third.
	/// </summary>
	public override List<ObjectPool<MuffinScript>> OnPopulateMuffinsPool(ObjectPool<MuffinScript> normalMuffins, ObjectPool<MuffinScript> silverMuffins, ObjectPool<MuffinScript> goldMuffins)
	{
		List<ObjectPool<MuffinScript>> muffins = new List<ObjectPool<MuffinScript>>();
		muffins.Add(silverMuffins);
		muffins.Add(goldMuffins);
		muffins.Add(normalMuffins);
		return muffins;
	}
	
	/// <summary>
	/// Adds a random offset in the XY plane whose length is at most spawnPointRadius; z is left at
	/// the point's own value.
	/// </summary>
	Vector3 GetSpawnPoint(MuffinSpawnPoint sp)
	{
		// For example, radius 2 and a unit vector of (0.6, 0, 0.8) give an offset of (1.2, 0)
		// after z is dropped.
		Vector3 randomDistanceFromPoint = Random.onUnitSphere * sp.spawnPointRadius;
		return sp.transform.position + new Vector3(randomDistanceFromPoint.x, randomDistanceFromPoint.y, 0);
	}
	
	/// <summary>
	/// Finds the farthest spawn point from pc and the farthest one found before it, then picks one
	/// of these two while avoiding sp.
	/// </summary>
	public MuffinSpawnPoint GetFirstTimeValidMuffinSpawnPosition(PlayerController pc, MuffinSpawnPoint sp)
	{
		Vector3 localPcPosition = pc.transform.position;
		
		// With a single spawn point there is no choice and no way to avoid sp.
		if(inst.muffinSpawnPositions.Items.Count == 1)
		{ return inst.muffinSpawnPositions.Items[0];}
		
		int sampleIndex = 0;
		float sampleDistance = 0;
		
		int index = 0;
		// Each new farthest point pushes the old best into sampleIndex. For squared distances 4,
		// 9, 1 and 16, index ends at 3 and sampleIndex at 1. Ties keep the earlier point because
		// the comparison is strict.
		for(int i = 0; i < inst.muffinSpawnPositions.Items.Count; i++)
		{
			if((inst.muffinSpawnPositions.Items[i].transform.position - localPcPosition).sqrMagnitude >  sampleDistance)
			{
				sampleDistance = (inst.muffinSpawnPositions.Items[i].transform.position - localPcPosition).sqrMagnitude;
				sampleIndex = index;
				index = i;
			}
		}
		
		// With no point to avoid, or when neither candidate is sp, one of the two is picked at
		// random, half the time each.
		if(sp == null || (sp != null && inst.muffinSpawnPositions.Items[index] != sp && inst.muffinSpawnPositions.Items[sampleIndex] != sp))
		{
			if(UnityEngine.Random.Range(0, 2) == 0)
			{ return inst.muffinSpawnPositions.Items[index]; }
			else
			{ return inst.muffinSpawnPositions.Items[sampleIndex];	}
		}
		
		else if(sp != null && inst.muffinSpawnPositions.Items[index] == sp)
		{ return inst.muffinSpawnPositions.Items[sampleIndex]; }
		
		else if(sp != null && inst.muffinSpawnPositions.Items[sampleIndex] == sp)
		{ return inst.muffinSpawnPositions.Items[index]; }
						 
		return inst.muffinSpawnPositions.Items[index];
	}
	
}
