/*
 * Runs a one-player game session by answering the gameplay callbacks that BaseGameMode declares:
 * muffin pickups, enemy kills and falls, player death, pausing, menus, tutorial popups and
 * unlocks. Run state lives in instance fields: XP, muffin count, tutorial counters and the current
 * slowdown coroutine. All of it resets when a new instance is created, while anything that must
 * outlast the run goes through PrefsWriter. OnLevelSetupReady builds the level and player, then
 * ReadyToStartLevel either opens the perk menu or calls RestartLevel, which starts muffin
 * spawning. Each pickup feeds OnPlayerTouchedMuffin, which respawns the muffin, swaps the
 * character, counts progress and runs CheckIfUnlockOccured. Death goes through OnPlayerDied, which
 * records the score and reopens the perk menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Xml.Serialization;

/// <summary>
/// Manages a game instance.
/// </summary>
public class SinglePlayer : BaseGameMode
{
		/// <summary>
		/// Set in InitializeGamePlayController only when the level setup has a rope, so it can be
		/// null; the TutorialMode setter checks it before hiding it.
		/// </summary>
		private UnityEngine.GameObject ropeOverPit;
	
		/// <summary>
		/// Rises by 30 for each muffin picked up while alive and by the enemy's XPPoints for each
		/// kill. ShowPerkSelectionMenu hands it to the pause menu, and OnLavaBossKilled turns it
		/// into end-of-story XP.
		/// </summary>
		private int xpGathered;
		public override int XpGathered {
				get {
						return xpGathered;
				}
				set {
						xpGathered = value;
				}
		}

	
		/// <summary>
		/// Stops the player's "GodModeTimer" coroutine by name and starts it again with 1 second,
		/// so a repeated call restarts the timer rather than running a second one beside it.
		/// </summary>
		public override void OnGodModeTimer (PlayerController player)
	{
		player.StopCoroutine ("GodModeTimer");
		player.StartCoroutine ("GodModeTimer", 1.0f);
	}

	
	public override void OnEnemyInRageMode (int enemyType, int poolIndex)
	{
		// Both indices must be valid for inst.enemyPools; the rage flag is set on that pooled
		// enemy.
		inst.enemyPools [enemyType] [poolIndex].IsInRageMode = true;	
	}

	/// <summary>
	/// Muffins counted in this run, incremented only when the player is alive at pickup. It drives
	/// the highscore, level and character unlock thresholds, the tutorial steps and Dracula on
	/// every fifth muffin.
	/// </summary>
	private int muffinsGathered;
	public override int MuffinsGathered {
		get {
			return muffinsGathered;
		}
		set {
			muffinsGathered = value;
		}
	}


	private float heightReached;

	public override float HeightReached {
		get {
			return 0f;
		}
		set {
			
		}
	}

	public override int MuffinsGatheredToChangeFormation {
		get {
			return muffinsGathered;
		}
	}


	/// <summary>
	/// True only on LEVEL_ACTUALLY_LOADED 2 while the "noob at device" pref is set; that pref
	/// defaults to true, so a first run on that level starts in tutorial mode. The getter reads the
	/// pref on every call.
	/// </summary>
	public bool TutorialMode {
		get {
			return (gc.LEVEL_ACTUALLY_LOADED == 2) && PrefsWriter.GetValueCS <bool> ("noob at device", true);
			
		}
		set {
			
			// The pref is written on every set. Only clearing it triggers the device report and
			// hides the rope; setting it to true does not show the rope again.
			PrefsWriter.SetValueCS <bool> ("noob at device", value);
			
			if (!value) {
				ConditionalCompile.GADeviceModelAndOS ();
				if (ropeOverPit) {
						
						ropeOverPit.SetActiveRecursively (false);
				}
				
			}
			
		}

	}


	/// <summary>
	/// Tutorial kill counter. It is reset on death, on each muffin pickup through
	/// TutorialEnemyKilled and by InitTutorialMode, so message 1 needs four kills between pickups.
	/// </summary>
	private int tutorialEnemyKills;
	/// <summary>
	/// Counts deaths during the tutorial and is never reset in this class.
	/// CheckAndShowTutorialMessage uses it to gate messages 1 and 3.
	/// </summary>
	private int tutorialPlayedDeadCount;
	/// <summary>
	/// Lets the first restart press in the tutorial show message 8 instead of restarting; later
	/// presses restart.
	/// </summary>
	private bool tutorialUnspentPointsShown;

	public int TutorialPlayerDeadCount {
		get {
			return tutorialPlayedDeadCount;
		}
		set {

			tutorialPlayedDeadCount = value;
		}
	}

	public int TutorialEnemyKilled {

		set {
			tutorialEnemyKills = value;
		}
	}

	/// <summary>
	/// Set to true when CheckIfUnlockOccured first unlocks the next level.
	/// </summary>
	private bool animateLevelSelectButton;

	public bool AnimateLevelSelectButton {

		get {
			return animateLevelSelectButton;
		}
		set {
			animateLevelSelectButton = value;
		}
	}

	private int draculaAppearCount;

	/// <summary>
	/// Button handler of the tutorial's level-unlocked popup. It saves XP and highscore, sets
	/// "LevelToLoad" to 3, saves perks and the camera zoom keyed by the current scene index, and
	/// only then loads the gameplay scene, so the new scene reads the updated prefs.
	/// </summary>
	public void OnVisitLevelForestClicked (System.Object sender, System.EventArgs args)
	{
		gc.popUpSystem.HidePopUpMessage ();

		gc.pauseMenuController.SaveCurrentXpandHighscore ();

		// save prefs.
		PrefsWriter.SetValue <int> ("LevelToLoad", 3);
		
		gc.pauseMenuController.WritePerksToPrefs ();
		
		if (gc.currCamera) {
			PrefsWriter.SetValueCSPM <float> ("ZoomValue_" + GamePlayController.Instance.LEVEL_ACTUALLY_LOADED, gc.currCamera.ZoomInPercent);
		}
		
		ApplicationTools.LoadLevelGamePlay ();
	}



	/// <summary>
	/// A muffin lost in the pit is treated as a pickup by the local player, so it respawns and the
	/// player still gets the XP, count and character change.
	/// </summary>
	public override void OnMuffinFallThroughHole (MuffinScript muffinScript)
	{
		DebugMuffin.LogError ("a muffin felt into the pit");
		// according to the getting-tutorial    
		OnPlayerTouchedMuffin (gc.playerController, muffinScript);
	}

	/// <summary>
	/// WaitForSeconds runs on scaled time, so the 1-second delay stretches while Time.timeScale is
	/// 0. StartSpawningEnemies starts this only in tutorial mode, and it shows message 0.
	/// </summary>
	private IEnumerator ShowDelayedInGameTutorialMessage (int messageNr)
	{
		yield return new WaitForSeconds (1f);

		CheckAndShowTutorialMessage(0);
	}



	public override void OnPlayerChangeWeapon (int newCharacterType, int playerID)
	{
		// The single local player always takes the change; playerID is not consulted.
		gc.playerController.ChangeWeaponLocal ((PlayerType.CharacterType)newCharacterType);
	}

	public override void OnPlayerStun (int playerID)
	{
			gc.playerController.Stun ();
	}

	public override void OnFinishedUpdatingXPBar (PauseMenuController pauseMenuController, int displayPlayerLevel)
	{
		
	}

	public override void OnPumpkinHitCollider (Pumpkin pumpkin, float newDir)
	{

		pumpkin.ChangeDirectionLocal (newDir);
	}


	/// <summary>
	/// Restarts SendPlayerPrefs, then, only if the pause menu is not already up, freezes play: it
	/// resets the spawner, moves the camera to its pause state, passes xpGathered to the pause
	/// menu, hides the gameplay GUI and deactivates the player and all enemies. The perk menu is
	/// shown and the score labels hidden in both cases. OnPlayerDied and ReadyToStartLevel both end
	/// up here.
	/// </summary>
	public override void ShowPerkSelectionMenu ()	
	{
		base.StopCoroutine ("SendPlayerPrefs");
		base.StartCoroutine ("SendPlayerPrefs");
		
		if (!gc.InPauseMenu) {
			gc.playerController.ForceExitJapaneseEffect (false);
			Instantiator.Instance.ResetEnemySpawner = true;
			gc.currCamera.EnterPauseMenu (true);
			
			gc.pauseMenuController.pauseCamera.enabled = true;
			
			gc.pauseMenuController.XpSet (xpGathered);
			gc.ShowGamePlayGUI (false);
			InitializeMusicManager ();
		
			gc.playerController.Deactivate ();
			
			DeactivateEnemies ();

		}

		gc.pauseMenuController.ShowPerkSelectionMenu ();
		gc.pauseMenuController.currentScore.transform.parent.gameObject.SetActiveRecursively (false);
		gc.pauseMenuController.scorePlayerRed.transform.parent.gameObject.SetActiveRecursively (false);
		gc.pauseMenuController.playerLevelText.transform.localPosition = gc.pauseMenuController.PlayerLevelTextPositionInSinglePlayer;
	}


	/// <summary>
	/// Order matters: the slowdown is undone first, the score and achievements are recorded next,
	/// then the perk menu opens and the highscore popup is queued over it. Tutorial bookkeeping and
	/// the Dracula reaction come last.
	/// </summary>
	public override void OnPlayerDied (PlayerController aPC)
	{
		gc.StopCoroutine("DisplayPerkButtonWhenSlowdownIsAvailableAgain");
		if (slowdownCoroutine != null)
		{
			// Stopping the coroutine skips the restore steps after its WaitForSeconds, so the perk
			// slowdown is undone by hand just below.
			base.StopCoroutine(slowdownCoroutine);
		}
		if (inSlowDownByPerk)
		{
			gc.SetGlobalEnemyAnimationSpeed(1f, inSlowDownByPerk);
			gc.musicManager.FadePitch(1f, 0.1f);
			gc.playerController.SetPlayerSpeedTrailEnabled(false);
			inSlowDownByPerk = false;
		}
		
		if (gc.ChristmasLevelLoaded)
		{
			aPC.ShowSantaSack(false);
			ChangeChimneyState(false);
		}

		DifficultyManager.LastRunMuffinsCollected = muffinsGathered;
		// MuffinCountSet returns whether this run's count beat the stored highscore; the popup
		// further down depends on it.
		bool newHighScore = gc.pauseMenuController.MuffinCountSet (muffinsGathered);
		// Clears the streak counter that OnPlayerTouchedMuffin raises and OnEnemyKilled resets.
		MuffinsGatheredWithoutEnemyKill = 0;
		AchievementManager.EnemyLoadingTipsUpdate();
		AchievementManager.PlayerDeadLoadingTipsUpdate(aPC.CurrentPlayerType);
		AchievementManager.PlayerKillLoadingTipsUpdate(aPC.CurrentPlayerType);

		AchievementsCheck();
		// SendAchievements waits one frame before sending what AchievementsCheck collected.
		base.StartCoroutine ("SendAchievements");
		if (DebugMuffin.StatsDebugEnabled ()) {
			// Stats debug only: adds this run's XP to "simpleXp" for the index
			// LEVEL_ACTUALLY_LOADED - 1, the same key AnalyticsLog reads as earlier XP.
			float xp = PrefsWriter.GetValue <float> ("simpleXp" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1).ToString (), 0f);
			PrefsWriter.SetValue <float> ("simpleXp" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1).ToString (), xp + xpGathered);
		}
		ShowPerkSelectionMenu ();

		if (newHighScore) {
			
			// Show message for new highscore:
				int starsEarned = DifficultyManager.StarsToShowBasedOnLevelHighscore (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2, PrefsWriter.GetValueCSPM <int> ("LevelHighScore_" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2), 0));

				gc.popUpSystem.AddHighScoreMessage (starsEarned, Language.LevelNumberLanguageOrder (Language.Instance.GetText ("LEVEL_NAME_" + (gc.LEVEL_ACTUALLY_LOADED - 2)), " ", Language.Instance.GetText ("SCENE")) + ":", PrefsWriter.GetValueCSPM <int> ("LevelHighScore_" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2), 0).ToString (), new System.EventHandler (OnPopUpHideOnClickClicked), GamePlayController.Instance.popUpSystem.popupHighScore, gc.popUpSystem.soundAchivement);
			
			gc.popUpSystem.ShowAllMessages ();
		}
		
		if (TutorialMode) {
			TutorialPlayerDeadCount++;
			tutorialEnemyKills = 0;
			
			// Equality means message 4 is requested only on the second tutorial death, not on
			// later ones.
			if (tutorialPlayedDeadCount == 2) {
				CheckAndShowTutorialMessage (4);
			}
			
			// This is the next level's unlock flag that CheckIfUnlockOccured writes. Once it is
			// set, dying ends the tutorial.
			bool newUnlocked = PrefsWriter.GetValueCSPM <bool> ("LevelUnlocked" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1).ToString (), false);
			if (newUnlocked) {
				TutorialMode = false;
				
			}
			
		}

		if (gc.HaloweenLevelLoaded) {

			if (gc.Dracula) {
				gc.Dracula.PlayerDiedWhileAnimating();
			}
		}
	}

	private IEnumerator SendAchievements()
	{
		yield return null;
		AchievementManager.SendCachedAchivements();
	}

	/// <summary>
	/// Deactivates the enemy and removes it from inst.activeEnemies. OnEnemyFallThroughHole calls
	/// this before deciding on a respawn.
	/// </summary>
	public override void OnEnemyDeactivated (EnemyModel enemyModel)
	{
		

		enemyModel.SimpleDeactivate ();

		inst.activeEnemies.Remove (enemyModel);
	}

	public override void OnEnemyReceivedFatalDamage (EnemyModel enemyModel, WeaponTable.AttackInfo sendData)
	{
		enemyModel.Die (sendData);
	}


	public override void OnEnemyHitCollider (EnemyModel enemyModel, int newDir)
	{
		enemyModel.ChangeDirectionLocal (newDir);
	}



	public override void OnInstantiatorSpawnedEnemy (int enemyType, int enemyPoolIndex, int spawnPointIndex, bool angryEnemy)
	{
		// GetSpawnPointIndexAndMovementDirection returns the spawn point and fills in the default
		// direction. The level-specific rules below may override either one.
		int direction = 0;
		int chosenSpawnPointIndex = Instantiator.Instance.GetSpawnPointIndexAndMovementDirection (spawnPointIndex, out direction);


		if (GamePlayController.Instance.HaloweenLevelLoaded || (GamePlayController.Instance.ChristmasLevelLoaded && spawnPointIndex == 1)) {
			// Random.Range(-1f, 1f) yields 1 for a positive result and -1 otherwise; an exact 0
			// also gives -1.
			if (UnityEngine.Random.Range(-1f, 1f) > 0) {
				direction = 1;
			}else{
				direction = -1;
			}
		}


		if (GamePlayController.Instance.HaloweenLevelLoaded) {
				// On the Halloween level enemies spawn on the player's side: spawn point 0 when
				// the player's x is below 0, and 1 otherwise.
				if (GamePlayController.Instance.playerController.XForm.position.x < 0f) {
						chosenSpawnPointIndex = 0;
				} else {
						chosenSpawnPointIndex = 1;
				}	
		}
		
		Instantiator.Instance.SpawnEnemySimple (enemyType, enemyPoolIndex, chosenSpawnPointIndex, direction, angryEnemy);
	}


	public void ShowDracula ()
	{
		
	}


	public override void OnNetworkSyncScriptAwake (MonoBehaviour networkPlayerSync)
	{
		// Object.Destroy takes effect at the end of the frame, so networkPlayerSync.networkView
		// can still be read on the next line.
		UnityEngine.Object.Destroy (networkPlayerSync);
		UnityEngine.Object.Destroy (networkPlayerSync.networkView);
	}




	public override void OnMineExploded (PlayerController owner, int poolIndex)
	{
		
		owner.DetonateMine (poolIndex);
	}

	/// <summary>
	/// If the Diablo boss is present it laughs. The enemy's "HitPlayer" clip is rewound to 0 so it
	/// replays from the start even if it was already playing, and then the player takes the hit.
	/// </summary>
	public override void OnPlayerHitByEnemy (EnemyModel aEnemy, PlayerController aPC)
	{
		
		if (gc.Diablo) {
			gc.Diablo.StartLaughing ();
		}
		
		if (aEnemy.Anim) {
			aEnemy.Anim ["HitPlayer"].time = 0f;
			aEnemy.Anim.Play ("HitPlayer");
		}
		aPC.TouchedByEnemy (aEnemy); 
	}

	public override void UpdateInGameMuffinCount ()
	{
		// The beanstalk level shows the height with one decimal instead of the muffin count, for
		// example "12.5".
		if (!gc.BeanStalkLevelLoaded) {
				gc.inGameMuffinCount.SetText (muffinsGathered.ToString (), true);	
		} else {
				gc.inGameMuffinCount.SetText (heightReached.ToString("0.0"), true);
		}
	}

	/// <summary>
	/// The muffin is always replaced, even if the player is dead. The score, the character change
	/// and the unlock checks happen only while the player is alive.
	/// </summary>
	public override void OnPlayerTouchedMuffin (PlayerController aPC, MuffinScript aMuffin)
	{
		
		if (gc.Diablo) {
			gc.Diablo.OneMuffinWasPicked ();
		}
		


		// The floating score shows 30, the same amount added to xpGathered further down.
		Instantiator.Instance.SpawnScoreText (aMuffin.transform.position, 30);
		Instantiator.Instance.DeactivateMuffin (aMuffin.PoolIndex);
		Vector3 localMuffinSpawnPosition = GetValidMuffinSpawnPosition (); // putting this instruction before the next fixes the xp balloon appearing at the wrong place after disappearing, but then the muffins are not always on the same height --> all are low/high
		aMuffin.gameObject.SetActiveRecursively(false);

		// On the Christmas level the replacement arrives through SantaIsComing after its
		// animation. Elsewhere it appears at once from the next object of muffin pool 0.
		if (gc.ChristmasLevelLoaded)
		{
			StopCoroutine("SantaIsComing");
			StartCoroutine("SantaIsComing", localMuffinSpawnPosition);
			ChangeChimneyState(false);
		}
		else
		{
			Instantiator.Instance.SpawnMuffin(0, inst.muffinPools[0].GetNextObject().PoolIndex, localMuffinSpawnPosition.x, localMuffinSpawnPosition.y, localMuffinSpawnPosition.z);
		}
		
		if (aPC.Alive) {
		
			AudioUtils.PlaySoundClip (aPC.AudioSource, aPC.transformSound);
			
			
			// This runs before CheckIfUnlockOccured below, so a character unlocked by the previous
			// pickup is the one returned here.
			PlayerType.CharacterType newCharacter = GetNewRandomCharacterType (aPC);
			if (gc.ChristmasLevelLoaded)
			{
				aPC.ShowSantaSack(false);
			}
			// A Bull keeps its form. The rolled character is stored as its previous type and only
			// its name is shown as floating text 2 units above the muffin.
			if (aPC.CurrentPlayerType.PlayerCharacterType == PlayerType.CharacterType.Bull)
			{

				((Bull)aPC.CurrentPlayerType).PreviousPlayerCharacterType = newCharacter;
				Instantiator.Instance.SpawnFloatingText(aMuffin.transform.position + Vector3.up * 2, Language.Instance.GetText("CHARACTER_NAME_" + (int)newCharacter));
			}
			else
			{
				aPC.ChangeWeaponLocal (newCharacter);
				
			}
				
			if (aPC.characters [(int)newCharacter].soundAppear) {
				VoiceManager.PlayLadyTaunt (aPC.AudioSource,
							aPC.characters [(int)newCharacter].soundAppear);
			}
			
			
			
			xpGathered += 30;
			muffinsGathered++;
			
			// so you don't get muffins without touching an enemy:
			MuffinsGatheredWithoutEnemyDead++;
			MuffinsGatheredWithoutEnemyKill++;
			
			iTweenExtensions.PunchScale (gc.inGameMuffinIcon, Vector3.one * 0.06f, 1.0f);
			
			UpdateInGameMuffinCount ();

			// This runs after the increment, so the unlock thresholds compare against the new
			// count.
			CheckIfUnlockOccured ();
			
			if (TutorialMode) {
				TutorialEnemyKilled = 0;
				
				// The second tutorial muffin asks for message 3 and the muffin hint, but only
				// while the next level is still locked; the third muffin removes the tutorial GUI.
				if (muffinsGathered == 2) {
					bool newUnlocked = PrefsWriter.GetValueCSPM <bool> ("LevelUnlocked" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1).ToString (), false);
					if (!newUnlocked) {
						CheckAndShowTutorialMessage (3);

						if (gc.TutorialGUIManager) {
							gc.TutorialGUIManager.ShowMuffinsText ();
						}
					}
					
				}
				
				if (muffinsGathered == 3) {
					
					if (gc.TutorialGUIManager) {
						gc.TutorialGUIManager.DeactivateAndDestroy();
					}
					
				}
			}

			if (gc.HaloweenLevelLoaded) {
				// Dracula appears on muffins 5, 10, 15 and so on.
				if (gc.Dracula && muffinsGathered%5 == 0) {
					gc.Dracula.ShowDracula ();

				}
			}
		}
	}

	/// <summary>
	/// Plays the Santa arrival clip that matches the current spawn point, spawns the muffin 2
	/// seconds later and hides the animation after 8 more seconds. It reads
	/// inst.CurrentMuffinSpawnPoint, which GetValidMuffinSpawnPosition has just advanced.
	/// </summary>
	private IEnumerator SantaIsComing(Vector3 spawnPosition)
	{
		if (gc.SantaIsComingAnime)
		{
			gc.SantaIsComingAnime.gameObject.SetActiveRecursively(true);
			// The spawn point's name must hold an integer after its first '_'. For example, a
			// point named "point_2" plays the clip "spawn2"; otherwise int.Parse throws.
			int spawnpoint = int.Parse(inst.CurrentMuffinSpawnPoint.name.Split(new Char[] {'_'})[1]);
			gc.SantaIsComingAnime["spawn" + spawnpoint].time = 0;
			gc.SantaIsComingAnime.Play("spawn" + spawnpoint);
			if (gc.SoundSantaIsComing != null)
			{
				AudioUtils.PlaySoundClip(gc.DoorAnimation.audio, gc.SoundSantaIsComing);
			}
			yield return new WaitForSeconds(2f);
			Instantiator.Instance.SpawnMuffin(0, inst.muffinPools[0].GetNextObject().PoolIndex, spawnPosition.x, spawnPosition.y, spawnPosition.z);

			yield return new WaitForSeconds(8f);
			gc.SantaIsComingAnime.gameObject.SetActiveRecursively(false);
		}
		else
		{
			// With no Santa animation the muffin spawns at once.
			Instantiator.Instance.SpawnMuffin(0, inst.muffinPools[0].GetNextObject().PoolIndex, spawnPosition.x, spawnPosition.y, spawnPosition.z);
		}
	}

	private IEnumerator MuffinPickupTest (PlayerController aPC, MuffinScript aMuffin)
	{
		yield return null;
	}




	/// <summary>
	/// currTime is in minutes: earlier stored minutes plus time since level load divided by 60.
	/// Each 29-30, 59-60, 119-120 and 179-180 window logs the XP-per-minute ratio once, guarded by
	/// a -1 default pref. For example, 600 run XP plus 300 earlier XP at 29.5 minutes logs
	/// 900/29.5, rounded to 31.
	/// </summary>
	private void AnalyticsLog ()
	{
		
		int thisLevel = GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1;
		float currTime = PrefsWriter.GetValue <float> ("time" + thisLevel, 0f) + (Time.timeSinceLevelLoad / 60f);
		float otherXps = PrefsWriter.GetValue <float> ("simpleXp" + thisLevel.ToString (), 0f);

		
		
		if (currTime > 29 && currTime < 30 && PrefsWriter.GetValue <float> ("time30" + thisLevel, -1f) == -1f) {
			PrefsWriter.SetValue <float> ("time30" + thisLevel, (xpGathered + otherXps) / currTime);

			Analytics.logEvent ("STATS", "LEVEL" + thisLevel, "XPRATIO", "30", Mathf.RoundToInt ((xpGathered + otherXps) / currTime));
			
			
		}
		
		if (currTime > 59 && currTime < 60 && PrefsWriter.GetValue <float> ("time60" + thisLevel, -1f) == -1f) {
			PrefsWriter.SetValue <float> ("time60" + thisLevel, (xpGathered + otherXps) / currTime);

			Analytics.logEvent ("STATS", "LEVEL" + thisLevel, "XPRATIO", "60", Mathf.RoundToInt ((xpGathered + otherXps) / currTime));
		}
		
		if (currTime > 119 && currTime < 120 && PrefsWriter.GetValue <float> ("time120" + thisLevel, -1f) == -1f) {
			PrefsWriter.SetValue <float> ("time120" + thisLevel, (xpGathered + otherXps) / currTime);

			Analytics.logEvent ("STATS", "LEVEL" + thisLevel, "XPRATIO", "120", Mathf.RoundToInt ((xpGathered + otherXps) / currTime));
		}
		
		if (currTime > 179 && currTime < 180 && PrefsWriter.GetValue <float> ("time180" + thisLevel, -1f) == -1f) {
			PrefsWriter.SetValue <float> ("time180" + thisLevel, (xpGathered + otherXps) / currTime);

			Analytics.logEvent ("STATS", "LEVEL" + thisLevel, "XPRATIO", "180", Mathf.RoundToInt ((xpGathered + otherXps) / currTime));
		}
		
		// The muffin milestones are an else-if chain, so one call logs at most one of them, and
		// each logs only while its pref still holds -1.
		if (muffinsGathered == 10 && PrefsWriter.GetValue <float> ("TOTAL_COUNTDEBUG10" + thisLevel, -1f) == -1f) {

			PrefsWriter.SetValue <float> ("TOTAL_COUNTDEBUG10" + thisLevel, currTime);
			Analytics.logEvent ("STATS", "LEVEL" + thisLevel, "MUFFIN", "10", Mathf.RoundToInt (currTime));


				
		} else if (muffinsGathered == 15 && PrefsWriter.GetValue <float> ("TOTAL_COUNTDEBUG15" + thisLevel, -1f) == -1f) {

			PrefsWriter.SetValue <float> ("TOTAL_COUNTDEBUG15" + thisLevel, currTime);

			Analytics.logEvent ("STATS", "LEVEL" + thisLevel, "MUFFIN", "15", Mathf.RoundToInt (currTime));

		} else if (muffinsGathered == 20 && PrefsWriter.GetValue <float> ("TOTAL_COUNTDEBUG20" + thisLevel, -1f) == -1f) {

			PrefsWriter.SetValue <float> ("TOTAL_COUNTDEBUG20" + thisLevel, currTime);
			Analytics.logEvent ("STATS", "LEVEL" + thisLevel, "MUFFIN", "20", Mathf.RoundToInt (currTime));
		}
		
	}
	
	public override void OnPlayerTurnEdgesRedForImmunity (float injuryImmunityTime, int playerId)
	{
		// The one local player always gets the effect; playerId is not consulted.
		gc.playerController.TurnEdgesRedForImmunity (injuryImmunityTime);
	}
	
	public override void OnButtonForceDisconnectPressed (System.Object sender, System.EventArgs ea)
	{
		gc.popUpSystem.HideStatusMessage (true);
	}
	
	public void OnRateGamePressed (System.Object sender, System.EventArgs args)
	{
		gc.popUpSystem.HidePopUpMessage ();
		// The rated flag is written before the rating page opens.
		PrefsWriter.SetValue <bool> ("GameWasRatedForVersion_1.0.2", true);
		
		ConditionalCompile.GoToGameRatingPage ();
	}

	public void OnPopupDismissed (System.Object sender, System.EventArgs args)
	{
		gc.popUpSystem.HidePopUpMessage ();
	}

	public void ShowRateTheGamePopup ()
	{
	}

	public void ShowFacebookPopUp ()
	{
	}

	public void OnFacebookGamePressed (System.Object sender, System.EventArgs args)
	{
		gc.popUpSystem.HidePopUpMessage ();

		// The popup is hidden before the external page opens.
		Application.OpenURL ("http://www.facebook.com/examplestudio");
	}

	public void ShowTwitterPopUp ()
	{
	}

	public void OnTwitterGamePressed (System.Object sender, System.EventArgs args)
	{
		// The popup is hidden before the external page opens.
		gc.popUpSystem.HidePopUpMessage ();

		Application.OpenURL ("http://twitter.com/#!/@examplestudio");
	}

	/// <summary>
	/// Raises PrestigeModeLevel in memory but stores it clamped to 0..4. For example, level 4
	/// becomes 5 in memory and 4 in prefs. The prefs then go to iCloudPrefsManager, and the camera
	/// zoom is saved before a scene change.
	/// </summary>
	private void SetNextPrestigeMode ()
	{
		gc.playerController.PrestigeModeLevel++;
		int prestigeMode = Mathf.Clamp (gc.playerController.PrestigeModeLevel, 0, 4);
		PrefsWriter.SetValueCS <int> ("PrestigeMode", prestigeMode);
		
		iCloudPrefsManager.SetPlayerPrefs ();
		if (gc.currCamera) {
			PrefsWriter.SetValueCSPM <float> ("ZoomValue_" + GamePlayController.Instance.LEVEL_ACTUALLY_LOADED, gc.currCamera.ZoomInPercent);
		}
	}

	/// <summary>
	/// Dismissing the story-end popup leads to the prestige-select menu. If level 8 is still
	/// locked, a beanstalk-unlock message is queued first, and its dismissal
	/// (OnUnlockLastLevelDismissed) does the advance instead.
	/// </summary>
	public void OnEndMessageDismissed (System.Object sender, System.EventArgs args)
	{

		gc.popUpSystem.HidePopUpMessage ();
		if (!PrefsWriter.GetValueCSPM <bool> ("LevelUnlocked" + 8, false)) {
			gc.popUpSystem.AddSimpleMessage (string.Format (Language.Instance.GetText ("STORY_END_UNLOCK_BEANSTALK"), CurrentPrestigeModeTitle ()), new System.EventHandler (OnUnlockLastLevelDismissed), gc.popUpSystem.popupSimple, false);
			gc.popUpSystem.ShowAllMessages ();
		} else {
			SetNextPrestigeMode ();
			ApplicationTools.LoadLevelMainMenuAtPrestigeModeSelect ();
		}
	}

	public void OnUnlockLastLevelDismissed (System.Object sender, System.EventArgs args)
	{
		gc.popUpSystem.HidePopUpMessage ();
		SetNextPrestigeMode ();
		ApplicationTools.LoadLevelMainMenuAtPrestigeModeSelect ();
	}
        




	/// <summary>
	/// Prestige levels 0 to 3 pick their own thumbnail and analytics page; any other value uses the
	/// "Boy" one. At level 4 the popup shows the final-rank text with an empty unlock line; below
	/// that it names the next rank. Dismissal goes to OnEndMessageDismissed.
	/// </summary>
	private void ShowEndGamePopup ()
	{
		AudioClip aSoundClip = ResourceLoader.LoadAudioClip ("SFX/EndGame");
		Texture aTexture; 
		switch (gc.playerController.PrestigeModeLevel) {
		case 0:
			Analytics.logPageView ("PRESTIGE", "PRINCE");
			aTexture = ResourceLoader.LoadTexture ("CharacterThumbs/Thumb_Prestige_Prince");
			break;
		case 1:
			Analytics.logPageView ("PRESTIGE", "KING");
			aTexture = ResourceLoader.LoadTexture ("CharacterThumbs/Thumb_Prestige_King");
			break;
		case 2:
			Analytics.logPageView ("PRESTIGE", "DARK LORD");
			aTexture = ResourceLoader.LoadTexture ("CharacterThumbs/Thumb_Prestige_DarkLord");
			break;
		case 3:
			Analytics.logPageView ("PRESTIGE", "EMPEROR");
			aTexture = ResourceLoader.LoadTexture ("CharacterThumbs/Thumb_Prestige_Emperor");
			break;
		default:
			Analytics.logPageView ("PRESTIGE", "BOY");
			aTexture = ResourceLoader.LoadTexture ("CharacterThumbs/Thumb_Prestige_Boy");
			break;
		}
		
		gc.popUpSystem.HidePopUpMessage ();
		string nextRank;
		string unlockMessage;
		if (gc.playerController.PrestigeModeLevel == 4) {
			nextRank = Language.Instance.GetText ("STORY_END_FINAL_RANK");
			unlockMessage = string.Empty;
		} else {
			nextRank = string.Format (Language.Instance.GetText ("STORY_END_NEXT_RANK"), NextPrestigeModeTitle ());
			unlockMessage = NextPrestigeModeTitle () + " " + Language.Instance.GetText ("MODE") + " " + Language.Instance.GetText ("UNLOCKED");
		}
		gc.popUpSystem.AddCharacterUnlockWithDescriptionMessage (aTexture, null, Language.Instance.GetText ("STORY_END_TEXT") + "\n\n" + nextRank,
			unlockMessage, new System.EventHandler (OnEndMessageDismissed),
			gc.popUpSystem.popupWithThumbAndDescription, aSoundClip);
		gc.popUpSystem.ShowAllMessages ();
		gc.popUpSystem.ShowAllMessages ();
		
	}
	public override void OnLavaBossKilled ()
	{
		// Runs only when the stored PlayerMode is at least the stored PrestigeMode.
		if (PrefsWriter.GetValueCS <int> ("PlayerMode", 0) >= PrefsWriter.GetValueCS <int> ("PrestigeMode", 0)) {
			
			gc.pauseMenuController.MuffinCountSet (muffinsGathered);
			int oldPlayerLevel = PrefsWriter.GetValueCSPM <int> ("PLAYER_LEVEL", 1);
			int xpForThisLevel = 0;
			int xpForThisLevelWithBonusAdded = 0;
			// With a level multiplier m below 1, both values become ceil(XP * m). Otherwise the
			// in-game value stays raw and only the bonus total is scaled. For example, 1000 XP
			// with m = 1.5 gives a bonus total of 1500.
			if (GConst.LEVEL_DIFFICULTY_XP_MULTIPLIER [GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2] < 1.0f) {
				// added together: clamp down
				xpForThisLevelWithBonusAdded = Mathf.CeilToInt (this.XpGathered * GConst.LEVEL_DIFFICULTY_XP_MULTIPLIER [GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2]);
				xpForThisLevel = xpForThisLevelWithBonusAdded;
			} else {
				// seperate values, inGame uses original value:
				xpForThisLevel = this.XpGathered;
				xpForThisLevelWithBonusAdded = Mathf.CeilToInt (xpForThisLevel * GConst.LEVEL_DIFFICULTY_XP_MULTIPLIER [GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2]);
			}
			
			
			
			if (GamePlayController.Instance.playerController.PrestigeModeLevel > 0) {
				
				// Adds the prestige surplus ceil(XP * p - XP), using index PrestigeModeLevel - 1.
				// For example, 1000 XP with p = 1.25 adds 250.
				xpForThisLevelWithBonusAdded +=  Mathf.CeilToInt (this.XpGathered * GConst.PRESTIGE_MODE_MULTIPLIER [GamePlayController.Instance.playerController.PrestigeModeLevel - 1] - this.XpGathered);               
			}
			
			if (GamePlayController.Handler is MultiPlayerGC) {
				// The MultiPlayerGC handler adds another 20 percent of the raw XP, rounded up.
				xpForThisLevelWithBonusAdded +=  Mathf.CeilToInt (this.XpGathered * 1.2f - this.XpGathered);               
			}
			
			// count hard values, this is used for display:
			int totalXp = PrefsWriter.GetValueCSPM <int> ("XP", 0);
			
			// The pause menu gets the stored total XP plus the bonus total, together with the
			// player level read before this run.
			gc.pauseMenuController.UpdatePointsAndStuff (oldPlayerLevel, xpForThisLevelWithBonusAdded + totalXp);
			ShowEndGamePopup ();
		}
	}

	/// <summary>
	/// A press while a popup is open only closes the popup. In the tutorial, when the "L.U.P." pref
	/// is above 0 and no character has been upgraded, the first press shows message 8 instead of
	/// restarting.
	/// </summary>
	public override void OnButtonRestartPressed ()
	{
		if (gc.popUpSystem.IsShowingMessage) {
			gc.popUpSystem.HidePopUpMessage ();
			return;
		}
		
		if (TutorialMode && PrefsWriter.GetValueCS <int> ("L.U.P.", 0) > 0 && AllCharactersAtLvl1()) {
			if (tutorialUnspentPointsShown) {
				RestartLevel();
			} else {
				CheckAndShowTutorialMessage(8);
				tutorialUnspentPointsShown = true;
			}
		} else {
			RestartLevel();
		}
	}

	/// <summary>
	/// Returns false as soon as any card has CurrentLevel above 0; an empty item list gives true.
	/// </summary>
	private bool AllCharactersAtLvl1() {
		foreach (CharacterCard c in GamePlayController.Instance.pauseMenuController.characterUpgradeMenus.Items) {
			if (c.CurrentLevel > 0) {
				return false;
			}
		}
		return true;
	}

	#region load players

	protected override IEnumerator WaitToLoadPlayersCoroutine ()
	{
		// Waits one frame before restarting the SendPlayerPrefs coroutine.
		yield return null;
		
		
			base.StopCoroutine ("SendPlayerPrefs");
			base.StartCoroutine ("SendPlayerPrefs");
	}

	public override void InitializePerks ()
	{
		// Perk slots 0 to 5 are active only when their "PERK_i" pref is exactly 1.
		for (int i = 0; i < 6; i++) {
			gc.playerController.SetPerkActive (i, PrefsWriter.GetValueCSPM <int> ("PERK_" + i, 0) == 1);
		}
	}

	protected override IEnumerator InitPlayers ()
	{
		
		
		// The death animation is stopped and the player moved to a random spawn position before
		// ShowAndSpawn makes it visible.
		gc.playerController.CurrentPlayerType.StopAnimDie ();
		
		gc.playerController.XForm.position = gc.GetRndSpawnPosition ();
		gc.playerController.ClearParticles ();
		
		gc.playerController.ShowAndSpawn ();
		yield return null;
	}

	protected override void DeactivateEnemies ()
	{
		// Walks the list from the end, then clears Instantiator.Instance.activeEnemies, so
		// afterwards no enemy is listed as active.
		for (int i = inst.activeEnemies.Count - 1; i >= 0; i--) {
			inst.activeEnemies [i].SimpleDeactivate ();
		}
		
		Instantiator.Instance.activeEnemies.Clear ();
	}
	#endregion

	#region update Muffins

	public override Vector3 GetValidMuffinSpawnPosition ()
	{
		
		// The first call picks the spawn position closest to the player by squared distance and
		// asks it for a point at the difficulty for 0 muffins. Later calls step on from the
		// current point, using the difficulty for the muffins gathered so far.
		if (!inst.CurrentMuffinSpawnPoint) {
			if (inst.muffinSpawnPositions.Items.Count > 0) {
				// The starting bound of 10000 in squared distance means positions 100 units or
				// more away are never chosen; if none is closer, an error is logged.
				float minDistance = 10000f;
				int index = -1;
				
				Vector3 playerPosition = GamePlayController.Instance.playerController.XForm.position;
				for (int i = 0; i < inst.muffinSpawnPositions.Items.Count; i++) {
					
					if ((inst.muffinSpawnPositions.Items [i].transform.position - playerPosition).sqrMagnitude < minDistance) {
						minDistance = (inst.muffinSpawnPositions.Items [i].transform.position - playerPosition).sqrMagnitude;
						index = i;
					}
				}
				
				if (index != -1) {
					inst.CurrentMuffinSpawnPoint = inst.muffinSpawnPositions [index].GetNextSpawnPoint (DifficultyManager.GetCurrentDifficulty (0));
				} else {
					DebugMuffin.LogError ("muffin spawning can't find distance to player");
				}
				
				
				
			} else {
				DebugMuffin.LogError ("no muffin spawn points initialized");
			}
		} else {
			inst.CurrentMuffinSpawnPoint = inst.CurrentMuffinSpawnPoint.GetNextSpawnPoint (DifficultyManager.GetCurrentDifficulty (MuffinsGathered));
		}
		
		// The offset lies on a sphere of spawnPointRadius, but z is dropped, so the muffin stays
		// in the spawn point's plane and at most that radius from it.
		var randomOffset = UnityEngine.Random.onUnitSphere * inst.CurrentMuffinSpawnPoint.spawnPointRadius;
		
		return inst.CurrentMuffinSpawnPoint.transform.position + new Vector3 (randomOffset.x, randomOffset.y, 0);
	}

	protected override IEnumerator SpawnFirstMuffin ()
	{
		// The Christmas path takes the position first and passes it to SantaIsComing, which spawns
		// the muffin after its animation. The other path waits 0.5 seconds and spawns directly.
		if (gc.ChristmasLevelLoaded)
		{
			Vector3 vp = GetValidMuffinSpawnPosition();
			yield return new WaitForSeconds(-1.5f);
			StopCoroutine("SantaIsComing");
			StartCoroutine("SantaIsComing", vp);
			
		}
		else
		{
			yield return new WaitForSeconds (0.5f);
			Vector3 vp = GetValidMuffinSpawnPosition();
			Instantiator.Instance.SpawnMuffin(0, inst.muffinPools[0].GetNextObject().PoolIndex, vp.x, vp.y, vp.z);
		}
	}
	#endregion



	public override void OnPlayerFallThroughHole (PlayerController aPlayerController, Vector3 respawnPosition)
	{
		// Falling into the hole is handled as falling into fire, with the respawn position passed
		// along.
		aPlayerController.FallInFire (respawnPosition);
	}

	PlayerController CreatePlayer (PlayerController aPlayerController)
	{
		// Instantiates a copy of the given player at the first player spawn position with no
		// rotation; OnLevelSetupReady stores the copy in place of the original.
		return (PlayerController)MonoBehaviour.Instantiate (aPlayerController, gc.playerSpawnPositions [0].position, Quaternion.identity);
		
	}

	public override void OnEnemyKilled (bool mustDeactivate, PlayerController pc, EnemyModel aEnemy)
	{
		// Without an owner the kill is only logged: no XP, score or counters.
		if (pc == null) {
			DebugMuffin.LogError ("Owner not set!!");
		} else {
			
			xpGathered += aEnemy.XPPoints;
			
			Instantiator.Instance.SpawnScoreText (aEnemy.XForm.position, aEnemy.XPPoints);

			// The muffin spawner reads this zeroed streak, as the comment below says.
			this.KillCount++;
			// so you don't get muffins without touching anything for too long
			// set to 0, muffin spawner will do the rest:
			this.MuffinsGatheredWithoutEnemyKill = 0;
			gc.playerController.CurrentPlayerType.STATS_KILL_COUNT++;
			
			
			// Counts tutorial kills only while the player is alive. The fourth one asks for
			// message 1, which also needs at least one earlier death.
			if (TutorialMode && gc.playerController.Alive) {
				tutorialEnemyKills++;
				if (tutorialEnemyKills == 4) {
					CheckAndShowTutorialMessage (1);
				}
			}
		}
	}

	public override void OnPlayerShootHeavyWeapon (PlayerController aPlayer, Vector2 shakeData)
	{
		gc.currCamera.StartShaker (shakeData);
	}
	
	public override void OnShakeCameraVertical (PlayerController aPlayer, Vector2 shakeData)
	{
		gc.currCamera.StartVerticalShaker (shakeData);
	}

	public override void OnFreezeEnemy (EnemyModel enemy, float frostLength, PlayerController owner)
	{
		// The owner's current character must be a SnowMan or the cast throws. The frost time comes
		// from WeaponTable.FROST_LENGTH_YETI indexed by the Yeti's character level. Large enemies
		// get a large ice cube, small or flying ones a small one, and any other enemy type gets
		// nothing.
		if (enemy is EnemyLarge) {
			((SnowMan)owner.CurrentPlayerType).SpawnLargeIceCube (enemy, WeaponTable.FROST_LENGTH_YETI [owner.characters [(int)PlayerType.CharacterType.Yeti].CharacterLevel], owner);
		} else if (enemy is EnemySmall || enemy is EnemyFlying) {
			((SnowMan)owner.CurrentPlayerType).SpawnSmallIceCube (enemy, WeaponTable.FROST_LENGTH_YETI [owner.characters [(int)PlayerType.CharacterType.Yeti].CharacterLevel], owner);
		}
	}

	/// <summary>
	/// The owner's current character must be a SnowMan, or the cast throws.
	/// </summary>
	public override void OnSpawnIceWall (Vector3 position, int characterLvl, PlayerController owner)
	{
		((SnowMan)owner.CurrentPlayerType).SpawnIceWall (position, characterLvl);
	}

	public override void StartSpawningEnemies ()
	{
		// Guarded by inst.StartedSpawningEnemies so a second call only logs a warning. Spawning
		// runs as a coroutine on Instantiator with gc.MaxEnemiesAtATime and 1.5f.
		if (!inst.StartedSpawningEnemies) {

			if (TutorialMode) {
				StartCoroutine("ShowDelayedInGameTutorialMessage", 0);
			}
			
			Instantiator.Instance.StartCoroutine (Instantiator.Instance.SpawnEnemiesCR (gc.MaxEnemiesAtATime, 1.5f));
		} else {
			DebugMuffin.LogWarning ("tried to start spawning enemies more than once");
		}
	}



	/// <summary>
	/// Resets the lives UI to its starting position and picks the muffin icon material: index 3 on
	/// Christmas, 6 on the beanstalk level and 0 otherwise. The highscore icon changes only in the
	/// first two cases.
	/// </summary>
	public override void ShowGUI ()
	{
		Transform playerLivesUIParent = gc.playerLivesUI[0].transform.parent;
		playerLivesUIParent.localPosition = gc.initialPlayerLivesParentPosition;
		
		if (gc.ChristmasLevelLoaded)
		{
			gc.inGameMuffinIcon.renderer.material = gc.muffinIconMaterials [3];
			gc.highscoreMuffinIcon.renderer.material = gc.muffinIconMaterials [3];
		}
		else if (gc.BeanStalkLevelLoaded)
		{
			gc.inGameMuffinIcon.renderer.material = gc.muffinIconMaterials [6];
			gc.highscoreMuffinIcon.renderer.material = gc.muffinIconMaterials [6];
		}
		else
		{
			gc.inGameMuffinIcon.renderer.material = gc.muffinIconMaterials [0];
		}
		
		
		gc.inGameMuffinIconBlue.active = false;
	}


	/// <summary>
	/// Only the most recently started slowdown coroutine is kept here.
	/// </summary>
	protected Coroutine slowdownCoroutine;

	/// <summary>
	/// Each slowdown runs as its own coroutine; OnPlayerDied stops it through its handle to cancel it.
	/// </summary>
	public override void ChangeGameSpeed (float slowdownTime, float enemySlowSpeed, bool slowedDownByPerk, int playerID = 0)
	{
		
		slowdownCoroutine = base.StartCoroutine (ChangeGameSpeedCR (slowdownTime, enemySlowSpeed, slowedDownByPerk));
	}


	/// <summary>
	/// Sets the slowed enemy speed, and for a perk slowdown also lowers the music pitch to 0.5,
	/// disables the perk button and shows the speed trail. It refreshes every active enemy so the
	/// speed takes effect, waits, then restores speed 1 and refreshes them again.
	/// </summary>
	protected override IEnumerator ChangeGameSpeedCR (float slowdownTime, float enemySlowSpeed, bool slowedDownByPerk)
	{


		inSlowDownByPerk = slowedDownByPerk;
		gc.SetGlobalEnemyAnimationSpeed (enemySlowSpeed, slowedDownByPerk);

		if (slowedDownByPerk) {
			gc.musicManager.FadePitch (0.5f, 0.5f);
			gc.inputController.SetPerkButtonActive (false);
			gc.playerController.SetPlayerSpeedTrailEnabled (true);
		}

		foreach (EnemyModel enemy in Instantiator.Instance.activeEnemies) {
			enemy.RefreshEnemyAnimationSpeed ();
		}
		
		// WaitForSeconds uses scaled time, so the slowdown lasts longer while the game is paused
		// with Time.timeScale 0.
		yield return new WaitForSeconds (slowdownTime);
		
		gc.SetGlobalEnemyAnimationSpeed (1.0f, slowedDownByPerk);

		if (slowedDownByPerk) {
			gc.musicManager.FadePitch (1.0f, 0.5f);
			gc.playerController.SetPlayerSpeedTrailEnabled (false);
		}

		foreach (EnemyModel enemy in Instantiator.Instance.activeEnemies) {
			enemy.RefreshEnemyAnimationSpeed ();
		}
		
		inSlowDownByPerk = false;
		
	}

	
	/// <summary>
	/// A press while a popup is open only closes it. Otherwise, if not already paused, it stops the
	/// music, shows the grayscale pause menu and hides the gameplay GUI. Time.timeScale is set to 0
	/// last, which freezes scaled-time coroutines until OnButtonBackToMenuPressed sets it back to
	/// 1.
	/// </summary>
	public override void OnButtonPausePressed (System.Object sender, System.EventArgs ea)
	{
		if (gc.popUpSystem.IsShowingMessage) {
			gc.popUpSystem.HidePopUpMessage ();
			return;
		}
		
		if (!gc.InPauseMenu) {
			gc.musicManager.StopCoroutine ("FadeGameplayMusic");
			gc.musicManager.StopMusic ();
			
			gc.pauseMenuController.pauseCamera.enabled = true;
			gc.pauseMenuController.mainCameraGrayscaleEffect.enabled = true;
			gc.pauseMenuController.ShowPauseMenu (true);
			
			gc.popUpSystem.HidePopUpMessage ();
			gc.StopCoroutine ("RealTimePause");
			
			gc.ShowGamePlayGUI (false);
			
			Time.timeScale = 0.0f;
		}
	}

	// only in  single player, MUTLIPLAYER is destroying instance when respawning
	public override void OnEnemyFallThroughHole (EnemyModel aEnemy)
	{
		// The enemy is always deactivated first. A lava ball then lands on the Diablo boss if both
		// it and the player are alive; any other enemy is respawned.
		OnEnemyDeactivated (aEnemy);
		
		
		if (aEnemy is EnemyLavaBall) {
			
			if (gc.Diablo && gc.playerController.Alive) {
				gc.Diablo.ThrowABallOnBossHead ();
			}
			
		} else {
			
			// Uses the same two conditions as TutorialMode, with a living player also required.
			if (gc.LEVEL_ACTUALLY_LOADED == 2 && PrefsWriter.GetValueCS <bool> ("noob at device", true) && gc.playerController.Alive) {
					CheckAndShowTutorialMessage (2);
				
			}
			
			if (!(aEnemy is EnemyFlying) || gc.LEVEL_ACTUALLY_LOADED != 10) {
				// The respawn is angry and uses a spawn index from Random.Range(-1, 2), so -1, 0
				// or 1. Flying enemies on scene index 10 are not respawned.
				GamePlayController.Handler.OnInstantiatorSpawnedEnemy (aEnemy.EnemyType (), aEnemy.PoolIndex, UnityEngine.Random.Range (-1, 2), true);
			}
		}
	}




	void InitTutorialMode ()
	{
		tutorialEnemyKills = 0;
	}






	/// <summary>
	/// Runs the base setup first. When the level has both layouts, a PlayerMode above 0 keeps the
	/// hard one and otherwise the easy one, and the other is destroyed. The radar dots are
	/// destroyed and the player is replaced by a spawned copy. The start is then handed to the
	/// loading screen if there is one, or ReadyToStartLevel runs at once. Perks are applied last in
	/// both cases.
	/// </summary>
	public override void OnLevelSetupReady (LevelSetUp aLevelSetUp)
	{
		base.OnLevelSetupReady (aLevelSetUp);
		if (aLevelSetUp.easyLevelLayout && aLevelSetUp.hardLevelLayout) {
			
			if (PrefsWriter.GetValueCS <int> ("PlayerMode", 0) > 0) {
				Destroy (aLevelSetUp.easyLevelLayout);
				aLevelSetUp.hardLevelLayout.SetActiveRecursively (true);
				
			} else {
				
				Destroy (aLevelSetUp.hardLevelLayout);
				aLevelSetUp.easyLevelLayout.SetActiveRecursively (true);
			}
		}
		

		Destroy (gc.playerRadarDotTransform.gameObject);
		Destroy (gc.enemyLargeRadarDotTransform.gameObject);
		Destroy (gc.enemyRadarDotTransform.gameObject);
		Destroy (gc.muffinRadarDotTransform.gameObject);
		
		gc.playerController = CreatePlayer (gc.playerController);
		gc.SetPrefsForLocalUnlockedCharacters ();
		
		InitializeMusicManager ();
		

		if (gc.LoadingScreenObject) {
			
			gc.LoadingScreenObject.LevelWasLoaded (false);
			
		} else {
				ReadyToStartLevel ();
		}
		InitializePerks ();
	}



	public override void ReadyToStartLevel ()
	{
		
		// Allows cloud updates, shows popups queued during loading and clears the "going solo"
		// text before play starts.
		GeneralPurposeVariables.CanReceiveCloudUpdates = true;
		gc.popUpSystem.ShowAllMessages ();
		
		PrefsWriter.goingSoloMessage = string.Empty;
		
		// With any perk unlocked, the spawner is started and its enemies removed, the tutorial GUI
		// is dropped, and the player picks perks before playing. Otherwise the tutorial GUI is
		// initialized (tutorial) or dropped with the same spawner start, and RestartLevel begins
		// the run.
		if (gc.pauseMenuController.PerksUnlocked () != 0) {
			StartSpawningEnemies ();
			DeactivateEnemies ();
			
			if (gc.TutorialGUIManager) {
				gc.TutorialGUIManager.DeactivateAndDestroy ();
			}
			
			ShowPerkSelectionMenu ();
		} else {

			if (gc.TutorialGUIManager) {
				if (TutorialMode) {

					gc.TutorialGUIManager.Initialize();
				}else{
					StartSpawningEnemies();
					DeactivateEnemies();
					gc.TutorialGUIManager.DeactivateAndDestroy();
				}
				
			}

			RestartLevel ();
			
		}
	}

	/// <summary>
	/// After the base restart, tutorial kills are reset. Muffins start spawning only when no
	/// tutorial GUI is showing. The beanstalk level resets its modules and spawns the first one.
	/// </summary>
	protected override void RestartLevel ()
	{
		base.RestartLevel ();

		if (TutorialMode) {
			InitTutorialMode ();
			
		}
		
		if (gc.TutorialGUIManager) {
			if (!gc.TutorialGUIManager.ShowingGUI) {
				StartSpawningMuffins();
			}
			
		} else {
			StartSpawningMuffins();
		}

		if (gc.BeanStalkLevelLoaded) {
			
			gc.LevelModuleController.ResetToInitialState();
			SpawnLevelModule();
		}

		draculaAppearCount = 0;
	}

	/// <summary>
	/// Most messages appear once ever: their "TutMsgShown" pref is set before the popup is queued.
	/// Message 3 has no such pref and shows when the tutorial death count is 1, 5, 9 and so on; for
	/// example, 5 gives (5 - 1) % 4 = 0. Numbers 6 and outside 0 to 8 queue nothing.
	/// </summary>
	public void CheckAndShowTutorialMessage (int msgNr)
	{
			switch (msgNr) {
			case 0:
				if (!PrefsWriter.GetValueCS <bool> (("TutMsgShown" + msgNr), false)) {
					
					PrefsWriter.SetValueCS <bool> (("TutMsgShown" + msgNr), true);
					AudioClip aMaleClip = ResourceLoader.LoadAudioClip ("VFX/Tutorials/HelpYouUnlock");
					gc.popUpSystem.AddSimpleMessage (Language.Instance.GetText ("TUTORIAL_GO_GET_MY_MUFFINS_BACK"), new System.EventHandler (OnPopUpHideOnClickClicked), gc.popUpSystem.popupSimple, true, aMaleClip);
				}
				break;
			
			case 1:
				// Message 1 also requires at least one tutorial death.
				if (!PrefsWriter.GetValueCS <bool> (("TutMsgShown" + msgNr), false) && TutorialPlayerDeadCount > 0) {
					PrefsWriter.SetValueCS <bool> (("TutMsgShown" + msgNr), true);
					AudioClip aMaleClip = ResourceLoader.LoadAudioClip ("VFX/Tutorials/DontMindCreatures");
					gc.popUpSystem.AddTutorialMessageWithImage (Language.Instance.GetText ("TUTORIAL_DONT_MIND_THOSE_CREATURES"), new System.EventHandler (OnPopUpHideOnClickClicked), gc.popUpSystem.PopupTutorialWithImage, 0, aMaleClip);
				}
				break;
			
			case 2:
				if (!PrefsWriter.GetValueCS <bool> (("TutMsgShown" + msgNr), false)) {
					PrefsWriter.SetValueCS <bool> (("TutMsgShown" + msgNr), true);
					AudioClip aMaleClip = ResourceLoader.LoadAudioClip ("VFX/Tutorials/DontMessWithAngry");
					gc.popUpSystem.AddTutorialMessageWithImage (Language.Instance.GetText ("TUTORIAL_ANGRY_CREATURE"), new System.EventHandler (OnPopUpHideOnClickClicked), gc.popUpSystem.PopupTutorialWithImage, 1, aMaleClip);
				}
				break;
			
			case 3:
				if (TutorialPlayerDeadCount > 0 && (TutorialPlayerDeadCount - 1) % 4 == 0) {
					
					AudioClip aMaleClip = ResourceLoader.LoadAudioClip ("VFX/Tutorials/Pick10inARow");
					gc.popUpSystem.AddTutorialMessageWithImage (Language.Instance.GetText ("TUTORIAL_PICK_10_MUFFINS_IN_A_ROW"), new System.EventHandler (OnPopUpHideOnClickClicked), gc.popUpSystem.PopupTutorialWithImage, 2, aMaleClip);
				}
				break;
			
			
			case 4:
				if (!PrefsWriter.GetValueCS <bool> (("TutMsgShown" + msgNr), false)) {
					PrefsWriter.SetValueCS <bool> (("TutMsgShown" + msgNr), true);
					AudioClip aMaleClip = ResourceLoader.LoadAudioClip ("VFX/Tutorials/ReachCharacterLevel");
					gc.popUpSystem.AddSimpleMessage (Language.Instance.GetText ("TUTORIAL_NEXT_STAGE_CHARACTER_LEVEL"), new System.EventHandler (OnPopUpHideOnClickClicked), gc.popUpSystem.popupSimple, true, aMaleClip);
				}
				break;

			case 5: if (!PrefsWriter.GetValueCS <bool> (("TutMsgShown" + msgNr), false))
			{
				PrefsWriter.SetValueCS <bool> (("TutMsgShown" + msgNr), true);
				AudioClip aMaleClip = ResourceLoader.LoadAudioClip ("VFX/Tutorials/CharacterPointLevelUp");
				gc.popUpSystem.AddTutorialMessageWithImage (Language.Instance.GetText ("TUTORIAL_LEVEL_UP_GET_ONE_POINT"), 
						new System.EventHandler (OnPopUpHideOnClickClicked), gc.popUpSystem.PopupTutorialWithImage, 3, aMaleClip);
				// Message 5 also starts the pause menu's character level-up animation.
				gc.pauseMenuController.StartCoroutine ("LvlUpCharactersAnimate");
			} 
				break;

			case 6:
				break;
			
			case 7:
				if (!PrefsWriter.GetValueCS <bool> (("TutMsgShown" + msgNr), false)) {
					PrefsWriter.SetValueCS <bool> (("TutMsgShown" + msgNr), true);
					AudioClip aMaleClip = ResourceLoader.LoadAudioClip ("VFX/Tutorials/MakeCharactersStronger");
					gc.popUpSystem.AddSimpleMessage (Language.Instance.GetText ("TUTORIAL_MAKE_CHARACTERS_STRONGER"), new System.EventHandler (OnPopUpHideOnClickClicked), gc.popUpSystem.popupSimple, true, aMaleClip);
				}
				break;

			case 8:
				if (!PrefsWriter.GetValueCS <bool> (("TutMsgShown" + msgNr), false)) {
					PrefsWriter.SetValueCS <bool> (("TutMsgShown" + msgNr), true);
					AudioClip aMaleClip = ResourceLoader.LoadAudioClip ("VFX/Tutorials/UnspentPoints");
					gc.popUpSystem.AddSimpleMessage (Language.Instance.GetText ("TUTORIAL_UNSPENT_CHARACTER_POINTS"), new System.EventHandler (OnPopUpHideOnClickClicked), gc.popUpSystem.popupSimple, true, aMaleClip);
				}
				break;
			}
		
		
		// Runs in every case, so messages queued elsewhere are shown even when this call adds
		// none.
		gc.popUpSystem.ShowAllMessages ();
	}

	private void CheckIfUnlockOccured ()
	{

		// The Bull check uses the lifetime total: the stored "TOTAL_COUNT" plus this run's
		// muffins.
		gc.CheckIfBullUnlocked (PrefsWriter.GetValueCSPM <int> ("TOTAL_COUNT", 0) + muffinsGathered);
		if (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2 < 8) {

			// Applies only to scene indices whose level index (LEVEL_ACTUALLY_LOADED - 2) is below
			// 8. Equality means the unlock fires once per run, at the exact required count for the
			// next level.
			if (muffinsGathered == DifficultyManager.MuffinsRequierdToUnlockLevel (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1)) {
				
				bool levelUnlocked =
										PrefsWriter.GetValueCSPM <bool> ("LevelUnlocked" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1).ToString (),
														 false);
				if (!levelUnlocked) {
					
					// storing these values:
					
					PrefsWriter.SetValueCSPM <bool> ("LevelUnlocked" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1).ToString (), true);
					Texture levelThumb = gc.levelThumbsMaterials [GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2].GetTexture ("_MainTex");
					string levelUnlockedText = Language.Instance.GetText ("LEVEL_NAME_" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1)) + "\n" + Language.Instance.GetText ("LEVEL_UNLOCKED");
					// In the tutorial the popup offers a button that opens the forest level
					// through OnVisitLevelForestClicked; otherwise a plain unlock popup is queued.
					if (TutorialMode) {
						gc.popUpSystem.AddLevelUnlockWithButtonsMessage (levelThumb, Language.Instance.GetText ("TUTORIAL_FOREST_UNLOCKED_POPUP"), levelUnlockedText, new System.EventHandler (OnVisitLevelForestClicked), new System.EventHandler (OnPopUpHideOnClickClicked), gc.popUpSystem.popupWithThumbAndConfirmButtons, gc.popUpSystem.soundUnlock);
					} else {
						gc.popUpSystem.AddLevelUnlockedMessage (levelThumb, levelUnlockedText, new System.EventHandler (OnPopUpHideOnClickClicked), gc.popUpSystem.popupLevelUnlocked, gc.popUpSystem.soundUnlock);	
					}
					
					
					if (TutorialMode) {
						
						TutorialMode = false;
						
					}

					animateLevelSelectButton = true;
					
					Analytics.logEvent ("LEVEL", GConst.LEVEL_NAMES [GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2], "UNLOCK", "MUFFIN UNLOCK", GConst.LEVEL_NAMES [GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2], 1);

				}
			}
		}
		

		int characterArrayLength = GConst.UNLOCK_ORDER.Length;
		// Reset on every check. GetNewRandomCharacterType returns this character on the next
		// pickup, so a newly unlocked character becomes the player's next form. For example, 40
		// stored plus 10 in this run equals a 50-muffin requirement.
		gc.UnlockedCharacterIndex = -1;
		
		int muffinsForUnlock = PrefsWriter.GetValueCSPM <int> ("TOTAL_COUNT", 0) + muffinsGathered;
		// drac and bull cant be unlocked like this:
		for (int i = 4; i < characterArrayLength; i++) {
			if (muffinsForUnlock == gc.pauseMenuController.characterUpgradeMenus [(int)GConst.UNLOCK_ORDER [i]].muffinsRequiredToUnlock) {
				
				// Bull, Health and PerkSlots only get a popup here, never an unlock record. In
				// demo mode entries at or past DEMO_MAX_UNLOCKED_CHARACTER_ORDER_INDEX are not
				// unlocked either.
				if (GConst.UNLOCK_ORDER [i] != PlayerType.CharacterType.Bull && 
								GConst.UNLOCK_ORDER [i] != PlayerType.CharacterType.Health && 
					GConst.UNLOCK_ORDER [i] != PlayerType.CharacterType.PerkSlots) {
					
					if (!GConst.DemoModeCharacters || i < GConst.DEMO_MAX_UNLOCKED_CHARACTER_ORDER_INDEX) {
										
						gc.UnlockedCharacterIndex = (int)GConst.UNLOCK_ORDER [i];
						PrefsWriter.SetValueCSPM <bool> ("CharacterUnlocked" + GConst.UNLOCK_ORDER [i].ToString (), true);
						
						// probably no reason to bother about unlocking when in a game (as you are to give muffins away), but just to be save...
						gc.playerController.unlockedCharacters.Add (GConst.UNLOCK_ORDER [i]);
					}
				}
				
				// Popups are queued only for character type values below 18, and only when both
				// thumbnails load. In demo mode entries past the limit get a hidden message with
				// an empty title.
				if ((int)GConst.UNLOCK_ORDER [i] < 18) {
					Texture unlockedThumbnail = ResourceLoader.LoadCharacterTexture (GConst.UNLOCK_ORDER [i], false);
					Texture thumbnail = ResourceLoader.LoadCharacterTexture (GConst.UNLOCK_ORDER [i], true);
					
					if (thumbnail == null || unlockedThumbnail == null)
						DebugMuffin.LogError ("Resource textures not found for character images, for: " + GConst.UNLOCK_ORDER [i]);
					else {
						
						
						string characterUnlocked = Language.Instance.GetText ("CHARACTER_NAME_" + (int)GConst.UNLOCK_ORDER [i]) + " " + Language.Instance.GetText ("UNLOCKED");
						bool showMessage = true;
						if (GConst.DemoModeCharacters) {
							if (i >= GConst.DEMO_MAX_UNLOCKED_CHARACTER_ORDER_INDEX) {
								
								showMessage = false;
								characterUnlocked = string.Empty;
							}
						}
						
						gc.popUpSystem.AddCharacterUnlockWithDescriptionMessage (unlockedThumbnail, 
								thumbnail, 
								Language.Instance.GetText ("CHARACTER_DESCRIPTION_" + (int)GConst.UNLOCK_ORDER [i]), 
								characterUnlocked, 
								new System.EventHandler (OnPopUpHideOnClickClicked), 
								gc.popUpSystem.popupWithThumbAndDescription, gc.popUpSystem.soundUnlock, showMessage);	
					}
				}
			}
		}
		
		gc.popUpSystem.ShowAllMessages ();
	}

	public override void OnPlayerControllerSurvivedFire (PlayerController aPlayerController, Vector3 respawnPosition)
	{
		// The player is moved to the respawn point and given a 1-second god mode.
		aPlayerController.XForm.position = respawnPosition;
		aPlayerController.StartCoroutine ("GodModeTimer", 1.0f);
	}

	public override void SpawnLevelModule ()
	{
		DebugMuffin.LogWarning ("SInglePlayerBeanstalk not loaded!!");
	}

	/// <summary>
	/// Runs the base initialization first. The rope over the pit is shown only in tutorial mode,
	/// and its reference is kept so the TutorialMode setter can hide it.
	/// </summary>
	protected override void InitializeGamePlayController (LevelSetUp aLevelSetUp)
	{
		base.InitializeGamePlayController (aLevelSetUp);
		
		// rope over pit:
		if (aLevelSetUp.ropeOverPit) {
			if (TutorialMode) {
				aLevelSetUp.ropeOverPit.gameObject.SetActiveRecursively (true);
			} else {
				aLevelSetUp.ropeOverPit.gameObject.SetActiveRecursively (false);
				
			}
			ropeOverPit = aLevelSetUp.ropeOverPit;
		}
		
		
	}

	/// <summary>
	/// A press while a popup is open only closes it. Otherwise it shows the upgrade menu, asks for
	/// message 7 in the tutorial when the "L.U.P." pref is above 0, and hides the perk and pause
	/// menus.
	/// </summary>
	public override void OnCharacterUpgradeMenuPressed (PauseMenuController pauseMenuController)
	{
		if (gc.popUpSystem.IsShowingMessage) {
			gc.popUpSystem.HidePopUpMessage ();
			return;
		}
		pauseMenuController.ShowCharacterUpgradeMenu (true);
		
		if (TutorialMode && PrefsWriter.GetValueCS <int> ("L.U.P.", 0) > 0) {
			CheckAndShowTutorialMessage (7);
		}
		
		
		pauseMenuController.HidePerkSelectionMenu ();
		pauseMenuController.ShowPauseMenu (false);
		pauseMenuController.scrollListCamera.gameObject.active = true;
	}

	/// <summary>
	/// Players are added when they wake and are never removed in this class.
	/// </summary>
	List<PlayerController> enemyTargets = new List<PlayerController> ();




	public override void OnPlayerHasAwaken (PlayerController playerController)
	{
		enemyTargets.Add (playerController);
	}

	public override List<PlayerController> EnemyTargets {
		get {
			return enemyTargets;
		}
		
	}

	protected override string GetMuffinCountText ()
	{
			return "0";
	}

	// Go to main menu
	public override void OnButtonBackToMenuPressed ()
	{
		// A press while a popup is open only closes it. Otherwise Time.timeScale goes back to 1
		// before loading the main menu, since pausing sets it to 0 and Unity keeps that value
		// across scene loads.
		if (gc.popUpSystem.IsShowingMessage) {
			gc.popUpSystem.HidePopUpMessage ();
			return;
		} else {
			if (DebugMuffin.StatsDebugEnabled ()) {
				float val = PrefsWriter.GetValue <float> ("time" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1).ToString (), 0f);
				// Stats debug only: adds this run's minutes to the "time" pref that AnalyticsLog
				// reads.
				PrefsWriter.SetValue <float> ("time" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1).ToString (), Time.timeSinceLevelLoad / 60f + val);
			}
			Time.timeScale = 1f;
			gc.pauseMenuController.WritePerksToPrefs ();
			
			if (gc.currCamera) {
				PrefsWriter.SetValueCSPM <float> ("ZoomValue_" + GamePlayController.Instance.LEVEL_ACTUALLY_LOADED, gc.currCamera.ZoomInPercent);
			}
			
			ApplicationTools.LoadLevelMainMenu (true);
		}
		
	}

	public override void OnBananaHitPlayer (PlayerController playerController, BoomerangScript boomerangScript)
	{
		
		// The boomerang's spin loop is stopped. The star effect's flag is true when the boomerang
		// is left of the player, then the player is stunned.
		AudioUtils.StopLoopingSound (boomerangScript.audio, boomerangScript.spinSound);
		
		// display the star things above aPC's head
		
		if (boomerangScript.transform.position.x - playerController.XForm.position.x < 0.0f) {
			
			Instantiator.Instance.SpawnStarsHitEffect (playerController.XForm.position + Vector3.up, true);
		} else {
			Instantiator.Instance.SpawnStarsHitEffect (playerController.XForm.position + Vector3.up, false);
		}
		playerController.Stun ();
	}
	
	public override void OnPumkinHitPlayer (PlayerController playerController, Pumpkin pumpkinScript)
	{
		
		// The flag is true when the pumpkin is left of the player.
		if (pumpkinScript.transform.position.x - playerController.XForm.position.x < 0.0f) {
			
			Instantiator.Instance.SpawnStarsHitEffect (playerController.XForm.position + Vector3.up, true);
		} else {
			Instantiator.Instance.SpawnStarsHitEffect (playerController.XForm.position + Vector3.up, false);
		}
		
		playerController.Stun ();
	}


	public override void OnHidePopUpMessage (PopUpSystem popUpSystem)
	{
		// Clears the open window's events, then scales it to zero over fadeTime; iTween then calls
		// OnCompleteFadeOut on the popup system's object.
		if (popUpSystem.ShowingMessage) {

			popUpSystem.WindowCurrentlyShowing.ClearAllEvents ();

			iTween.ScaleTo (popUpSystem.WindowCurrentlyShowing.gameObject, Vector3.zero, popUpSystem.fadeTime, true, popUpSystem.gameObject, "OnCompleteFadeOut");
		}
			
	}

	/// <summary>
	/// Restarts SendPlayerPrefs, then saves stats time, perks and zoom the same way as the
	/// back-to-menu button, and loads the main menu with false.
	/// </summary>
	public override void OnbuttonQuitYesPressed (System.Object sender, System.EventArgs ea)
	{
		base.StopCoroutine ("SendPlayerPrefs");
		base.StartCoroutine ("SendPlayerPrefs");

		if (DebugMuffin.StatsDebugEnabled ()) {
			float val = PrefsWriter.GetValue <float> ("time" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1).ToString (), 0f);
			PrefsWriter.SetValue <float> ("time" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1).ToString (), Time.timeSinceLevelLoad / 60f + val);
		}
		
		gc.pauseMenuController.WritePerksToPrefs ();
		
		if (gc.currCamera) {
			PrefsWriter.SetValueCSPM <float> ("ZoomValue_" + GamePlayController.Instance.LEVEL_ACTUALLY_LOADED, gc.currCamera.ZoomInPercent);
		}
		
			ApplicationTools.LoadLevelMainMenu (false);
	}

	public override void OnFlyEnabled (EnemyFlying enemyFlying)
	{
		enemyFlying.StartCoroutine (enemyFlying.UpdateCR ());
	}

	public override void UpdateCharacterLevels (PlayerController playerController)
	{
		playerController.UpdateCharacterLevelsLocal ();
	}

	public override void OnUpdateRageProgressBar (float value, Bull aBull)
	{
			gc.RageProgressBar.UpdateProgressBar (value);
	}

	public override IEnumerator OnBlinkOneRound (Bull bull, float blinkLength)
	{
		// Starts the Bull's blink on the Bull itself and makes the caller wait until it ends.
		yield return bull.StartCoroutine (bull.BlinkOneRoundSimple (blinkLength));
	}

	/// <summary>
	/// A character unlocked by the last pickup is returned directly. Otherwise, with more than one
	/// unlocked character, the current type is dropped (for a Bull, its stored previous type and
	/// Bull itself) and one of the rest is picked. For example, unlocked {A, B, C} with B current
	/// picks A or C. With a single unlocked character, index 0 returns it.
	/// </summary>
	public PlayerType.CharacterType GetNewRandomCharacterType (PlayerController aPC)
	{
		List<PlayerType.CharacterType> possibleCharacters = new List<PlayerType.CharacterType> (gc.playerController.unlockedCharacters);
		
		if (gc.UnlockedCharacterIndex == -1) {

			int index = 0;

			if (gc.playerController.unlockedCharacters.Count > 1) {
			
					if (aPC.CurrentPlayerCharacterType != PlayerType.CharacterType.Bull) {
						possibleCharacters.Remove (aPC.CurrentPlayerCharacterType);
						index = UnityEngine.Random.Range (0, possibleCharacters.Count);
					} else {
						possibleCharacters.Remove (((Bull)aPC.CurrentPlayerType).PreviousPlayerCharacterType);
						possibleCharacters.Remove (PlayerType.CharacterType.Bull);
						index = UnityEngine.Random.Range (0, possibleCharacters.Count);
					}

			}
			return possibleCharacters [index];
		} else {
			
			return (PlayerType.CharacterType)gc.UnlockedCharacterIndex;
		}
	}

	public override bool ShouldNOTSpawnNewEnemies ()
	{
		// No new enemies spawn while the player's GameObject is inactive.
		return !gc.playerController.gameObject.active;
	}

	public override void OnLavaBallExplode (EnemyLavaBall enemyLavaBall)
	{
		// Fragments spawn only for a lava ball that is not dead and has a bouncer; they start at
		// its position and rotation and take its velocity.
		if (!enemyLavaBall.IsDead && enemyLavaBall.fragmentsBouncer) {

			enemyLavaBall.fragmentsBouncer.transform.position = enemyLavaBall.XForm.position;
			enemyLavaBall.fragmentsBouncer.transform.rotation = enemyLavaBall.XForm.rotation;
		
			enemyLavaBall.fragmentsBouncer.gameObject.active = true;
			enemyLavaBall.fragmentsBouncer.ExplodeFragments (enemyLavaBall.CharacterController.velocity);
		}
	}



	public override void OnPlayerEnterPortal(PlayerController pc, Portal portal)
	{
		// Every portal starts its deactivation timer. The player is moved to each portal other
		// than the entered one in turn, so with two portals it lands at the other, and with more
		// it ends at the last one in gc.Portals order.
		portal.StartDeactivationTimer();
		foreach(Portal po in gc.Portals) {
			if ( po != portal) {
				po.StartDeactivationTimer();
				pc.transform.position = po.transform.position;
				
				// set godmode so we dont enter the portal again immediately
				pc.StopCoroutine ("GodModeTimer");
				pc.StartCoroutine ("GodModeTimer", 1.0f);
			}
		}
	}

	public override void OnPlayerEnterChimney (PlayerController pc)
	{
		if (gc.PlayerTeleportPoint)
		{
			// The teleport keeps the player's own z. The door clip is rewound before playing, and
			// its slam sound plays 1 second later.
			pc.transform.position = new Vector3(gc.PlayerTeleportPoint.transform.position.x, gc.PlayerTeleportPoint.transform.position.y, pc.transform.position.z);
			// Set godmode so we dont enter the chimney again immediately
			pc.StopCoroutine ("GodModeTimer");
			pc.StartCoroutine ("GodModeTimer", 1.0f);
		}
		if (gc.DoorAnimation)
		{
			gc.DoorAnimation["Take 001"].time = 0;
			gc.DoorAnimation.Play();
			if (gc.SoundDoorSlam != null)
			{
				StartCoroutine(PlaySoundDelayed(1f, gc.SoundDoorSlam, gc.DoorAnimation.transform.position));
			}
		}
	}

	public override void OnPlayerTouchedGift (PlayerController aPc, SantaGiftScript gift)
	{
		// The gift is hidden and parented to the player at local position zero so it moves with
		// the player; the lights blink again and the Santa sack is shown.
		gift.SetCarrier(aPc);
		StopCoroutine("BlinkLights");
		StartCoroutine("BlinkLights");
		gift.MakeInvisible(true);
		gift.transform.parent = aPc.transform;
		gift.transform.localPosition = Vector3.zero;
		aPc.ShowSantaSack(true);
	}

	public override bool IsPlayerInSuddenDeathZone ()
	{
		// Single-player never has a sudden-death zone.
		return false;
	}
}
