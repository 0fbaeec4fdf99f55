using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Covers the level while it loads, with a tip drawn from the player's own stats.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
	public TextMesh loadingText;
	public TextMesh tipText;
	public Button forceDisconnectButton;

	// Real seconds the screen stays after the level was loaded.
	public float showTime = 1f;
	// Real seconds of waiting for the other player before the player may leave.
	public float forceDisconnectDelay = 10f;

	void Awake()
	{
		forceDisconnectButton.clicked += OnForceDisconnectPressed;
		forceDisconnectButton.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Single player: the level starts once the screen is gone. Multiplayer: the screen only
	/// hides, as the Game Center mode starts the level itself.
	/// </summary>
	public void LevelWasLoaded(bool multiplayer)
	{
		if (multiplayer)
		{
			gameObject.SetActiveRecursively(false);
			return;
		}

		gameObject.SetActiveRecursively(true);
		forceDisconnectButton.gameObject.SetActiveRecursively(false);
		loadingText.SetText(Language.Instance.GetText("LOADING"));
		tipText.SetText(LoadingTip());
		StartCoroutine("HideAndStartLevel");
	}

	IEnumerator HideAndStartLevel()
	{
		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - startTime < showTime)
		{
			yield return null;
		}
		// Hiding ends this coroutine's later frames, not the lines below.
		gameObject.SetActiveRecursively(false);
		GamePlayController.Handler.ReadyToStartLevel();
	}

	public void ShowWaitingForOtherPlayers()
	{
		gameObject.SetActiveRecursively(true);
		forceDisconnectButton.gameObject.SetActiveRecursively(false);
		loadingText.SetText(Language.Instance.GetText("WAITING_FOR_OTHER_PLAYER"));
	}

	IEnumerator ShowForceDisconnect()
	{
		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - startTime < forceDisconnectDelay)
		{
			yield return null;
		}
		forceDisconnectButton.gameObject.SetActiveRecursively(true);
	}

	void OnForceDisconnectPressed(object sender, EventArgs args)
	{
		GamePlayController.Handler.OnButtonForceDisconnectPressed(sender, args);
	}

	/// <summary>
	/// The character that died most, or the monster that killed the player most, as counted by
	/// AchievementManager; the tips take turns from one load to the next.
	/// </summary>
	string LoadingTip()
	{
		Language language = Language.Instance;
		List<string> tips = new List<string>();

		int mostDeaths = 0;
		int deadliestCharacter = -1;
		for (int i = 0; i < GConst.CHARACTER_NAMES.Length; ++i)
		{
			int deaths = PrefsWriter.GetValueCSPM<int>("deadManWalking_" + GConst.CHARACTER_NAMES[i], 0);
			if (deaths > mostDeaths)
			{
				mostDeaths = deaths;
				deadliestCharacter = i;
			}
		}
		if (deadliestCharacter >= 0)
		{
			tips.Add(string.Format(language.GetText("LOADING_TIP_CHARACTER_DEATHS"), language.GetText("CHARACTER_NAME_" + deadliestCharacter), mostDeaths));
		}

		int mostKills = 0;
		int deadliestMonster = -1;
		foreach (MonsterType monster in Enum.GetValues(typeof(MonsterType)))
		{
			int kills = PrefsWriter.GetValueCSPM<int>("OwnedIt_" + monster, 0);
			if (kills > mostKills)
			{
				mostKills = kills;
				deadliestMonster = (int)monster;
			}
		}
		if (deadliestMonster >= 0)
		{
			tips.Add(string.Format(language.GetText("LOADING_TIP_KILLED_BY"), language.GetText("MONSTER_NAME_" + deadliestMonster), mostKills));
		}

		if (tips.Count == 0)
		{
			return language.GetText("LOADING_TIP_DEFAULT");
		}
		int turn = PrefsWriter.GetValue<int>("LoadingTipTurn", 0);
		PrefsWriter.SetValue<int>("LoadingTipTurn", turn + 1);
		return tips[turn % tips.Count];
	}
}
