using System;
using UnityEngine;

/// <summary>
/// One queued message: what to show and in which window. Show fills the window; the subclasses
/// add what their window holds besides the texts.
/// </summary>
public class PopUpMessage
{
	public string title;
	public string description;

	public PopUpWindow popUpWindow;

	public EventHandler onBackgroundButtonPressed;
	public EventHandler onMessageShow;

	public AudioClip soundAppear;
	public bool showFairy;

	public virtual void Show()
	{
		popUpWindow.gameObject.SetActiveRecursively(true);
		popUpWindow.SetTitle(title);
		popUpWindow.SetMessage(description);
		popUpWindow.SetBackGroundButtonAction(onBackgroundButtonPressed);

		AudioUtils.PlayClipAtPoint(soundAppear, popUpWindow.transform.position);

		if (onMessageShow != null)
		{
			onMessageShow(popUpWindow, EventArgs.Empty);
		}
	}
}
