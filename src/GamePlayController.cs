using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayController : MonoBehaviour
{
	public bool BeanStalkLevelLoaded;

	public bool ChristmasLevelLoaded;

	public GameCamera currCamera;

	public Diablo Diablo;

	public Animation DoorAnimation;

	public Dracula Dracula;

	public Transform enemyLargeRadarDotTransform;

	public Transform enemyRadarDotTransform;

	public bool HaloweenLevelLoaded;

	public static BaseGameMode Handler;

	public GameObject highscoreMuffinIcon;

	public TextMesh inGameMuffinCount;

	public GameObject inGameMuffinIcon;

	public GameObject inGameMuffinIconBlue;

	public Vector3 initialPlayerLivesParentPosition;

	public bool InPauseMenu;

	public InputController inputController;

	public static GamePlayController Instance;

	public int LEVEL_ACTUALLY_LOADED;

	public LevelModuleController LevelModuleController;

	public Material[] levelThumbsMaterials;

	public LoadingScreen LoadingScreenObject;

	public int MaxEnemiesAtATime;

	public Material[] muffinIconMaterials;

	public GameObject muffinRadarDot;

	public Transform muffinRadarDotTransform;

	public MusicManager musicManager;

	public PauseMenuController pauseMenuController;

	public PlayerController playerController;

	public GameObject[] playerLivesUI;

	public GameObject playerRadarDot;

	public Transform playerRadarDotTransform;

	public ObjectPool<Transform> playerSpawnPositions;

	public GameObject PlayerTeleportPoint;

	public PopUpSystem popUpSystem;

	public List<Portal> Portals;

	public RageProgressBar RageProgressBar;

	public Animation SantaIsComingAnime;

	public AudioClip SoundDoorSlam;

	public AudioClip soundPop;

	public AudioClip SoundSantaIsComing;

	public TextMesh textMultiplayerNotifications;

	public TutorialGUIManager TutorialGUIManager;

	public int UnlockedCharacterIndex;

	public Transform AttachRadarDotToTransform(Transform transform0, Transform transform1, GameObject gameObject2)
	{
		return default(Transform);
	}

	public void CheckIfBullUnlocked(int int0)
	{
	}

	public Vector3 GetRndSpawnPosition()
	{
		return default(Vector3);
	}

	public void ResetToInitialPlayerSpawnPosition()
	{
	}

	public void SetGlobalEnemyAnimationSpeed(float float0, bool bool1)
	{
	}

	public void SetPrefsForLocalUnlockedCharacters()
	{
	}

	public void ShowGamePlayGUI(bool bool0)
	{
	}
}
