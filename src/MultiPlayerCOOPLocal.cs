/*
 * Runs a two-player cooperative round over Unity networking, where each player is set as owner of
 * one muffin slot and the round goes on while at least one player is alive. Pickups are detected
 * on the local peer in OnPlayerTouchedMuffin or OnPlayerCollectedGift. That peer picks a respawn
 * point and broadcasts an RPC, so both peers apply the same character change, count and respawn.
 * Muffins come back in pairs: the first collection is parked in firstMuffinToSpawn, and both
 * reappear when the second one is collected. A first death waits for a revive, a second opens the
 * death screen, and picking up the dead teammate's muffin or gift broadcasts ReviveDeadPlayerRPC.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(NetworkView))]
public class MultiPlayerCOOPLocal : MultiPlayerVersus
{

    /// <summary>
    /// Cache for LocalPlayerController; stays null until a non-remote controller has been
    /// registered in playerControllers.
    /// </summary>
    PlayerController localPlayerController;
    /// <summary>
    /// Pending respawn data for the first muffin of a pair: null means nothing is waiting, non-null
    /// means one muffin was collected and stays hidden until the second collection respawns both.
    /// </summary>
    MuffinToSPawn firstMuffinToSpawn;

    /// <summary>
    /// Plain record of everything needed to respawn a muffin later: its type, position, spawn point
    /// and that point's index in muffinSpawnPositions.
    /// </summary>
    private class MuffinToSPawn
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
    /// Runs on every peer, so each one spawns the same muffin from its own pool at the position the
    /// sender chose.
    /// </summary>
    [RPC]
    public override void SpawnMuffinRPC(int muffinType, int muffinIndex, float x, float y, float z, int spawnPointIndex)
    {
        inst.SpawnMuffin(muffinType, muffinIndex, x, y, z, spawnPointIndex);
    }


    [RPC]
    protected override void PlayerDiedRPC (int aPlayerID)
    {
        // Executed on both peers for the dying player, identified by aPlayerID as an index into
        // playerControllers.
        PlayerController pc = playerControllers[aPlayerID];

        pc.Alive = false;
		if (!pc.IsRemote)
		{
            // Only the peer that owns the dying player stops its perk button coroutine, resets the
            // kill-free muffin streak and sends achievements.
            gc.StopCoroutine("DisplayPerkButtonWhenSlowdownIsAvailableAgain");
			MuffinsGatheredWithoutEnemyKill = 0;
            StartCoroutine("SendAchievements");
		}

        if (gc.ChristmasLevelLoaded)
        {
            pc.ShowSantaSack(false);
            ChangeChimneyState(false);
        }

        loadedPlayers.Remove(pc);
        // deadPlayers counts deaths since the last revive or restart: a first death sees 0 and
        // waits for a revive, while a second death sees 1 and opens the death screen.
        if (deadPlayers > 0)
        {//enter DeathScreen
            ShowDeathScreen();

            if (gc.HaloweenLevelLoaded && gc.Dracula)
                gc.Dracula.PlayerDiedWhileAnimating();
        } else {
            // On Christmas levels only the server relocates a gift the dying player was carrying
            // and broadcasts the spot, so both peers respawn it at the same point.
            if (gc.ChristmasLevelLoaded)
            {
                if (Network.isServer)
                {
                    MuffinScript m = inst.GetMuffinForPlayerController(pc);

                    // if the player was carrying the muffin,
                    // release it at a new spawn point
                    if (m.transform.parent == pc.transform)
                    {
                        // Passing true makes the new point differ from the spawn point of the
                        // remote player's muffin.
                        MuffinSpawnPoint spawnPoint = GetValidMuffinSpawnPositionWhenDie(m, true);

                        Vector3 spawnPointPos = GetSpawnPoint(spawnPoint);
                        NView.RPC("SpawnMuffinRPC", RPCMode.All, 
                                                    new object[] {inst.GetMuffinTypeForPlayerController(pc), 
                                                                  m.PoolIndex, 
                                                                  spawnPointPos.x,
                                                                  spawnPointPos.y,
                                                                  spawnPointPos.z,
                                                                  inst.muffinSpawnPositions.Items.IndexOf(spawnPoint)});
                    }
                }
            }

            // The survivor is told to pick up the dead teammate's muffin, while the dead player's
            // own peer enters the pause menu and waits.
            gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(true);            
            if (pc.IsRemote)
            {
                GeneralPurposeVariables.OtherPlayerDied = true;
                gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("TEAMMATE_DIED") + "\n" + Language.Instance.GetText("PICK_UP_HIS_MUFFIN_TO_REVIVE_HIM"));
            }
            else
            {
                gc.currCamera.EnterPauseMenu();
                gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("WAITING_FOR_TEAMATE_TO_REVIVE"));
            }
            
        }
        // Incremented only after the check above, so the first death still sees 0;
        // ReviveDeadPlayerRPC and OnButtonRestartPressed set it back to 0.
        deadPlayers++;

        pc.Deactivate();
        pc.DetonateEggsAndMines();
    }


    [RPC]
    protected void PlayerTouchedMuffinRPC (int pID, int mID, float x, float y, float z, int newMID, int newCharacter, int spawnPointIndex)
    {
        // Broadcast by OnPlayerTouchedMuffin. pID is the player credited, which is the dead owner
        // when a teammate picks up a dead player's muffin; mID is the collected muffin's pool
        // index, newMID the index used for respawning, and newCharacter the sender's random pick.
        PlayerController pc = playerControllers[pID];
        // The muffin is read before LocalPlayerWithIDCollectedMuffin, because its position is still
        // needed below.
        MuffinScript m = inst.GetMuffinForPlayerController(pc);
        if (gc.Diablo)
            gc.Diablo.OneMuffinWasPicked();


        if (gc.ChristmasLevelLoaded)
        {
            pc.ShowSantaSack(false);
            ChangeChimneyState(false);
        }

        AudioUtils.PlaySoundClip(pc.AudioSource, pc.transformSound);

        // A Bull keeps its form and only records the character to return to, shown as floating
        // text to its own player; any other character switches weapon at once.
        if (pc.CurrentPlayerType.PlayerCharacterType == PlayerType.CharacterType.Bull)
        {
            ((Bull)pc.CurrentPlayerType).PreviousPlayerCharacterType = (PlayerType.CharacterType)newCharacter;
            if (!pc.IsRemote)
                Instantiator.Instance.SpawnFloatingText(m.transform.position + Vector3.up * 2, Language.Instance.GetText("CHARACTER_NAME_" + newCharacter));
        }
        else
        {
            pc.ChangeWeaponRPC(newCharacter);
        }

        // Sound, score text, achievements, XP (+30 per muffin) and muffinsGathered are updated
        // only on the peer that owns the player.
        if (!pc.IsRemote)
        {
            if (pc.characters[newCharacter].soundAppear)
                VoiceManager.PlayLadyTaunt(pc.AudioSource, pc.characters[newCharacter].soundAppear);

			Instantiator.Instance.SpawnScoreText(m.transform.position, 30);
            if (FirstMuffin())
                AchievementManager.AchFirstMuffinVersusCheck();

			xpGathered += 30;
            muffinsGathered++;

            iTweenExtensions.PunchScale(gc.inGameMuffinIcon, Vector3.one * 0.06f, 1.0f, 0, true);
        
        }

        // Both peers run the pair-respawn logic and raise the per-player count here, so the counts
        // stay in step.
        LocalPlayerWithIDCollectedMuffin(inst.GetMuffinTypeForPlayerController(pc), newMID, x, y, z, mID, pc.PlayerID, spawnPointIndex);

        // Runs after the count and XP above have been updated.
        if (!pc.IsRemote)
            CheckIfUnlockOccured();
    }

    [RPC]
    void ReviveDeadPlayerRPC()
    {
		// Runs on all peers; clearing deadPlayers means the next death waits for a revive again
		// instead of opening the death screen.
		deadPlayers = 0;
		
		// Re-opens network group 30, which ReadyToStartLevel closes.
		Network.SetReceivingEnabled(OtherNetworkPlayer, 30, true);
        Network.SetSendingEnabled(30, true);

        // Takes the first controller with Alive false, and falls back to playerControllers[0] when
        // none is dead.
        PlayerController pc = GetDeadPlayerController();
        int pID = pc.PlayerID;
        playerControllers[pID].SetPosition(gc.playerSpawnPositions[pID].position);
        playerControllers[pID].ActivateGO();
        if (!pc.IsRemote)
        {           
            InitializeMusicManager();
            InitializePauseMenuController();
            InitializePerks();
        }

        // On the peer where the revived player is remote, position sync is switched off while
        // WaitToTouchGround runs, and the teammate-dead flag and notification are cleared.
        if (pc.IsRemote)
        {
            GeneralPurposeVariables.OtherPlayerDied = false;
            remoteNetworkPlayerSync.SyncPosition = false;
            StartCoroutine(WaitToTouchGround(pc));
            
            gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(false);
        }

        pc.ClearParticles();
        pc.ShowAndSpawn();
        
        if (!pc.IsRemote)
            ShowGamePlayGui();

        // Called directly rather than through NView, since every peer is already running this
        // method.
        GodModeTimerRPC(pID);
    }

    [RPC]
    void ConfigureMuffinsRPC()
    {
        // Sent only by the server through ConfigureMuffins. Owners match on both peers but colors
        // swap: the server paints slot 0 red and the client paints slot 1 red, the same pool each
        // side tags with radar dots in AttachMuffinRadarDots.
        inst.SetMuffinOwner(playerControllers[0], 0);
        inst.SetMuffinOwner(playerControllers[1], 1);

        if (Network.isServer)
        {
            inst.SetMuffinColor(Color.red, 0);
            inst.SetMuffinColor(Color.blue, 1);
        }
        else
        {
            inst.SetMuffinColor(Color.blue, 0);
            inst.SetMuffinColor(Color.red, 1);
        }

    }

    [RPC]
    public override void PlayerTouchedGiftRPC(int pID, int muffinID)
    {
        // Hides the gift and parents it to the carrier at local origin, so it follows the player
        // while the Santa sack is shown instead.
        PlayerController pc = playerControllers[pID];
        SantaGiftScript gift = (SantaGiftScript)inst.GetMuffinForPlayerController(pc);

        pc.ShowSantaSack(true);

        // Stopping before starting keeps a single BlinkLights coroutine running when gifts are
        // picked up in a row.
        StopCoroutine("BlinkLights");
        StartCoroutine("BlinkLights");

        gift.SetCarrier(pc);
        gift.MakeInvisible(true);
        gift.transform.parent = pc.transform;
        gift.transform.localPosition = Vector3.zero;
    }

    [RPC]
    protected override void SetScoreRPC (int aPlayerID, int aScore)
	{
        // High score is kept per level under "LocalCoopScore" plus the LevelToLoad value; the
        // score shown is the local player's count in muffinsPerPlayer. Example: a stored 10 and a
        // count of 12 stores 12 and shows SCORE 12 HIGH_SCORE 12, while a count of 8 leaves 10.
        string highScoreKey = "LocalCoopScore" + PrefsWriter.GetValue("LevelToLoad", 0);
        int currCoopScore = muffinsPerPlayer[gc.playerController];
        
		if (PrefsWriter.GetValue(highScoreKey, 0) < currCoopScore)
			PrefsWriter.SetValue(highScoreKey, currCoopScore);
        
        gc.pauseMenuController.currentScore.SetText(
            Language.Instance.GetText("SCORE") + " " +
            currCoopScore + "   " +
            Language.Instance.GetText("HIGH_SCORE") + " " +
			PrefsWriter.GetValue(highScoreKey, 0)
            );
	}

    public override void OnPlayerTouchedMuffin(PlayerController aPC, MuffinScript aMuffin)
    {
        // Only the peer of the touching player acts; the other peer learns of the pickup through
        // the broadcast RPC.
        if (!aPC.IsRemote)
        {
            //local player collected her own muffin
            if (aMuffin.Owner == aPC)
            {
                // Hidden locally right away, ahead of the broadcast.
                aMuffin.gameObject.SetActiveRecursively(false);
                
                // true makes the new point avoid the pending first muffin's point, or the remote
                // player's muffin point when no muffin is pending.
                MuffinSpawnPoint spawnPoint = GetValidMuffinSpawnPosition(aMuffin, true);
                
                Vector3 spawnPointPos = GetSpawnPoint(spawnPoint);
                
                int newRandomCharacter = (int)GetNewRandomCharacterType(aPC);
                
                // The respawn pool index always comes from muffinPools[0], whatever the muffin's
                // type.
                NView.RPC("PlayerTouchedMuffinRPC", RPCMode.All, aPC.PlayerID, 
                                                                     aMuffin.PoolIndex,
                                                                     spawnPointPos.x, spawnPointPos.y, spawnPointPos.z,
                                                                     inst.muffinPools[0].GetNextObject().PoolIndex,
                                                                     newRandomCharacter, inst.muffinSpawnPositions.Items.IndexOf(spawnPoint));
                
                return;
            }


            //local player collected a muffin belonging to a dead player
            if (!aMuffin.Owner.Alive)
            {
                aMuffin.gameObject.SetActiveRecursively(false);
                MuffinSpawnPoint spawnPoint = GetValidMuffinSpawnPosition(aMuffin, false);
                
                Vector3 spawnPointPos = GetSpawnPoint(spawnPoint);
                
                int newRandomCharacter = (int)GetNewRandomCharacterType(aPC);
                // Credited to the dead owner's ID, so the owner's count rises and the owner's
                // character changes; false makes the new point avoid the local player's muffin.
                NView.RPC("PlayerTouchedMuffinRPC", RPCMode.All, aMuffin.Owner.PlayerID, 
                                                                     aMuffin.PoolIndex,
                                                                     spawnPointPos.x, spawnPointPos.y, spawnPointPos.z,
                                                                     inst.muffinPools[0].GetNextObject().PoolIndex,
                                                                     newRandomCharacter, inst.muffinSpawnPositions.Items.IndexOf(spawnPoint));
                
                DebugConsole.LogRenrania("OnPlayerTouchedMuffin revive");
                // On Christmas levels the revive is broadcast earlier, when the dead player's gift
                // is touched in OnPlayerCollectedGift.
                if (!gc.ChristmasLevelLoaded)
                    NView.RPC("ReviveDeadPlayerRPC", RPCMode.All);
                
                return;
            }
        }
    }

    public override void OnPlayerCollectedGift(PlayerController pc, SantaGiftScript gift)
    {
        // Acts only on the local peer. Touching one's own gift starts carrying it, and touching a
        // dead teammate's gift revives the teammate at once.
        if (!pc.IsRemote)
        {
            if (gift.Owner == pc)
            {
                // PickedUp makes repeated contact send a single RPC; the drop component is
                // disabled before the broadcast.
                if (!gift.PickedUp)
                {
                    gift.ObjectDropComponent.enabled = false;
                    AudioUtils.PlaySoundClip(gift.audio, gift.SoundPickup);
                    NView.RPC("PlayerTouchedGiftRPC", RPCMode.All, pc.PlayerID, gift.PoolIndex);
                    gift.PickedUp = true;

                }

                return;
            }

            if (!gift.Owner.Alive)
            {
                AudioUtils.PlaySoundClip(gift.audio, gift.SoundPickup);
                NView.RPC("ReviveDeadPlayerRPC", RPCMode.All);
                
                return;
            }
        }
    }

    public override void OnPlayerDeliveredGift(PlayerController pc, SantaGiftScript gift)
    {
        if (!pc.IsRemote && pc != null)
        {
            // Gives the gift back to its main parent, then routes it through the muffin-pickup
            // path so a delivery counts as a collection and respawns it, then runs the chimney
            // handler; the carrier is cleared last.
            gift.transform.parent = gift.MainParent;

            GamePlayController.Handler.OnPlayerTouchedMuffin(pc, gift);
            GamePlayController.Handler.OnPlayerEnterChimney(pc);

            gift.Carrier = null;
        }
    }

    public override void OnButtonRestartPressed()
    {
        deadPlayers = 0; 

        // RPCs fail once the network view is gone; the catch logs this and lets the local reset
        // below continue on its own.
        try
        {
            if (Network.isServer)
                NView.RPC("SetScoreRPC", RPCMode.Others, 0, muffinsPerPlayer[gc.playerController]);

            NView.RPC("ThisPlayerIsReadyToRestartRPC", RPCMode.All, gc.playerController.PlayerID);
        }
        catch (Exception)
        {
            DebugMuffin.LogWarning("Network view has already beed destroyed. Could not rematch. I'm goin solo...");
        }

        // Counts are zeroed for every registered player after the restart RPCs are sent.
        foreach (PlayerController player in playerControllers)
        {
            muffinsPerPlayer[player] = 0;
        }

        gc.pauseMenuController.buttonLevelUpCharacters.gameObject.SetActiveRecursively(false);
        gc.pauseMenuController.buttonLevelSelect.gameObject.SetActiveRecursively(false);
        gc.pauseMenuController.notificationBadge.gameObject.SetActiveRecursively(false);
    }

    public override void OnPlayerHasAwaken(PlayerController aPlayerController)
    {
        // Each awakened controller is registered with a zero muffin count; only remote ones get a
        // radar dot.
        playerControllers.Add(aPlayerController);
        if (aPlayerController.IsRemote)
            playerRadarDots.Add(gc.AttachRadarDotToTransform(aPlayerController.transform, gc.playerRadarDotTransform, gc.playerRadarDot));

        muffinsPerPlayer.Add(aPlayerController, 0);
    }

    public override void ShowPerkSelectionMenu()
    {
        // Restarted rather than just started, so a single SendPlayerPrefs coroutine runs.
        StopCoroutine("SendPlayerPrefs");
        StartCoroutine("SendPlayerPrefs");

        gc.currCamera.EnterPauseMenu();
        gc.pauseMenuController.pauseCamera.enabled = true;

        gc.pauseMenuController.XpSet(xpGathered);
        gc.ShowGamePlayGUI(false);
        
        InitializeMusicManager();

        gc.pauseMenuController.ShowPerkSelectionMenu();
        
        // Same high-score update and score text as SetScoreRPC, based on the local player's count.
        string highScoreKey = "LocalCoopScore" + PrefsWriter.GetValue("LevelToLoad", 0);
        int currCoopScore = muffinsPerPlayer[gc.playerController];
        
        if (PrefsWriter.GetValue(highScoreKey, 0) < currCoopScore)
            PrefsWriter.SetValue(highScoreKey, currCoopScore);
        
        gc.pauseMenuController.scorePlayerRed.transform.parent.gameObject.SetActiveRecursively(false);

        gc.pauseMenuController.currentScore.SetText(
            Language.Instance.GetText("SCORE") + " " +
            currCoopScore + "   " +
            Language.Instance.GetText("HIGH_SCORE") + " " +
            PrefsWriter.GetValue(highScoreKey, 0)
            );
        
        gc.pauseMenuController.playerLevelText.transform.localPosition = gc.pauseMenuController.playerLevelTextPositionInMultiplayer.localPosition;
    }

    PlayerController LocalPlayerController
    {
        get
        {
            // Re-scans while the cache is null; the loop doesn't break, so with several non-remote
            // controllers the last one in the list is cached.
            if (localPlayerController == null)
            {
                foreach (PlayerController pc in playerControllers)
                {
                    if (!pc.IsRemote)
                    {
                        localPlayerController = pc;
                    } 
                }
            }
            return localPlayerController;   
        }
    }


    public override void ShowGUI()
    {
        Transform playerLivesParent = gc.playerLivesUI[0].transform.parent;
        playerLivesParent.localPosition =  gc.initialPlayerLivesParentPosition;
        
        // Both icons use material 3 on Christmas levels, 6 on beanstalk levels and 0 otherwise.
        if (gc.ChristmasLevelLoaded) {
            gc.inGameMuffinIcon.renderer.material = gc.muffinIconMaterials[3];
            gc.highscoreMuffinIcon.renderer.material = gc.muffinIconMaterials[3];
        } else {
            if (gc.BeanStalkLevelLoaded) {
                gc.inGameMuffinIcon.renderer.material = gc.muffinIconMaterials[6];
                gc.highscoreMuffinIcon.renderer.material = gc.muffinIconMaterials[6];
            } else {
                gc.inGameMuffinIcon.renderer.material = gc.muffinIconMaterials[0];
                gc.highscoreMuffinIcon.renderer.material = gc.muffinIconMaterials[0];
            }
        }
        gc.inGameMuffinIconBlue.active = false;
    }

    public override void ReadyToStartLevel()
    {
        if (gc.TutorialGUIManager)
            gc.TutorialGUIManager.DeactivateAndDestroy();

        // Closes network group 30 in both directions; ReviveDeadPlayerRPC opens it again.
        Network.SetReceivingEnabled(OtherNetworkPlayer, 30, false);
        Network.SetSendingEnabled(30, false);
        
        // Only the server resets players and enemies, and only it broadcasts muffin ownership
        // through ConfigureMuffins.
        if (Network.isServer)
        {
            DeactivatePlayers();
            StartSpawningEnemies();
            DeactivateEnemies();
        }
        
        ConfigureMuffins();

        // The new-high-score flag is taken before the perk menu opens and then passed to
        // ShowHighScoreIfNecessary.
        bool newHighScore = PrepareToEnterDeathScreen();

        ShowPerkSelectionMenu();
        ShowHighScoreIfNecessary(newHighScore);

        GeneralPurposeVariables.CanReceiveCloudUpdates = true;
    }

    protected override bool PrepareToEnterDeathScreen()
    {
        // Passes the local player's count to MuffinCountSet and returns its result, which
        // ReadyToStartLevel uses as the new-high-score flag.
        return gc.pauseMenuController.MuffinCountSet(muffinsPerPlayer[gc.playerController]);
    }

    protected override IEnumerator SpawnFirstMuffin()
    {
        // Server only, after a 0.5 s delay: muffin type 0 is placed far from the local player,
        // then type 1 far from the remote player.
        if (Network.isServer)
        {
            yield return new WaitForSeconds(0.5f);
            
            //spawn first muffin
            MuffinSpawnPoint spawnPoint = GetFirstTimeValidMuffinSpawnPosition(LocalPlayerController, null);
            Vector3 spawnPointPos = GetSpawnPoint(spawnPoint);
            NView.RPC("SpawnMuffinRPC", RPCMode.All, 0,
                                                          inst.muffinPools[0].GetNextObject().PoolIndex,
                                                          spawnPointPos.x,
                                                          spawnPointPos.y,
                                                          spawnPointPos.z,
                                                          inst.muffinSpawnPositions.Items.IndexOf(spawnPoint));

            //spawn the second muffin
            spawnPoint = GetFirstTimeValidMuffinSpawnPosition(RemotePlayerController, spawnPoint);
            // The first point is passed in so the second muffin does not land on the same spawn
            // point.
            spawnPointPos = GetSpawnPoint(spawnPoint);
            NView.RPC("SpawnMuffinRPC", RPCMode.All, 1,
                                                          inst.muffinPools[1].GetNextObject().PoolIndex,
                                                          spawnPointPos.x,
                                                          spawnPointPos.y,
                                                          spawnPointPos.z,
                                                          inst.muffinSpawnPositions.Items.IndexOf(spawnPoint));
        }
    }

    Vector3 GetSpawnPoint(MuffinSpawnPoint sp)
    {
        // A point on the unit sphere scaled by the radius, with z dropped, gives an xy offset no
        // longer than the radius. Example: radius 2 and sphere point (0.6, 0, 0.8) give offset
        // (1.2, 0).
        Vector3 randomVector = UnityEngine.Random.onUnitSphere * sp.spawnPointRadius;
        return sp.transform.position + new Vector3(randomVector.x, randomVector.y, 0);
    }

    protected override void AttachMuffinRadarDots()
    {
        // The server tags pool 0 and the client pool 1, the same pool each side colors red in
        // ConfigureMuffinsRPC.
        int muffinToAttachRadarDot;
        if (Network.isServer)
            muffinToAttachRadarDot = 0;
        else
            muffinToAttachRadarDot = 1;

        foreach (MuffinScript muffin in inst.muffinPools[muffinToAttachRadarDot].Items)
        {
            gc.AttachRadarDotToTransform(muffin.transform, gc.muffinRadarDotTransform, gc.muffinRadarDot);
        }
    }

    protected override void RestoreTextMultiplayerText()
    {
        gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("WAITING_FOR_TEAMATE_TO_REVIVE"));
    }

    protected override void RestartLevel()
    {
        // Clears any pending muffin before the base restart, so the next collection starts a new
        // pair.
        firstMuffinToSpawn = null;
        base.RestartLevel();
    }

    /// <summary>
    /// Trace: the first call hides the muffin at muffinToDeactivate and stores its type and
    /// position; the second call spawns the stored muffin at its stored point, spawns the current
    /// type at x,y,z and clears the pending data. Each call raises the player's count.
    /// </summary>
    protected void LocalPlayerWithIDCollectedMuffin(int muffinType, int muffinIndex, float x, float y, float z, int muffinToDeactivate, int aPlayerID, int spawnPointIndex)
    {
        //collect the first muffin
        if (firstMuffinToSpawn == null)
	    { 
	    	//obtain a refference to the first muffin
			MuffinScript muffin = inst.muffinPools[muffinType][muffinToDeactivate];
			
            muffin.gameObject.SetActiveRecursively(false);
            
            //save the position where the first muffin was collected
            firstMuffinToSpawn = new MuffinToSPawn(muffinType, x, y, z, inst.muffinSpawnPositions.Items[spawnPointIndex], spawnPointIndex);
	    } 
        //collect the second muffin
        else 
        {
			
			//spawn the first muffin
			inst.SpawnMuffin(firstMuffinToSpawn.muffinType, muffinIndex, firstMuffinToSpawn.xPosition,
			                 firstMuffinToSpawn.yPosition, firstMuffinToSpawn.zPosition,
                             firstMuffinToSpawn.index);


			//spawn the second muffin
			inst.SpawnMuffin(muffinType, muffinIndex, x, y, z, spawnPointIndex);
			
            // Clearing here makes the next pickup start a new pair.
            firstMuffinToSpawn = null;
        }

        PlayerController pc = playerControllers[aPlayerID];
        muffinsPerPlayer[pc]++;
        
        UpdateInGameMuffinCount();
    }

    protected override void ComputeScore()
    {
        // Only flags the enemy spawner for reset; no score is computed here.
        Instantiator.Instance.ResetEnemySpawner = true;
    }

    public override void UpdateInGameMuffinCount()
    {
        // Shows 0 until both controllers have been registered, then the local player's count.
        if (playerControllers.Count < 2)
            gc.inGameMuffinCount.SetText("0");
        else
            gc.inGameMuffinCount.SetText(muffinsPerPlayer[gc.playerController].ToString());
    }

    void ConfigureMuffins()
    {
        // Only the server broadcasts, so the owners and colors come from a single source.
        if (Network.isServer)
        {
            NView.RPC("ConfigureMuffinsRPC", RPCMode.All);
        }
    }

    protected override void GoSolo(string aMessage)
    {
        // Both muffins turn yellow, and each side hides entry 0 of the other side's pool (pool 1
        // on the server, pool 0 on the client) before the base solo handling.
        inst.SetMuffinColor(Color.yellow, 0);
        inst.SetMuffinColor(Color.yellow, 1);

        if (Network.isServer)
            inst.muffinPools[1][0].gameObject.SetActiveRecursively(false);
        else
            inst.muffinPools[0][0].gameObject.SetActiveRecursively(false);

        base.GoSolo(aMessage);
    }

    public MuffinSpawnPoint GetValidMuffinSpawnPositionWhenDie(MuffinScript muffin, bool pickedUpItsOwn)
    {
        // Used on death: the new point must differ from the spawn point of the remote player's
        // muffin.
        return muffin.SpawnPoint.GetNextSpawnPointDifferentFromOtherMuffinPosition(GetOtherMuffinPosition(pickedUpItsOwn));
    }

    public MuffinSpawnPoint GetValidMuffinSpawnPosition(MuffinScript muffin, bool pickedUpItsOwn)
    {
		//if the first muffin is not spawned yet, we need to ge the spawn point corresponding to it
    	if (firstMuffinToSpawn != null)
		    return muffin.SpawnPoint.GetNextSpawnPointDifferentFromOtherMuffinPosition(firstMuffinToSpawn.spawnPoint);
		
		//otherwise we need to get the position of the muffin that is already collected
		    return muffin.SpawnPoint.GetNextSpawnPointDifferentFromOtherMuffinPosition(GetOtherMuffinPosition(pickedUpItsOwn));
    }

    private MuffinSpawnPoint GetOtherMuffinPosition(bool pickedUpItsOwn)
    {
        MuffinSpawnPoint returnValue;
		// true returns the remote player's muffin spawn point, false the local player's.
		if ( pickedUpItsOwn)
        	returnValue = inst.GetMuffinForPlayerController(RemotePlayerController).SpawnPoint;
		else
			returnValue = inst.GetMuffinForPlayerController(LocalPlayerController).SpawnPoint;

        return returnValue;
    }

    public MuffinSpawnPoint GetFirstTimeValidMuffinSpawnPosition(PlayerController pc, MuffinSpawnPoint sp)
    {
        Vector3 playerPos = pc.transform.position;

        // With a single spawn point there is nothing to choose, so it is returned.
        if (inst.muffinSpawnPositions.Items.Count == 1)
            return inst.muffinSpawnPositions.Items[0];

        int firstMaxDistIndex = 0;
        float firstMaxDist = 0;
        int secondMaxDistIndex = 0;

        // secondMaxDistIndex tracks the farthest point so far, and firstMaxDistIndex the point
        // that was farthest before it. Example: squared distances 4, 9, 1, 16 end with second=3
        // and first=1; if element 0 is farthest, both stay 0.
        for (int i = 0; i < inst.muffinSpawnPositions.Items.Count; i++)
        {
            if ((inst.muffinSpawnPositions.Items[i].transform.position - playerPos).sqrMagnitude > firstMaxDist)
            {
                firstMaxDist = (inst.muffinSpawnPositions.Items[i].transform.position - playerPos).sqrMagnitude;
                firstMaxDistIndex = secondMaxDistIndex;
                secondMaxDistIndex = i;
            }
        }

        // With no point to avoid, or when neither candidate equals sp, one of the two is chosen at
        // random; otherwise the candidate that is not sp is returned.
        if (sp == null || (sp != null && inst.muffinSpawnPositions.Items[secondMaxDistIndex] != sp && inst.muffinSpawnPositions.Items[firstMaxDistIndex] != sp))
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                return inst.muffinSpawnPositions.Items[secondMaxDistIndex];
            }
            else
            {
                return inst.muffinSpawnPositions.Items[firstMaxDistIndex];
            }
        }
        else if (sp != null && inst.muffinSpawnPositions.Items[secondMaxDistIndex] == sp)
        {
            return inst.muffinSpawnPositions.Items[firstMaxDistIndex];
        }
        else if (sp != null && inst.muffinSpawnPositions.Items[firstMaxDistIndex] == sp)
        {
            return inst.muffinSpawnPositions.Items[secondMaxDistIndex];
        }
        else return inst.muffinSpawnPositions.Items[secondMaxDistIndex];        
        
    }

    PlayerController GetDeadPlayerController()
    {
        // The first controller with Alive false, or playerControllers[0] when no one is dead.
        foreach (PlayerController pc in playerControllers)
        {
            if (!pc.Alive)
                return pc;
        }
        
        return playerControllers[0];
    }

    public override List<ObjectPool<MuffinScript>> OnPopulateMuffinsPool(ObjectPool<MuffinScript> normalMuffins, ObjectPool<MuffinScript> silverMuffins, ObjectPool<MuffinScript> goldMuffins)
    {
        // The returned list is ordered silver, gold, normal.
        List<ObjectPool<MuffinScript>> objectPoolList = new List<ObjectPool<MuffinScript>>();
        objectPoolList.Add(silverMuffins);
        objectPoolList.Add(goldMuffins);
        objectPoolList.Add(normalMuffins);

        return objectPoolList;
    }

}
