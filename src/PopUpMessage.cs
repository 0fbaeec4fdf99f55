using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopUpMessage
{
	public string description;

	public EventHandler onBackgroundButtonPressed;

	public EventHandler onMessageShow;

	public PopUpWindow popUpWindow;

	public bool showFairy;

	public AudioClip soundAppear;

	public string title;

	public virtual void Show()
	{
	}
}
