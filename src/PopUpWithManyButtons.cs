using System;
using UnityEngine;

/// <summary>
/// Window with any number of buttons, each with its own action; like the other windows, presses
/// are ignored during the delay timer.
/// </summary>
public class PopUpWithManyButtons : PopUpWindow
{
	public Button[] buttons;

	EventHandler[] buttonActions;

	public override void Awake()
	{
		base.Awake();
		buttonActions = new EventHandler[buttons.Length];
		for (int i = 0; i < buttons.Length; ++i)
		{
			int index = i;
			buttons[i].clicked += delegate(object sender, EventArgs args) { OnButtonPressed(index, sender, args); };
		}
	}

	public void SetButtonAction(int index, EventHandler action)
	{
		buttonActions[index] = action;
	}

	void OnButtonPressed(int index, object sender, EventArgs args)
	{
		if (!inDelayTime && buttonActions[index] != null)
		{
			buttonActions[index](sender, args);
		}
	}

	public override void ClearAllEvents()
	{
		base.ClearAllEvents();
		for (int i = 0; i < buttonActions.Length; ++i)
		{
			buttonActions[i] = null;
		}
	}

	public override void OnScaleChangeFinished(object sender, EventArgs args)
	{
		base.OnScaleChangeFinished(sender, args);
		foreach (Button button in buttons)
		{
			button.ComputeRectangleBoundaries();
		}
	}
}
