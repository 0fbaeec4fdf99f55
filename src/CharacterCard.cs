using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterCard : MonoBehaviour
{
	public Button buttonSlot;

	public Button buttonUpgrade;

	public int CurrentLevel;

	public int muffinsRequiredToUnlock;
}
