using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What every game mode shares: it registers itself as the running mode and runs the level's flow.
/// </summary>
public class BaseGameMode : MonoBehaviour
{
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

	protected virtual void Awake()
	{
		GamePlayController.Handler = this;
	}

	protected void AchievementsCheck()
	{
	}

	protected void ChangeChimneyState(bool open)
	{
	}

	protected string CurrentPrestigeModeTitle()
	{
		return "";
	}

	protected string NextPrestigeModeTitle()
	{
		return "";
	}

	protected void InitializeMusicManager()
	{
	}

	protected void OnPopUpHideOnClickClicked(object sender, EventArgs args)
	{
	}

	protected IEnumerator PlaySoundDelayed(float delay, AudioClip clip, Vector3 position)
	{
		yield break;
	}

	public void StartSpawningMuffins()
	{
	}

	IEnumerator SendPlayerPrefs()
	{
		yield break;
	}

	IEnumerator BlinkLights()
	{
		yield break;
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
	}

	public virtual List<PlayerController> EnemyTargets { get { return default(List<PlayerController>); } }

	protected virtual string GetMuffinCountText()
	{
		return default(string);
	}

	public virtual Vector3 GetValidMuffinSpawnPosition()
	{
		return default(Vector3);
	}

	public virtual float HeightReached { get; set; }

	protected virtual void InitializeGamePlayController(LevelSetUp aLevelSetUp)
	{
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
		return default(bool);
	}

	public virtual int MuffinsGathered { get; set; }

	public virtual int MuffinsGatheredToChangeFormation { get { return default(int); } }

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
	}

	public virtual void OnButtonRestartPressed()
	{
	}

	public virtual void OnChangePlayerSpawnPosition(int i, Vector3 position)
	{
	}

	public virtual void OnCharacterUpgradeMenuPressed(PauseMenuController pauseMenuController)
	{
	}

	public virtual void OnEnemyDeactivated(EnemyModel enemyModel)
	{
	}

	public virtual void OnEnemyFallThroughHole(EnemyModel aEnemy)
	{
	}

	public virtual void OnEnemyHitCollider(EnemyModel enemyModel, int newDir)
	{
	}

	public virtual void OnEnemyInRageMode(int enemyType, int poolIndex)
	{
	}

	public virtual void OnEnemyKilled(bool mustDeactivate, PlayerController pc, EnemyModel aEnemy)
	{
	}

	public virtual void OnEnemyReceivedFatalDamage(EnemyModel enemyModel, WeaponTable.AttackInfo sendData)
	{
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
	}

	public virtual void OnHidePopUpMessage(PopUpSystem popUpSystem)
	{
	}

	public virtual void OnInstantiatorSpawnedEnemy(int enemyType, int enemyPoolIndex, int spawnPointIndex, bool angryEnemy)
	{
	}

	public virtual void OnLavaBallExplode(EnemyLavaBall enemyLavaBall)
	{
	}

	public virtual void OnLavaBossKilled()
	{
	}

	public virtual void OnLevelSetupReady(LevelSetUp aLevelSetUp)
	{
	}

	public virtual void OnMineExploded(PlayerController ownerID, int PoolIndex)
	{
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
	}

	public virtual void OnPlayerControllerSurvivedFire(PlayerController aPlayerController, Vector3 respawnPosition)
	{
	}

	public virtual void OnPlayerDeliveredGift(PlayerController pc, SantaGiftScript gift)
	{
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
	}

	public virtual void OnPlayerHasAwaken(PlayerController pc)
	{
	}

	public virtual void OnPlayerHitByEnemy(EnemyModel aEnemy, PlayerController aPC)
	{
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
		return default(List<ObjectPool<MuffinScript>>);
	}

	public virtual void OnPumkinHitPlayer(PlayerController playerController, Pumpkin pumpkinScript)
	{
	}

	public virtual void OnPumpkinHitCollider(Pumpkin pumpkin, float p)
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
	}

	protected virtual void RestartLevel()
	{
	}

	public virtual bool ShouldNOTSpawnNewEnemies()
	{
		return default(bool);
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
	}

	public virtual void UpdateCharacterLevels(PlayerController playerController)
	{
	}

	public virtual void UpdateInGameMuffinCount()
	{
	}

	protected virtual IEnumerator WaitToLoadPlayersCoroutine()
	{
		yield break;
	}

	public virtual int XpGathered { get; set; }
}
