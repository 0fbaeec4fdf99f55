/*
 * Exercises the PopUpSystem of a running single-player level. It shows queued modal windows one at
 * a time and fills each kind of window from its arguments. Achievements slide in and out without
 * pausing, and a status box counts down to its disconnect button. The constructor starts level 3
 * and plays 2 s before every test, and popUps reads the system from gc on each use.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The pop-up system in a running level: the queue, the windows, achievements and the status box.</summary>
public class PopUpTests : GameTest
{
	PopUpSystem popUps
	{
		get { return gc.popUpSystem; }
	}

	public PopUpTests()
	{
		Start("single", 3);
		Do("tick 2");
	}

	[Fact]
	public void MessagesShowOneAtATimeAndBlockTheMenuUntilDismissed()
	{
		Do("click ButtonPause");
		// Both messages are queued before ShowAllMessages. Each handler hides the current window,
		// which lets the queue move on to the next.
		popUps.AddSimpleMessage("first", (s, e) => popUps.HidePopUpMessage(), popUps.popupSimple, false);
		popUps.AddSimpleMessage("second", (s, e) => popUps.HidePopUpMessage(), popUps.popupSimple, false);
		popUps.ShowAllMessages();
		Do("tick 0.5");
		Assert.Contains("PopupSimpleText: first", Printed);
		Assert.DoesNotContain("PopupSimpleText: second", Printed);
		// While a message shows, restart is disabled, and clicking it leaves the pause menu open.
		Assert.False(gc.pauseMenuController.buttonRestart.enabled);
		Do("click ButtonRestart");
		Assert.True(gc.pauseMenuController.pauseMenu.active);
		Do("click PopupSimpleButton", "tick 1");
		Assert.Contains("PopupSimpleText: second", Printed);
		Do("click PopupSimpleButton", "tick 1");
		Assert.False(popUps.IsShowingMessage);
		// Once the queue is empty, the grey background goes and the restart button works again.
		Assert.False(popUps.backgroundGrey.gameObject.active);
		Assert.True(gc.pauseMenuController.buttonRestart.enabled);
	}

	[Fact]
	public void EachWindowShowsItsPartsAndRunsItsButtons()
	{
		string tapped = "";
		Texture thumb = new Texture();
		// a window may have no background button
		popUps.popupWithThreeButtons.backgroundButton = null;
		popUps.AddLevelUnlockWithButtonsMessage(thumb, "go?", "Forest", (s, e) => { tapped += "yes "; popUps.HidePopUpMessage(); }, (s, e) => tapped += "no ", popUps.popupWithThumbAndConfirmButtons, null);
		// A null entry leaves that button without an action, and only button 1 hides the window.
		// So the click on button 0 adds nothing to tapped.
		popUps.AddPopupWithButtonsMessage("pick", new EventHandler[] { null, (s, e) => { tapped += "second "; popUps.HidePopUpMessage(); }, null }, popUps.popupWithThreeButtons, null);
		popUps.AddLevelUnlockedMessage(thumb, "Castle", (s, e) => popUps.HidePopUpMessage(), popUps.popupLevelUnlocked, popUps.soundUnlock);
		// The 2 selects the third tutorial image, the only one found active below.
		popUps.AddTutorialMessageWithImage("look", (s, e) => popUps.HidePopUpMessage(), popUps.PopupTutorialWithImage, 2, null);
		popUps.ShowAllMessages();

		Do("tick 0.5");
		Assert.Contains("PopupConfirmTitle: Forest", Printed);
		Assert.Same(thumb, popUps.popupWithThumbAndConfirmButtons.thumbRenderer.material.mainTexture);
		// Modal windows stop time with timeScale 0 until the last one closes.
		Assert.Equal(0f, Time.timeScale);
		Do("click PopupConfirmYes", "tick 1");
		Do("click PopupThreeButtons0", "click PopupThreeButtons1", "tick 1");
		Assert.Equal("yes second ", tapped);
		Assert.Contains("PopupLevelUnlockedTitle: Castle", Printed);
		Assert.Contains("sound: Unlock", Printed);
		Assert.Same(thumb, ((PopUpWithThumbMaterial)popUps.popupLevelUnlocked).thumbRenderer.material.mainTexture);
		Do("click PopupLevelUnlockedButton", "tick 1");
		Assert.Contains("PopupTutorialText: look", Printed);
		Assert.Equal(new[] { false, false, true, false }, popUps.PopupTutorialWithImage.images.Select(i => i.active));
		Do("click PopupTutorialButton", "tick 1");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void NothingIsPickedUpBehindAMessage()
	{
		popUps.AddSimpleMessage("wait", (s, e) => popUps.HidePopUpMessage(), popUps.popupSimple, false);
		popUps.ShowAllMessages();
		// A pickup behind the message doesn't count. After dismissal, touching the active muffin
		// counts 1.
		Do("tick 0.5", "touch Player " + ActiveMuffin().name);
		Assert.Equal(0, ((SinglePlayer)GamePlayController.Handler).MuffinsGathered);
		Do("click PopupSimpleButton", "tick 1", "touch Player " + ActiveMuffin().name);
		Assert.Equal(1, ((SinglePlayer)GamePlayController.Handler).MuffinsGathered);
	}

	[Fact]
	public void AchievementsSlideInAndOutWithoutPausing()
	{
		popUps.AddAchivementMessage("Forest Ranger");
		popUps.ShowAllAchievementMessages();
		Do("tick 1");
		Assert.Contains("PopupAchievementText: Forest Ranger", Printed);
		Assert.Equal(1f, Time.timeScale);
		// After 1 s the achievement sits at its on-screen marker, with time still running. 2 s
		// later it is back at the off-screen marker and inactive.
		Assert.Equal(popUps.achivementOnSceenPos.position, popUps.popupAchievement.transform.position);
		Do("tick 2");
		Assert.Equal(popUps.achivementOffSceenPos.position, popUps.popupAchievement.transform.position);
		Assert.False(popUps.popupAchievement.gameObject.active);
	}

	[Fact]
	public void TheStatusBoxCountsDownToItsDisconnectButton()
	{
		popUps.ShowStatusMessage("Waiting");
		Do("tick 0.1");
		Assert.Contains("PopupStatusText: Waiting", Printed);
		Assert.Equal(0f, Time.timeScale);
		Do("tick 6");
		// At 6 s the timer reads 10, so the disconnect button appears once 16 s have passed.
		Assert.Contains("PopupStatusTimer: " + Language.Instance.GetText("HIDING_IN") + " 10", Printed);
		Assert.False(Obj("PopupStatusDisconnect").active);
		Do("tick 10");
		Assert.True(Obj("PopupStatusDisconnect").active);
		Do("click PopupStatusDisconnect");
		// The disconnect button closes the status box and restores timeScale 1.
		Assert.False(popUps.popupStatusMessage.gameObject.active);
		Assert.Equal(1f, Time.timeScale);

		// closed over a message, it leaves the message its grey background and blocked buttons
		popUps.AddSimpleMessage("first", (s, e) => popUps.HidePopUpMessage(), popUps.popupSimple, false);
		popUps.ShowAllMessages();
		popUps.ShowStatusMessage("Waiting");
		Do("tick 16", "click PopupStatusDisconnect");
		Assert.True(popUps.backgroundGrey.gameObject.active);
		Assert.True(popUps.BlockButtons);
		Do("click PopupSimpleButton", "tick 1");
		Assert.False(popUps.backgroundGrey.gameObject.active);
	}
}
