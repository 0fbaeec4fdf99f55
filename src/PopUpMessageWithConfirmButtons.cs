using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopUpMessageWithConfirmButtons : PopUpMessage
{
	public EventHandler onNegativeButtonPressed;

	public EventHandler onPositiveButtonPressed;

	public Texture thumbTexture;
}
