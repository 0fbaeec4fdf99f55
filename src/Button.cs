using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Button : MonoBehaviour
{
	public bool Selected;

	public event EventHandler clicked;

	public void ComputeRectangleBoundaries()
	{
	}
}
