using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopUpMessageWithDescription : PopUpMessage
{
	public bool fadeToColor;

	public Texture thumbColorTexture;

	public Texture thumbLineTexture;
}
