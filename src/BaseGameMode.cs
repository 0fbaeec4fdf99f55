/*
 * Base for every game mode: a mode component on the controller object registers itself as the
 * handler in Awake, and the level's objects then report events to it through the virtual On...
 * methods. The defaults either do nothing or apply the plain single-object effect, such as
 * deactivating an enemy or starting a player's god-mode timer. RestartLevel is the common reset
 * path: it clears the run's counters and muffins, closes the menus, restarts music if it is
 * silent, refreshes the HUD and starts the mode's player coroutines. The gc and inst properties
 * read the controller and instantiator singletons on every access instead of caching them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What every game mode shares: it registers itself as the running mode, runs the level's flow
/// (set-up, loading, restart, muffins) and answers what the level's objects report. The defaults
/// here are the plain behaviour that a mode overrides where it differs.
/// </summary>
public class BaseGameMode : MonoBehaviour
{
	public GameObject chimneyLights;
	public float chimneyBlinkTime = 0.25f;
	public int chimneyBlinks = 4;

	protected GamePlayController gc
	{
		get { return GamePlayController.Instance; }
	}

	protected Instantiator inst
	{
		get { return Instantiator.Instance; }
	}

	protected bool inSlowDownByPerk;

	public int KillCount { get; set; }

	public int MuffinsGatheredWithoutEnemyDead { get; set; }

	public int MuffinsGatheredWithoutEnemyKill { get; set; }

	public virtual int MuffinsGathered { get; set; }

	public virtual int XpGathered { get; set; }

	protected virtual void Awake()
	{
		// The mode that runs Awake last becomes the handler.
		GamePlayController.Handler = this;
	}

	/// <summary>
	/// The run's achievement checks, at death: kills per character, the enemies that died, a
	/// flawless run, the prestige rank. The run's counters are cleared once counted.
	/// </summary>
	protected void AchievementsCheck()
	{
		AchievementManager.UpdateCharacterStats(gc.playerController);
		AchievementManager.AchKillSpecificEnemy();
		AchievementManager.AchMuffinsWihoutKillsCheck(MuffinsGatheredWithoutEnemyDead);
		if (PrefsWriter.GetValueCS<int>("PrestigeMode", 0) > 0)
		{
			AchievementManager.AchPrestigeCheck();
		}
		// Null character slots are skipped; each remaining character's kill count goes back to 0
		// after the stats above have been read.
		foreach (PlayerType character in gc.playerController.characters)
		{
			if (character)
			{
				character.STATS_KILL_COUNT = 0;
			}
		}
		AchievementManager.STATS_DEAD_COUNT_ENEMY_SMALL = 0;
		AchievementManager.STATS_DEAD_COUNT_ENEMY_LARGE = 0;
		AchievementManager.STATS_DEAD_COUNT_ENEMY_FLYING = 0;
	}

	/// <summary>The chimney's lights show where a carried gift goes.</summary>
	protected void ChangeChimneyState(bool lightsOn)
	{
		// Stopping by name only ends a BlinkLights run that was started with the string form of
		// StartCoroutine.
		StopCoroutine("BlinkLights");
		if (chimneyLights)
		{
			chimneyLights.SetActiveRecursively(lightsOn);
		}
	}

	IEnumerator BlinkLights()
	{
		// Each pass flips the lights' current state. With 4 blinks at 0.25 s that is 8 flips over
		// 2 s; the loop stops early if the lights object is destroyed, and the lights are always
		// left on at the end.
		for (int i = 0; chimneyLights && i < chimneyBlinks * 2; i++)
		{
			chimneyLights.SetActiveRecursively(!chimneyLights.active);
			yield return new WaitForSeconds(chimneyBlinkTime);
		}
		if (chimneyLights)
		{
			chimneyLights.SetActiveRecursively(true);
		}
	}

	protected string CurrentPrestigeModeTitle()
	{
		return PrestigeModeTitle(gc.playerController.PrestigeModeLevel);
	}

	protected string NextPrestigeModeTitle()
	{
		return PrestigeModeTitle(gc.playerController.PrestigeModeLevel + 1);
	}

	static string PrestigeModeTitle(int rank)
	{
		// Ranks are clamped to 0 to 4: rank 7 reads PRESTIGE_TITLE_4 and rank -1 reads
		// PRESTIGE_TITLE_0, so the next title at the top rank repeats the current one.
		return Language.Instance.GetText("PRESTIGE_TITLE_" + Mathf.Clamp(rank, 0, 4));
	}

	protected void InitializeMusicManager()
	{
		// Stopping the fade before starting it again keeps only one fade running, even if this is
		// called twice.
		gc.musicManager.StopCoroutine("FadeGameplayMusic");
		gc.musicManager.StartCoroutine("FadeGameplayMusic");
	}

	protected void OnPopUpHideOnClickClicked(object sender, EventArgs args)
	{
		gc.popUpSystem.HidePopUpMessage();
	}

	protected IEnumerator PlaySoundDelayed(float delay, AudioClip clip, Vector3 position)
	{
		yield return new WaitForSeconds(delay);
		AudioUtils.PlayClipAtPoint(clip, position);
	}

	public void StartSpawningMuffins()
	{
		// Any earlier SpawnFirstMuffin is stopped first, so only one runs at a time.
		StopCoroutine("SpawnFirstMuffin");
		StartCoroutine("SpawnFirstMuffin");
	}

	/// <summary>A frame later, so every pref written this frame goes to the cloud together.</summary>
	IEnumerator SendPlayerPrefs()
	{
		yield return null;
		iCloudPrefsManager.SetPlayerPrefs();
	}

	public virtual void ChangeGameSpeed(float slowdownTime, float enemySlowSpeed, bool slowedDownByPerk, int playerID = 0)
	{
	}

	protected virtual IEnumerator ChangeGameSpeedCR(float slowdownTime, float enemySlowSpeed, bool slowedDownByPerk)
	{
		yield break;
	}

	protected virtual void DeactivateEnemies()
	{
		// Walks from the end so that each index stays valid even if the list shrinks during the
		// loop; the list is emptied afterwards in any case.
		for (int i = inst.activeEnemies.Count - 1; i >= 0; i--)
		{
			inst.activeEnemies[i].SimpleDeactivate();
		}
		inst.activeEnemies.Clear();
	}

	public virtual List<PlayerController> EnemyTargets
	{
		// A fresh list on every call, holding only the local player.
		get { return new List<PlayerController>(new PlayerController[] { gc.playerController }); }
	}

	protected virtual string GetMuffinCountText()
	{
		return MuffinsGathered.ToString();
	}

	public virtual Vector3 GetValidMuffinSpawnPosition()
	{
		// Falls back to the origin when the instantiator has no current spawn point.
		return inst.CurrentMuffinSpawnPoint ? inst.CurrentMuffinSpawnPoint.transform.position : Vector3.zero;
	}

	public virtual float HeightReached { get; set; }

	protected virtual void InitializeGamePlayController(LevelSetUp aLevelSetUp)
	{
		// Time runs at normal speed again before the GUI is shown.
		Time.timeScale = 1f;
		AchievementManager.InitAchManager();
		ShowGUI();
	}

	public virtual void InitializePerks()
	{
	}

	protected virtual IEnumerator InitPlayers()
	{
		yield break;
	}

	public virtual bool IsPlayerInSuddenDeathZone()
	{
		return false;
	}

	public virtual int MuffinsGatheredToChangeFormation
	{
		get { return MuffinsGathered; }
	}

	public virtual void OnBananaHitPlayer(PlayerController playerController, BoomerangScript boomerangScript)
	{
	}

	public virtual IEnumerator OnBlinkOneRound(Bull bull, float blinkLength)
	{
		yield break;
	}

	public virtual void OnButtonBackToMenuPressed()
	{
	}

	public virtual void OnButtonForceDisconnectPressed(object sender, EventArgs ea)
	{
	}

	public virtual void OnButtonPausePressed(object sender, EventArgs ea)
	{
	}

	public virtual void OnbuttonQuitYesPressed(object sender, EventArgs ea)
	{
		// Time scale is reset before the main menu loads, so the next scene does not inherit a
		// slowed or paused speed.
		Time.timeScale = 1f;
		ApplicationTools.LoadLevelMainMenu(false);
	}

	public virtual void OnButtonRestartPressed()
	{
		RestartLevel();
	}

	public virtual void OnChangePlayerSpawnPosition(int i, Vector3 position)
	{
	}

	public virtual void OnCharacterUpgradeMenuPressed(PauseMenuController pauseMenuController)
	{
	}

	public virtual void OnEnemyDeactivated(EnemyModel enemyModel)
	{
		enemyModel.SimpleDeactivate();
		inst.activeEnemies.Remove(enemyModel);
	}

	public virtual void OnEnemyFallThroughHole(EnemyModel aEnemy)
	{
	}

	public virtual void OnEnemyHitCollider(EnemyModel enemyModel, int newDir)
	{
		enemyModel.ChangeDirectionLocal(newDir);
	}

	public virtual void OnEnemyInRageMode(int enemyType, int poolIndex)
	{
		// Pools are indexed first by enemy type, then by index within that type's pool.
		inst.enemyPools[enemyType][poolIndex].IsInRageMode = true;
	}

	public virtual void OnEnemyKilled(bool mustDeactivate, PlayerController pc, EnemyModel aEnemy)
	{
	}

	public virtual void OnEnemyReceivedFatalDamage(EnemyModel enemyModel, WeaponTable.AttackInfo sendData)
	{
		enemyModel.Die(sendData);
	}

	public virtual void OnFinishedUpdatingXPBar(PauseMenuController pauseMenuController, int displayPlayerLevel)
	{
	}

	public virtual void OnFlyEnabled(EnemyFlying enemyFlying)
	{
	}

	public virtual void OnFreezeEnemy(EnemyModel enemy, float frostLength, PlayerController owner)
	{
	}

	public virtual void OnGodModeTimer(PlayerController player)
	{
		// Restarting by name replaces a running timer with a new 1-second one.
		player.StopCoroutine("GodModeTimer");
		player.StartCoroutine("GodModeTimer", 1.0f);
	}

	public virtual void OnHidePopUpMessage(PopUpSystem popUpSystem)
	{
		// Does nothing when no window is showing; otherwise the window's events are cleared first
		// so it cannot be clicked while it shrinks.
		if (popUpSystem.ShowingMessage)
		{
			popUpSystem.WindowCurrentlyShowing.ClearAllEvents();
			iTween.ScaleTo(popUpSystem.WindowCurrentlyShowing.gameObject, Vector3.zero, popUpSystem.fadeTime, true, popUpSystem.gameObject, "OnCompleteFadeOut");
		}
	}

	public virtual void OnInstantiatorSpawnedEnemy(int enemyType, int enemyPoolIndex, int spawnPointIndex, bool angryEnemy)
	{
		int direction;
		// The instantiator may replace the requested spawn point, and it chooses the movement
		// direction that goes with the point it returns.
		int chosenSpawnPointIndex = inst.GetSpawnPointIndexAndMovementDirection(spawnPointIndex, out direction);
		inst.SpawnEnemySimple(enemyType, enemyPoolIndex, chosenSpawnPointIndex, direction, angryEnemy);
	}

	public virtual void OnLavaBallExplode(EnemyLavaBall enemyLavaBall)
	{
	}

	public virtual void OnLavaBossKilled()
	{
	}

	public virtual void OnLevelSetupReady(LevelSetUp aLevelSetUp)
	{
		InitializeGamePlayController(aLevelSetUp);
	}

	public virtual void OnMineExploded(PlayerController owner, int poolIndex)
	{
		owner.DetonateMine(poolIndex);
	}

	public virtual void OnMuffinFallThroughHole(MuffinScript muffinScript)
	{
	}

	public virtual void OnNetworkSyncScriptAwake(MonoBehaviour networkPlayerSync)
	{
	}

	public virtual void OnPlayerChangeWeapon(int newCharacterType, int playerID)
	{
	}

	public virtual void OnPlayerCollectedGift(PlayerController pc, SantaGiftScript gift)
	{
		OnPlayerTouchedGift(pc, gift);
	}

	public virtual void OnPlayerControllerSurvivedFire(PlayerController aPlayerController, Vector3 respawnPosition)
	{
		aPlayerController.XForm.position = respawnPosition;
		// The timer starts without stopping an earlier one, unlike OnGodModeTimer.
		aPlayerController.StartCoroutine("GodModeTimer", 1.0f);
	}

	public virtual void OnPlayerDeliveredGift(PlayerController pc, SantaGiftScript gift)
	{
		// Detached first, so the delivery counts as a muffin pickup and the next gift spawns free.
		gift.transform.parent = gift.MainParent;
		// The muffin pickup runs before the chimney event, and the carrier is cleared last, so
		// both calls still see the gift's carrier.
		OnPlayerTouchedMuffin(pc, gift);
		OnPlayerEnterChimney(pc);
		gift.Carrier = null;
	}

	public virtual void OnPlayerDied(PlayerController aPC)
	{
	}

	public virtual void OnPlayerEnterChimney(PlayerController pc)
	{
	}

	public virtual void OnPlayerEnterPortal(PlayerController pc, Portal portal)
	{
	}

	public virtual void OnPlayerFallThroughHole(PlayerController aPlayerController, Vector3 respawnPosition)
	{
		aPlayerController.FallInFire(respawnPosition);
	}

	public virtual void OnPlayerHasAwaken(PlayerController pc)
	{
	}

	public virtual void OnPlayerHitByEnemy(EnemyModel aEnemy, PlayerController aPC)
	{
		aPC.TouchedByEnemy(aEnemy);
	}

	public virtual void OnPlayerShootHeavyWeapon(PlayerController aPlayer, Vector2 shakeData)
	{
	}

	public virtual void OnPlayerStun(int playerID)
	{
	}

	public virtual void OnPlayerTouchedGift(PlayerController aPc, SantaGiftScript gift)
	{
	}

	public virtual void OnPlayerTouchedMuffin(PlayerController aPC, MuffinScript aMuffin)
	{
	}

	public virtual void OnPlayerTurnEdgesRedForImmunity(float injuryImmunityTime, int playerId)
	{
	}

	public virtual List<ObjectPool<MuffinScript>> OnPopulateMuffinsPool(ObjectPool<MuffinScript> normalMuffins, ObjectPool<MuffinScript> silverMuffins, ObjectPool<MuffinScript> goldMuffins)
	{
		// Modes that override this read the result by position: 0 normal, 1 silver, 2 gold.
		List<ObjectPool<MuffinScript>> pools = new List<ObjectPool<MuffinScript>>();
		pools.Add(normalMuffins);
		pools.Add(silverMuffins);
		pools.Add(goldMuffins);
		return pools;
	}

	public virtual void OnPumkinHitPlayer(PlayerController playerController, Pumpkin pumpkinScript)
	{
	}

	public virtual void OnPumpkinHitCollider(Pumpkin pumpkin, float newDir)
	{
	}

	public virtual void OnShakeCameraVertical(PlayerController aPlayer, Vector2 shakeData)
	{
	}

	public virtual void OnSpawnIceWall(Vector3 position, int characterLvl, PlayerController owner)
	{
	}

	public virtual void OnUpdateRageProgressBar(float value, Bull aBull)
	{
	}

	public virtual void ReadyToStartLevel()
	{
		RestartLevel();
	}

	protected virtual void RestartLevel()
	{
		Time.timeScale = 1f;
		// Every counter of the run goes back to zero, and no character is marked as just unlocked.
		XpGathered = 0;
		MuffinsGathered = 0;
		KillCount = 0;
		MuffinsGatheredWithoutEnemyDead = 0;
		MuffinsGatheredWithoutEnemyKill = 0;
		gc.UnlockedCharacterIndex = -1;
		inst.DeactivateAllMuffins();
		InitializePauseMenuController();
		// The pause menu stopped the music; a death's menu has already started it again.
		if (!gc.musicManager.audio.isPlaying)
		{
			InitializeMusicManager();
		}
		gc.ShowGamePlayGUI(true);
		gc.inputController.SetPerkButtonActive(true);
		UpdateInGameMuffinCount();
		// Started with IEnumerator objects rather than names, so the name-based StopCoroutine
		// calls in this class cannot stop them.
		StartCoroutine(InitPlayers());
		StartCoroutine(WaitToLoadPlayersCoroutine());
	}

	/// <summary>Every menu over the game closed, the game seen in colour again.</summary>
	protected void InitializePauseMenuController()
	{
		gc.pauseMenuController.HidePerkSelectionMenu();
		gc.pauseMenuController.ShowCharacterUpgradeMenu(false);
		gc.pauseMenuController.ShowPauseMenu(false);
		gc.pauseMenuController.pauseCamera.enabled = false;
		gc.pauseMenuController.mainCameraGrayscaleEffect.enabled = false;
	}

	public virtual bool ShouldNOTSpawnNewEnemies()
	{
		// New enemies are held back whenever the local player's object is inactive.
		return !gc.playerController.gameObject.active;
	}

	public virtual void ShowGUI()
	{
	}

	public virtual void ShowPerkSelectionMenu()
	{
	}

	protected virtual IEnumerator SpawnFirstMuffin()
	{
		yield break;
	}

	public virtual void SpawnLevelModule()
	{
	}

	public virtual void StartSpawningEnemies()
	{
		// The guard keeps a second call from starting a second spawning coroutine; the coroutine
		// runs on the instantiator, with a 1.5 value passed alongside the enemy cap.
		if (!inst.StartedSpawningEnemies)
		{
			inst.StartCoroutine(inst.SpawnEnemiesCR(gc.MaxEnemiesAtATime, 1.5f));
		}
	}

	public virtual void UpdateCharacterLevels(PlayerController playerController)
	{
		playerController.UpdateCharacterLevelsLocal();
	}

	public virtual void UpdateInGameMuffinCount()
	{
		// The text comes from GetMuffinCountText, so a mode changes what the HUD shows by
		// overriding that method alone.
		gc.inGameMuffinCount.SetText(GetMuffinCountText(), true);
	}

	protected virtual IEnumerator WaitToLoadPlayersCoroutine()
	{
		yield break;
	}
}
