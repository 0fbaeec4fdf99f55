using System;
using UnityEngine;

/// <summary>
/// A character's card in the level-up menu. Its level (0 to 2) is stored under the character
/// type's name; upgrading spends one unspent level-up point ("L.U.P.").
/// </summary>
public class CharacterCard : MonoBehaviour
{
	const int maxLevel = 2;

	public PlayerType.CharacterType characterType;
	public int muffinsRequiredToUnlock;

	public Button buttonUpgrade;
	public Button buttonSlot;
	public TextMesh levelText;

	public int CurrentLevel
	{
		get { return PrefsWriter.GetValueCSPM<int>(characterType.ToString(), 0); }
	}

	void Awake()
	{
		buttonUpgrade.clicked += OnUpgradePressed;
		buttonSlot.clicked += OnSlotPressed;
	}

	// The level may have changed (another player mode, a cloud update) since the card was last shown.
	void OnEnable()
	{
		ShowLevel();
	}

	void ShowLevel()
	{
		levelText.SetText(Language.Instance.GetText("LEVEL") + " " + (CurrentLevel + 1));
	}

	void OnUpgradePressed(object sender, EventArgs args)
	{
		int points = PrefsWriter.GetValueCS<int>("L.U.P.", 0);
		if (points > 0 && CurrentLevel < maxLevel)
		{
			PrefsWriter.SetValueCS<int>("L.U.P.", points - 1);
			PrefsWriter.SetValueCSPM<int>(characterType.ToString(), CurrentLevel + 1);
			ShowLevel();

			PauseMenuController pauseMenuController = GamePlayController.Instance.pauseMenuController;
			pauseMenuController.ShowLevelUpPoints();
			GamePlayController.Handler.UpdateCharacterLevels(GamePlayController.Instance.playerController);
			AchievementManager.AchCheckFullHouse(pauseMenuController.characterUpgradeMenus);
		}
	}

	void OnSlotPressed(object sender, EventArgs args)
	{
		foreach (CharacterCard card in GamePlayController.Instance.pauseMenuController.characterUpgradeMenus.Items)
		{
			card.buttonSlot.Selected = card == this;
		}
	}
}
