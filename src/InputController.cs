using System;
using UnityEngine;

/// <summary>
/// The in-game buttons: pause, the slow-down perk and jump.
/// </summary>
public class InputController : MonoBehaviour
{
	public Button pauseButton;
	public Button perkButton;
	public Button jumpButton;

	// The slow-down perk: how long, and the enemies' speed meanwhile.
	public float perkSlowdownTime = 5f;
	public float perkEnemySpeed = 0.4f;

	void Start()
	{
		pauseButton.clicked += OnPausePressed;
		perkButton.clicked += OnPerkPressed;
		jumpButton.clicked += OnJumpPressed;
	}

	void OnPausePressed(object sender, EventArgs args)
	{
		GamePlayController.Handler.OnButtonPausePressed(sender, args);
	}

	void OnPerkPressed(object sender, EventArgs args)
	{
		GamePlayController.Handler.ChangeGameSpeed(perkSlowdownTime, perkEnemySpeed, true);
	}

	void OnJumpPressed(object sender, EventArgs args)
	{
		GamePlayController.Instance.playerController.Jump();
	}

	public void SetPerkButtonActive(bool active)
	{
		perkButton.gameObject.SetActiveRecursively(active);
	}
}
