using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Queues messages and shows them one at a time: the game is paused, the grey background shown and
/// other buttons blocked until the message window is faded out. Achievements have a separate queue
/// and slide in without pausing.
/// </summary>
public class PopUpSystem : MonoBehaviour {
	/* VARIABLES */
	public PopUpSystem[] 		excludedPopUps;
	
	
	public float 			fadeTime;
	public float slideTime = 1.0f;

	public PopUpWindow 				popupLevelUnlocked;
	public PopUpWithDescription 	popupWithThumbAndDescription;
	public PopUpWindow 				popupSimple;
	public PopUpStatusWindow		popupStatusMessage;
	public PopUpWindowWithHighScore popupHighScore;
	public PopUpWithConfirmButtons	popupWithThumbAndConfirmButtons;
	public PopUpWithManyButtons		popupRateGame;
	public PopUpWithConfirmButtons	popupWithDescriptionAndConfirmButtons;
	public PopUpWithManyButtons		popupWithThreeButtons;
	public PopUpWindow				popupAchievement;
	public PopUpWithConfirmButtons	popupPrestigeModeChoosePrefab;
	private  PopUpWithConfirmButtons	popupPrestigeModeChoose;
	/// <summary>
	/// The window is created from the prefab on first use and kept, starting inactive, with its
	/// text meshes registered for language updates.
	/// </summary>
	public PopUpWithConfirmButtons PopupPrestigeModeChoose
	{
		get
		{
			if (popupPrestigeModeChoose)
				return popupPrestigeModeChoose;
			else
			{
				popupPrestigeModeChoose = (PopUpWithConfirmButtons) Instantiate(popupPrestigeModeChoosePrefab);
				popupPrestigeModeChoose.gameObject.AddNewTextMeshesToLanguageUpdates();
				popupPrestigeModeChoose.gameObject.SetActiveRecursively(false);
			}
			return popupPrestigeModeChoose;
		}
	}
	public PopUpWithImages			popupTutorialWithImagePrefab;
	private PopUpWithImages			popupTutorialWithImage;
	public PopUpWithImages PopupTutorialWithImage
	{
		get
		{
			if (popupTutorialWithImage)
				return popupTutorialWithImage;
			else
			{
				popupTutorialWithImage = (PopUpWithImages) Instantiate(popupTutorialWithImagePrefab);
				popupTutorialWithImage.gameObject.AddNewTextMeshesToLanguageUpdates();
				popupTutorialWithImage.gameObject.SetActiveRecursively(false);
			}
			return popupTutorialWithImage;
		}
	}

	public Transform		achivementOnSceenPos;
	public Transform		achivementOffSceenPos;
	
	public AudioClip 	soundUnlock;
	public AudioClip 	soundAchivement;

	public Transform 		backgroundGrey;
	public GameObject		tutorialGranny;

	private List<PopUpMessage> messageList;
	private List<PopUpMessage> messageAchievementsList;
	/// <summary>
	/// Indexes already popped; AllMessagesShown compares against these, so the list of messages
	/// must only be appended to.
	/// </summary>
	private List<int> shownMessageIndexes;
	/// <summary>
	/// Next message to show. Messages are never removed from messageList, so this only grows.
	/// </summary>
	private int messageIndex;
	private bool showingMessage;
	public bool ShowingMessage 
	{ 
		get 
		{ 
			return showingMessage; 
		} 
		set 
		{
			showingMessage = value;
		}
	}
	private bool blockButtons;
	public bool BlockButtons 
	{ 
		get 
		{ 
			return blockButtons; 
		} 
		set 
		{
			blockButtons = value;
		}
	}
	
	private PopUpWindow windowCurrentlyShowing;
	public PopUpWindow WindowCurrentlyShowing 
	{ 
		get 
		{ 
			return windowCurrentlyShowing; 
		} 
		set 
		{ 
			windowCurrentlyShowing = value;
		} 
	}
	
	private bool showingAchievementsMessage;
	
	
	/* PROPERTIES */
	public List<PopUpMessage>		MessageList 		{	get {		return messageList;		}	}
	public bool						IsShowingMessage	{ 	get { 		return showingMessage;	}	}
	
	
	void Awake()
	{
		messageList = new List<PopUpMessage> ();
		messageAchievementsList = new List<PopUpMessage> ();
		shownMessageIndexes = new List<int> ();
		messageIndex = 0;
	}
	
	/* CLASS METHODS */
	#region MESSAGE METHODS - How methods are inserted into the popup system 
	public void	AddCharacterUnlockWithDescriptionMessage(Texture colorTex, Texture lineTex, string message, string title, 
															 System.EventHandler onBackgroundButtonPressed, PopUpWindow window, AudioClip sound)
	{
		AddCharacterUnlockWithDescriptionMessage (colorTex, lineTex, message, title, onBackgroundButtonPressed, null, 
												  window, sound, true);
	}
	public void	AddCharacterUnlockWithDescriptionMessage(Texture colorTex, Texture lineTex, string message, string title,
													 		 System.EventHandler onBackgroundButtonPressed, PopUpWindow window, AudioClip sound, bool fadeToColor)
	{
		AddCharacterUnlockWithDescriptionMessage (colorTex, lineTex, message, title, onBackgroundButtonPressed, null, window, sound, fadeToColor);
	}
	
	public void AddCharacterUnlockWithDescriptionMessage(Texture colorTex, Texture lineTex, string message, string title, 
														 System.EventHandler onBackgroundButtonPressed, System.EventHandler onMessageShow, 
														 PopUpWindow window, AudioClip sound, bool fadeToColor)
	{
		
		//Prepare the message
		PopUpMessageWithDescription message1 = new PopUpMessageWithDescription();			//create a new instance of PopUpMessageWithDescription
		message1.title = 					title;						//set the title of the message
		message1.description = 				message;					//set the description of the message
		message1.thumbColorTexture = 		colorTex;					//set the thumbnail texture of the message
		message1.thumbLineTexture = 		lineTex;					//set the thumbnail texture of the message
		message1.onBackgroundButtonPressed =onBackgroundButtonPressed;	//set the action of the message background button
		message1.onMessageShow = 			onMessageShow;				//set the action to perform when the message first shows
		message1.popUpWindow = 				window;						//set the window that the message will appear in
		message1.soundAppear = 				sound;						//set the sound that will appear with the message
		message1.fadeToColor =				fadeToColor;
		
		//Place the message in the queue
		messageList.Add (message1);										//add it to the message list
	}
	
	public void AddSimpleMessage(string message, System.EventHandler onBackgroundButtonPressed, PopUpWindow window, bool showFairy)
	{
		AddSimpleMessage (message, onBackgroundButtonPressed, window, showFairy, null);
	}
	public void AddSimpleMessage(string message, System.EventHandler onBackgroundButtonPressed, PopUpWindow window, bool showFairy, AudioClip soundOnAppear)
	{
		PopUpMessage message1 = new PopUpMessage ();
		message1.description = message;
		message1.onBackgroundButtonPressed = onBackgroundButtonPressed;
		message1.popUpWindow = window;
		message1.showFairy = showFairy;
		message1.soundAppear = soundOnAppear;
		
		messageList.Add (message1);
	}
	
	public void AddTutorialMessageWithImage(string message, System.EventHandler onBackGroundButtonPressed, PopUpWindow window, int imageIndex, AudioClip soundOnAppear)
	{
		PopUpMessageWithImage message1 = new PopUpMessageWithImage();
		message1.description = message;
		message1.onBackgroundButtonPressed = onBackGroundButtonPressed;
		message1.imageToShow = imageIndex;
		message1.popUpWindow = window;
		message1.soundAppear = soundOnAppear;
		message1.showFairy = true;
		
		messageList.Add (message1);
	}
	
	public void AddHighScoreMessage(int starsToShow, string title, string message, System.EventHandler onBackgroundButtonPressed, PopUpWindowWithHighScore window, AudioClip sound = null)
	{
		PopUpMessage message1 = new PopUpMessage();
		message1.title = title;
		message1.description = message;
		message1.onBackgroundButtonPressed = onBackgroundButtonPressed;
		message1.popUpWindow = window;
		message1.soundAppear = sound;
		// The stars go on the shared window when this message is shown, not at queue time.
		message1.onMessageShow = delegate { window.SetStars(starsToShow); };
		
		messageList.Add (message1);
	}
	
	public void AddLevelUnlockedMessage(Texture ColorTexture, string title, System.EventHandler onBackgroundButtonPressed, 
												PopUpWindow window, AudioClip sound)
	{
		AddLevelUnlockedMessage (ColorTexture, title, onBackgroundButtonPressed, null, window, sound);
	}
	public void AddLevelUnlockedMessage(Texture ColorTexture, string title, System.EventHandler onBackgroundButtonPressed, 
		                                System.EventHandler onMessageShow, PopUpWindow window, AudioClip sound)
	{
		//Prepare the message
		PopUpMessageWithThumb message1 = new PopUpMessageWithThumb ();
		message1.title = 					title;						//set the title of the message
		message1.onBackgroundButtonPressed =onBackgroundButtonPressed;	//set the action of the message background button
		message1.popUpWindow = 				window;						//set the window that the message will appear in
		message1.thumbTexture = 			ColorTexture;				//set the thumbnail texture of the message
		message1.onMessageShow = 			onMessageShow;				//set the action to perform when the message first shows
		message1.soundAppear = 				sound;		
		
		//Place the message in the queue
		messageList.Add (message1);										//add it to the message list
	}
	public void AddLevelUnlockWithButtonsMessage(Texture ColorTexture, string message, string title, System.EventHandler onPositiveButtonPressed, 
												 System.EventHandler onNegativeButtonPressed, PopUpWindow window, AudioClip sound)
	{
		//Prepare the message
		PopUpMessageWithConfirmButtons message1 = new PopUpMessageWithConfirmButtons ();
		message1.title = 			title;						//set the title of the message
		message1.description = 		message;					//set the description of the message
		message1.onPositiveButtonPressed = onPositiveButtonPressed;	//set the action of the message background button
		message1.onNegativeButtonPressed = onNegativeButtonPressed;	//set the action of the message background button
		message1.popUpWindow = 		window;						//set the window that the message will appear in
		message1.thumbTexture = 	ColorTexture;				//set the thumbnail texture of the message
		message1.soundAppear = 		sound;		

		//Place the message in the queue
		messageList.Add (message1);									//add it to the message list
	}
	public void AddPopupWithButtonsMessage(string message, System.EventHandler[] onButtonsPressed, PopUpWindow window, 
										   AudioClip sound)
	{
		//Prepare the message
		PopUpMessageWithManyButtons message1 = new PopUpMessageWithManyButtons ();
		message1.description = 		message;					//set the description of the message
		message1.onButtonPressedEvents = onButtonsPressed;	//set the action of the message background button
		message1.popUpWindow = 		window;						//set the window that the message will appear in
		message1.soundAppear = 		sound;						//set the sound that will appear with the message
			
		//Place the message in the queue
		messageList.Add (message1);									//add it to the message list
	}
	public void AddPrestigeChooseWithButtonsMessage(Texture prestigeTexture, string message,
													System.EventHandler onPositiveButtonPressed, 
												 System.EventHandler onNegativeButtonPressed, PopUpWindow window, AudioClip sound)
	{
		//Prepare the message
		PopUpMessageWithConfirmButtons message1 = new PopUpMessageWithConfirmButtons ();
		message1.description = 		message;					//set the description of the message
		message1.onPositiveButtonPressed = onPositiveButtonPressed;	//set the action of the message background button
		message1.onNegativeButtonPressed = onNegativeButtonPressed;	//set the action of the message background button
		message1.popUpWindow = 		window;						//set the window that the message will appear in
		message1.thumbTexture = 	prestigeTexture;				//set the thumbnail texture of the message
		message1.soundAppear = 		sound;		

		//Place the message in the queue
		messageList.Add (message1);									//add it to the message list
	}
	public void AddPrestigeConfirmWithButtonsMessage(string prestigeDescription, string confirmText, System.EventHandler onPositiveButtonPressed, 
												 System.EventHandler onNegativeButtonPressed, PopUpWindow window, AudioClip sound)
	{
		//Prepare the message
		PopUpMessageWithConfirmButtons message1 = new PopUpMessageWithConfirmButtons ();
		message1.title = 			prestigeDescription;						//set the title of the message
		message1.description = 		confirmText;					//set the description of the message
		message1.onPositiveButtonPressed = onPositiveButtonPressed;	//set the action of the message background button
		message1.onNegativeButtonPressed = onNegativeButtonPressed;	//set the action of the message background button
		message1.popUpWindow = 		window;						//set the window that the message will appear in
		message1.soundAppear = 		sound;		

		//Place the message in the queue
		messageList.Add (message1);									//add it to the message list
	}
	
	#endregion
		
	/// <summary>
	/// Order matters: the current window is set before Show and before the scale tween so that
	/// OnCompleteScaleIn and OnCompleteFadeOut act on it.
	/// </summary>
	void ShowMessageInternal(PopUpMessage message)
	{
		windowCurrentlyShowing = message.popUpWindow;	//Set the window in which the message will appear
		ShowingMessage = true;
		
		if (message.showFairy)
		{
			this.tutorialGranny.SetActiveRecursively(true);
		}
		
		//Call the Show method of the message to prepare what is inside
		message.Show ();
		
		BlockButtons = true;	//prevent other buttons from being pressable
		
		// Already paused in the pause menu, so time scale and player control are left alone.
		if (!GamePlayController.Instance.InPauseMenu)
		{
			Time.timeScale = 0;
			GamePlayController.Instance.playerController.controllable = false;
		}
		
		backgroundGrey.gameObject.SetActiveRecursively(true);
		// Starts at zero scale and grows to its stored scale on unscaled time, since
		// Time.timeScale was just set to 0; OnCompleteScaleIn runs when done.
		message.popUpWindow.transform.localScale = Vector3.zero;
		iTween.ScaleTo(message.popUpWindow.gameObject, message.popUpWindow.InitScale, fadeTime, true, this.gameObject, "OnCompleteScaleIn");
	}
	
	public void AddAchivementMessage(string message)
	{
		PopUpMessage achievement = new PopUpMessage();
		achievement.description = message;
		achievement.popUpWindow = this.popupAchievement;
		messageAchievementsList.Add(achievement);
	}
	
	#region Status Messages
	public void ShowStatusMessage(string message)
	{
		popupStatusMessage.SetMessage(message);
		popupStatusMessage.SetForceDisconnectButtonAction(GamePlayController.Handler.OnButtonForceDisconnectPressed);
		popupStatusMessage.SetActive(true);		
		BlockButtons = true;

		if (!GamePlayController.Instance.InPauseMenu)
		{
			Time.timeScale = 0;
			GamePlayController.Instance.playerController.controllable = false;
		}

		backgroundGrey.gameObject.SetActiveRecursively(true);
	}
	public void HideStatusMessage(bool restoreTimeScale)
	{
		popupStatusMessage.SetActive(false);
		// If a queued message is still up, its grey background, blocked buttons, pause and control
		// stay as they are; otherwise time only resumes when the caller asks.
		if (!ShowingMessage)
		{
			backgroundGrey.gameObject.SetActiveRecursively(false);
			BlockButtons = false;
		}
		
		if (!ShowingMessage && restoreTimeScale)
		{
			Time.timeScale = 1;
			if (!GamePlayController.Instance.InPauseMenu)
				GamePlayController.Instance.playerController.controllable = true;
		}
	}
	#endregion
	

	#region System methods: Things that define the state of the messaging system
	public void ShowAllAchievementMessages()
	{
		StartCoroutine("ShowAllAchievementMessagesCR");
	}
	
	/// <summary>
	/// Only one run drives the slide at a time; a second call waits in 0.5 s steps until the first
	/// has finished.
	/// </summary>
	IEnumerator ShowAllAchievementMessagesCR()
	{
		while (showingAchievementsMessage)
		{
			yield return new WaitForSeconds(0.5f);
		}
		
		this.popupAchievement.gameObject.SetActiveRecursively(true);
		
		// Achievements added while the slides are playing are picked up by the outer loop.
		while (messageAchievementsList.Count > 0)
		{
			
			// Copied because the original list is changed while being iterated.
			List<PopUpMessage> tempAchievementsList = new List<PopUpMessage>(messageAchievementsList);
	
	
			showingAchievementsMessage = true;
			foreach (PopUpMessage message in tempAchievementsList)
			{
				messageAchievementsList.Remove(message);
				this.popupAchievement.SetMessage(message.description);
			
				this.popupAchievement.transform.localScale = this.popupAchievement.InitScale;
				// Each achievement slides in, stays slideTime, slides out, then 0.5 s pause: 1 + 1
				// + 0.5 = 2.5 s with the default slideTime. These waits use scaled time, so they
				// stall while a pause is active.
				iTween.MoveTo(this.popupAchievement.gameObject, achivementOnSceenPos.position, slideTime, 0.0f, false, true);
				AudioUtils.PlayClipAtPoint(soundAchivement, this.popupAchievement.transform.position); 
				yield return new WaitForSeconds(slideTime);
				iTween.MoveTo(this.popupAchievement.gameObject, achivementOffSceenPos.position, slideTime, 0.0f, false, true);
				yield return new WaitForSeconds(0.5f + slideTime);
			}
			yield return null;
			
		}
		this.popupAchievement.gameObject.SetActiveRecursively(false);
		showingAchievementsMessage = false;
		
	}
	
	public void ShowAllMessages()
	{
		StartCoroutine("ShowAllMessagesCR");
	}
	/// <summary>
	/// Ends when every queued message has been popped; messages added afterwards need another
	/// ShowAllMessages call.
	/// </summary>
	IEnumerator ShowAllMessagesCR()
	{
		while (messageIndex < messageList.Count)
		{
			// Checked every 0.5 s of scaled time; showingMessage is cleared in OnCompleteFadeOut,
			// which also restores time scale to 1.
			while((showingMessage || ExcludedPopUpsActive()))
			{
				yield return new WaitForSeconds(0.5f);
			}
			
			PopAMessage();
		}
	}
	bool ExcludedPopUpsActive()
	{
		foreach (PopUpSystem popup in excludedPopUps)
		{
			if (popup.IsShowingMessage)
			{
				string logtext = "";
				logtext += gameObject.name + "Waiting for" + popup.gameObject.name;
				DebugMuffin.LogBari(logtext);
				return true;
			}
		}
		return false;
	}
	void PopAMessage()
	{
		if (messageIndex < messageList.Count)
		{
			PopUpMessage message = messageList[messageIndex];
			shownMessageIndexes.Add(messageIndex);
			++messageIndex;
			ShowMessageInternal(message);
		}
	}
	List<Button> buttonsThatNeedToBeEnabledBack = new List<Button>();
	/// <summary>
	/// Disables a button only if it is currently usable, keeping its selected state, and remembers
	/// it so HidePopUpMessage can re-enable it.
	/// </summary>
	void DisableAndEnableOnHidePopUp(Button aButton)
	{
		if (aButton.gameObject.active && aButton.enabled)
		{
			bool tempSelected = aButton.Selected;
			aButton.enabled = false;
			aButton.Selected = tempSelected;
			buttonsThatNeedToBeEnabledBack.Add(aButton);
		}
	}
	/// <summary>
	/// Clearing first means only the buttons disabled for this message are re-enabled on hide.
	/// </summary>
	void OnCompleteScaleIn()
	{
		buttonsThatNeedToBeEnabledBack.Clear();
		foreach (CharacterCard cc in GamePlayController.Instance.pauseMenuController.characterUpgradeMenus.Items)
		{
			DisableAndEnableOnHidePopUp(cc.buttonUpgrade);
			DisableAndEnableOnHidePopUp(cc.buttonSlot);
		}
		DisableAndEnableOnHidePopUp(GamePlayController.Instance.pauseMenuController.buttonBackFromLvlUpCharacters);
		DisableAndEnableOnHidePopUp(GamePlayController.Instance.pauseMenuController.buttonLevelSelect);
		DisableAndEnableOnHidePopUp(GamePlayController.Instance.pauseMenuController.buttonLevelUpCharacters);
		DisableAndEnableOnHidePopUp(GamePlayController.Instance.pauseMenuController.buttonRestart);
		
		// Button bounds are recomputed now that the window has its final scale.
		windowCurrentlyShowing.OnScaleChangeFinished(this, System.EventArgs.Empty);
	}
	public void HidePopUpMessage()
	{
		foreach (Button button in buttonsThatNeedToBeEnabledBack)
		{
			button.enabled = true;
		}		
		GamePlayController.Handler.OnHidePopUpMessage(this);
	}
	void OnCompleteFadeOut()
	{
		windowCurrentlyShowing.OnScaleChangeFinished(this, System.EventArgs.Empty);
		
		windowCurrentlyShowing.gameObject.SetActiveRecursively(false);
		showingMessage = false;
		BlockButtons = false;
		
		// Time scale is always set back to 1, even when the pause menu was open before the
		// message, though player control is only returned outside the pause menu.
		Time.timeScale = 1.0f;
		if (!GamePlayController.Instance.InPauseMenu)
		{
			GamePlayController.Instance.playerController.controllable = true;
		}
		windowCurrentlyShowing = null;
		// The grey background and guide stay up between queued messages to avoid flicker, and are
		// hidden only after the last one.
		if (AllMessagesShown())
		{
			tutorialGranny.gameObject.SetActiveRecursively(false);
			backgroundGrey.gameObject.SetActiveRecursively(false);
		}
	}
	public bool AllMessagesShown()
	{
		bool allMessagesShown = true;
		for (int messagesShownIndex = 0; messagesShownIndex < messageList.Count; ++messagesShownIndex)
		{
			if (!shownMessageIndexes.Contains(messagesShownIndex))
			{
				allMessagesShown = false;
				break;
			}
		}
		
		return allMessagesShown;
	}
	#endregion
}
