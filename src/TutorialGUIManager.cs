using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialGUIManager : MonoBehaviour
{
	public bool ShowingGUI;

	public void DeactivateAndDestroy()
	{
	}

	public void Initialize()
	{
	}

	public void ShowMuffinsText()
	{
	}
}
