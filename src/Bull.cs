using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Bull: its rage runs down from the moment it takes the field, the bar showing what is left;
/// for the last of it the Bull blinks, then the player is the character it was before, with a
/// moment of god mode.
/// </summary>
public class Bull : PlayerType
{
	public PlayerType.CharacterType PreviousPlayerCharacterType;
	public float rageTime = 10f;
	public float blinkingTime = 2f;
	public float blinkLength = 0.5f;

	void OnEnable()
	{
		StartCoroutine(RageCR());
	}

	void OnDisable()
	{
		GamePlayController.Handler.OnUpdateRageProgressBar(0f, this);
	}

	IEnumerator RageCR()
	{
		PlayerController owner = transform.parent.GetComponent<PlayerController>();
		float rage = rageTime;
		while (rage > blinkingTime)
		{
			GamePlayController.Handler.OnUpdateRageProgressBar(rage / rageTime, this);
			yield return null;
			rage -= Time.deltaTime;
		}
		while (rage > 0f)
		{
			GamePlayController.Handler.OnUpdateRageProgressBar(rage / rageTime, this);
			yield return StartCoroutine(GamePlayController.Handler.OnBlinkOneRound(this, blinkLength));
			rage -= blinkLength;
		}
		GamePlayController.Handler.OnGodModeTimer(owner);
		GamePlayController.Handler.OnPlayerChangeWeapon((int)PreviousPlayerCharacterType, owner.PlayerID);
	}

	/// <summary>Hidden for the first half of the round, shown for the second.</summary>
	public IEnumerator BlinkOneRoundSimple(float blinkLength)
	{
		renderer.enabled = false;
		yield return new WaitForSeconds(blinkLength / 2f);
		renderer.enabled = true;
		yield return new WaitForSeconds(blinkLength / 2f);
	}
}
