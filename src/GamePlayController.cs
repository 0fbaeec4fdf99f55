using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gameplay scene's controller: what the level holds (GUI, menus, spawn positions, level
/// props) and the running game mode (Handler).
/// </summary>
public class GamePlayController : MonoBehaviour
{
	public static GamePlayController Instance;
	/// <summary>The running game mode; every mode registers itself here.</summary>
	public static BaseGameMode Handler;

	public int LEVEL_ACTUALLY_LOADED;
	public int MaxEnemiesAtATime = 4;
	public int UnlockedCharacterIndex = -1;
	public float EnemyAnimationSpeed = 1f;
	public float perkSlowdownCooldown = 20f;

	public PlayerController playerController;
	public PopUpSystem popUpSystem;
	public PauseMenuController pauseMenuController;
	public GameCamera currCamera;
	public MusicManager musicManager;
	public InputController inputController;
	public LoadingScreen LoadingScreenObject;
	public TutorialGUIManager TutorialGUIManager;
	public LevelModuleController LevelModuleController;
	public RageProgressBar RageProgressBar;
	public Dracula Dracula;
	public Diablo Diablo;
	public Animation DoorAnimation;
	public Animation SantaIsComingAnime;
	public GameObject PlayerTeleportPoint;
	public List<Portal> Portals = new List<Portal>();
	public AudioClip SoundDoorSlam;
	public AudioClip SoundSantaIsComing;
	public AudioClip soundPop;

	public GameObject[] gamePlayGUI;
	public TextMesh inGameMuffinCount;
	public TextMesh textMultiplayerNotifications;
	public GameObject inGameMuffinIcon;
	public GameObject inGameMuffinIconBlue;
	public GameObject highscoreMuffinIcon;
	public Material[] muffinIconMaterials;
	public Material[] levelThumbsMaterials;
	public GameObject[] playerLivesUI;
	public Vector3 initialPlayerLivesParentPosition;
	public ObjectPool<Transform> playerSpawnPositions;
	public Transform playerRadarDotTransform;
	public Transform enemyRadarDotTransform;
	public Transform enemyLargeRadarDotTransform;
	public Transform muffinRadarDotTransform;
	public GameObject playerRadarDot;
	public GameObject muffinRadarDot;
	Vector3[] initialPlayerSpawnPositions;

	public bool BeanStalkLevelLoaded
	{
		get { return LEVEL_ACTUALLY_LOADED == 10; }
	}

	public bool ChristmasLevelLoaded
	{
		get { return LEVEL_ACTUALLY_LOADED == 8; }
	}

	public bool HaloweenLevelLoaded
	{
		get { return LEVEL_ACTUALLY_LOADED == 4; }
	}

	public bool InPauseMenu
	{
		get { return pauseMenuController.IsShowing; }
	}

	void Awake()
	{
		Instance = this;
		LEVEL_ACTUALLY_LOADED = Application.loadedLevel;
		initialPlayerSpawnPositions = new Vector3[playerSpawnPositions.Items.Count];
		for (int i = 0; i < initialPlayerSpawnPositions.Length; i++)
		{
			initialPlayerSpawnPositions[i] = playerSpawnPositions[i].position;
		}
	}

	public Vector3 GetRndSpawnPosition()
	{
		return playerSpawnPositions[Random.Range(0, playerSpawnPositions.Items.Count)].position;
	}

	public void ResetToInitialPlayerSpawnPosition()
	{
		for (int i = 0; i < initialPlayerSpawnPositions.Length; i++)
		{
			playerSpawnPositions[i].position = initialPlayerSpawnPositions[i];
		}
	}

	public void ShowGamePlayGUI(bool show)
	{
		foreach (GameObject element in gamePlayGUI)
		{
			element.SetActiveRecursively(show);
		}
	}

	/// <summary>
	/// The starting characters are always unlocked; the others as stored. Health and PerkSlots are
	/// upgrades, never characters to play.
	/// </summary>
	public void SetPrefsForLocalUnlockedCharacters()
	{
		playerController.unlockedCharacters.Clear();
		for (int i = 0; i < GConst.UNLOCK_ORDER.Length; i++)
		{
			PlayerType.CharacterType type = GConst.UNLOCK_ORDER[i];
			if (i < 4)
			{
				PrefsWriter.SetValueCSPM<bool>("CharacterUnlocked" + type, true);
			}
			if (type != PlayerType.CharacterType.Health && type != PlayerType.CharacterType.PerkSlots
				&& PrefsWriter.GetValueCSPM<bool>("CharacterUnlocked" + type, false))
			{
				playerController.unlockedCharacters.Add(type);
			}
		}
	}

	/// <summary>
	/// The Bull is unlocked apart from the other characters: once the lifetime muffins reach its
	/// card's threshold, a muffin may turn the player into it.
	/// </summary>
	public void CheckIfBullUnlocked(int totalMuffins)
	{
		CharacterCard bullCard = pauseMenuController.characterUpgradeMenus[(int)PlayerType.CharacterType.Bull];
		if (totalMuffins >= bullCard.muffinsRequiredToUnlock && !playerController.unlockedCharacters.Contains(PlayerType.CharacterType.Bull))
		{
			PrefsWriter.SetValueCSPM<bool>("CharacterUnlocked" + PlayerType.CharacterType.Bull, true);
			playerController.unlockedCharacters.Add(PlayerType.CharacterType.Bull);
		}
	}

	/// <summary>
	/// A perk slowdown hides the perk button until it can be used again.
	/// </summary>
	public void SetGlobalEnemyAnimationSpeed(float speed, bool slowedDownByPerk)
	{
		EnemyAnimationSpeed = speed;
		if (slowedDownByPerk && speed < 1f)
		{
			StopCoroutine("DisplayPerkButtonWhenSlowdownIsAvailableAgain");
			StartCoroutine("DisplayPerkButtonWhenSlowdownIsAvailableAgain");
		}
	}

	IEnumerator DisplayPerkButtonWhenSlowdownIsAvailableAgain()
	{
		yield return new WaitForSeconds(perkSlowdownCooldown);
		inputController.SetPerkButtonActive(true);
	}

	/// <summary>
	/// A copy of the dot for the target, placed on the radar beside the template.
	/// </summary>
	public Transform AttachRadarDotToTransform(Transform target, Transform radar, GameObject dot)
	{
		GameObject copy = (GameObject)Instantiate(dot, radar.position, radar.rotation);
		copy.name = dot.name + target.name;
		copy.transform.parent = radar.parent;
		return copy.transform;
	}
}
