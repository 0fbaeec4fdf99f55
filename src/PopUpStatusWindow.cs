/*
 * Status popup whose forced-disconnect button appears only after a delay. SetActive(true) hides
 * the countdown, paper message and button, then restarts ShowForceDisconnectButton. That coroutine
 * waits showHidingMessageDelay, counts down the remaining seconds in hideTimerText and finally
 * reveals the button. Clicks go to the last handler stored by SetForceDisconnectButtonAction.
 */
using UnityEngine;
using System.Collections;


public class PopUpStatusWindow : MonoBehaviour
{
	// Used to set how long before "HIDING" message and countdown appear
	const float showHidingMessageDelay = 5f;
	
	//This is the amount of time after which you can click on button to leave
	public float showDisconnectDelay = 15f;
	
	public TextMesh hideTimerText;
	public TextMesh description;
	public Button forceDisconnectButton;
	
	public GameObject paperHideMessage;
	
	System.EventHandler	forceDisconnectButtonAction;

	
	public void Awake()
	{
		forceDisconnectButton.clicked += OnForceDisconnectButtonPressed;
	}
	
	public void SetMessage(string message)
	{
		if (description)
		{
			description.SetText(message);
		}
	}
	
	//RealTimePause
	// Pauses a coroutine by a legitimate number of seconds.
	IEnumerator RealTimePause ( float amount ){
		// This waits one frame at a time on the unscaled clock, so it finishes even when
		// Time.timeScale is 0. An amount of 0 still yields at least once.
		float destinationTime = Time.realtimeSinceStartup + amount;
		while (Time.realtimeSinceStartup <= destinationTime) {
			yield return null;
		}
	}
	
	public void SetActive(bool aValue)
	{
		gameObject.SetActiveRecursively(aValue);
		
		if (aValue)
		{
			if (paperHideMessage)
			{
				paperHideMessage.active = false;
			}
			if (hideTimerText)
			{
				hideTimerText.gameObject.SetActiveRecursively(false);
			}
			if (forceDisconnectButton)
			{
				forceDisconnectButton.gameObject.SetActiveRecursively(false);
			}
			
			// Stopping first keeps a repeated SetActive(true) from running two countdowns, and the
			// countdown restarts from the full delay.
			StopCoroutine("ShowForceDisconnectButton");
			StartCoroutine("ShowForceDisconnectButton");
		}
	}
	
	IEnumerator ShowForceDisconnectButton()
	{
		yield return StartCoroutine("RealTimePause", showHidingMessageDelay);
		
		//showing hiding text
		float timer = showDisconnectDelay - showHidingMessageDelay;
		// With the defaults of 15 and 5, timer starts at 10 and shows 10, 9, …, 1, about one
		// second each. If showDisconnectDelay is 5 or less, the countdown is skipped.
		while(timer > 0)
		{
			hideTimerText.gameObject.SetActiveRecursively(true);
			if (paperHideMessage)
			{
				paperHideMessage.active = true;
			}
			hideTimerText.text = Language.Instance.GetText("HIDING_IN") + " " + timer.ToString();
			yield return StartCoroutine("RealTimePause", 1f);
			--timer;
		}
	
		hideTimerText.gameObject.SetActiveRecursively(false);
		if (forceDisconnectButton)
		{
			forceDisconnectButton.gameObject.SetActiveRecursively(true);
		}
	}
	
	public void SetForceDisconnectButtonAction(System.EventHandler action)
	{
		forceDisconnectButtonAction = action;
	}
	
	void OnForceDisconnectButtonPressed(object sender, System.EventArgs args)
	{
		if (forceDisconnectButtonAction != null)
		{
			forceDisconnectButtonAction(sender, args);
		}
	}
}
