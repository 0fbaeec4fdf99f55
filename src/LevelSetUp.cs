using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelSetUp : MonoBehaviour
{
	public GameObject easyLevelLayout;

	public GameObject hardLevelLayout;

	public GameObject ropeOverPit;
}
