using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A portal: a player who walks in comes out of the other one. A portal just used rests a
/// moment, and a player in god mode passes by it.
/// </summary>
public class Portal : MonoBehaviour
{
	public float deactivationTime = 1f;
	bool resting;

	void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		if (pc && pc.Alive && !pc.InGodMode && !resting)
		{
			GamePlayController.Handler.OnPlayerEnterPortal(pc, this);
		}
	}

	public void StartDeactivationTimer()
	{
		StopCoroutine("Rest");
		StartCoroutine("Rest");
	}

	IEnumerator Rest()
	{
		resting = true;
		yield return new WaitForSeconds(deactivationTime);
		resting = false;
	}
}
