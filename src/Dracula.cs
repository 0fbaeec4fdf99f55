using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Halloween level's Dracula: he shows himself for a while, laughing, and goes at once when
/// the player dies.
/// </summary>
public class Dracula : MonoBehaviour
{
	public float showTime = 3f;
	public AudioClip soundLaugh;

	public void PlayerDiedWhileAnimating()
	{
		gameObject.SetActiveRecursively(false);
	}

	public void ShowDracula()
	{
		gameObject.SetActiveRecursively(true);
		AudioUtils.PlayClipAtPoint(soundLaugh, transform.position);
		StopCoroutine("HideLater");
		StartCoroutine("HideLater");
	}

	IEnumerator HideLater()
	{
		yield return new WaitForSeconds(showTime);
		gameObject.SetActiveRecursively(false);
	}
}
