using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopUpWithManyButtons : PopUpWindow
{
	public void SetButtonAction(int int0, EventHandler eventHandler1)
	{
	}
}
