using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PauseMenuController : MonoBehaviour
{
	public Button buttonBackFromLvlUpCharacters;

	public Button buttonBackToMainMenuFromMultiplayerGC;

	public Button buttonLevelSelect;

	public Button buttonLevelUpCharacters;

	public Button buttonRestart;

	public ObjectPool<CharacterCard> characterUpgradeMenus;

	public TextMesh currentScore;

	public Behaviour mainCameraGrayscaleEffect;

	public GameObject notificationBadge;

	public Camera pauseCamera;

	public TextMesh playerLevelText;

	public Transform playerLevelTextPositionInMultiplayer;

	public Vector3 PlayerLevelTextPositionInSinglePlayer;

	public TextMesh scorePlayerRed;

	public Camera scrollListCamera;

	public void HidePerkSelectionMenu()
	{
	}

	public bool MuffinCountSet(int int0)
	{
		return default(bool);
	}

	public int PerksUnlocked()
	{
		return default(int);
	}

	public void SaveCurrentXpandHighscore()
	{
	}

	public void ShowCharacterUpgradeMenu(bool bool0)
	{
	}

	public void ShowPauseMenu(bool bool0)
	{
	}

	public void ShowPerkSelectionMenu()
	{
	}

	public void UpdatePointsAndStuff(int int0, int int1)
	{
	}

	public void WritePerksToPrefs()
	{
	}

	public void XpSet(int int0)
	{
	}
}
