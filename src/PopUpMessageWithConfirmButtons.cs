using System;
using UnityEngine;

/// <summary>
/// A message with a yes and a no button, and a thumbnail when there is one.
/// </summary>
public class PopUpMessageWithConfirmButtons : PopUpMessage
{
	public EventHandler onPositiveButtonPressed;
	public EventHandler onNegativeButtonPressed;

	public Texture thumbTexture;

	public override void Show()
	{
		base.Show();

		PopUpWithConfirmButtons window = (PopUpWithConfirmButtons)popUpWindow;
		window.SetPostitiveButtonAction(onPositiveButtonPressed);
		window.SetNegativeButtonAction(onNegativeButtonPressed);

		if (thumbTexture && window.thumbRenderer)
		{
			window.thumbRenderer.material.SetTexture("_MainTex", thumbTexture);
		}
	}
}
