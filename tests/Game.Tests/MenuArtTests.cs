/*
 * Checks the art the menus choose while a level runs: each character card shows a coloured or a
 * sketch thumbnail depending on whether the character is unlocked, the high-score popup shows the
 * stars a score earns, and the level screenshots slideshow cycles its slides. Each test starts a
 * level through the GameTest harness and drives it with Do commands. It then asserts on component
 * state and on Printed, a log whose lines read as an object name, a colon, then its text or
 * texture name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The pictures a player sees: the character cards' thumbnails, the high score's stars and the level screenshots slideshow.</summary>
public class MenuArtTests : GameTest
{
	[Fact]
	public void CardsShowTheColouredThumbOfUnlockedCharactersAndTheSketchOfOthers()
	{
		Start("single", 3);
		// The characters screen is reached through the pause menu's level-up button, after two
		// seconds of play.
		Do("tick 2", "click ButtonPause", "click ButtonLevelUpCharacters");
		CharacterThumb knight = Get<CharacterThumb>("CardKnightThumb");
		CharacterThumb dragon = Get<CharacterThumb>("CardDragonThumb");
		Assert.True(knight.thumbColored.renderer.enabled);
		Assert.False(knight.thumbSketch.renderer.enabled);
		Assert.Equal("Thumb_Knight", knight.thumbColored.renderer.material.mainTexture.name);
		Assert.False(dragon.thumbColored.renderer.enabled);
		Assert.Equal("Thumb_Dragon_Sketch", dragon.thumbSketch.renderer.material.mainTexture.name);
		Assert.Contains("CardKnightThumbColored: Thumb_Knight", Printed);
		Assert.Contains("CardCyclopsThumbSketch: Thumb_Cyclops_Sketch", Printed);
		// Only the enabled half of a card is logged, so the knight's sketch never appears while
		// his coloured thumb does.
		Assert.DoesNotContain("CardKnightThumbSketch", Printed);
		foreach (string name in new[] { "PumpKing", "Panda", "Yeti" })
		{
			Assert.Contains("Card" + name + "ThumbSketch: Thumb_" + name + "_Sketch", Printed);
		}

		// The screen is left and reopened after the preference write. The same CharacterThumb
		// objects fetched above are then checked again.
		PrefsWriter.SetValueCSPM("CharacterUnlockedDragon", true);
		Do("click ButtonBackFromCharacters", "click ButtonLevelUpCharacters");
		Assert.True(dragon.thumbColored.renderer.enabled);
		Assert.Contains("CardDragonThumbColored: Thumb_Dragon", Printed);
	}

	[Fact]
	public void AHighScoreShowsTheStarsItEarns()
	{
		Start("single", 3);
		Do("tick 3");
		// Ten pickups give a score of 10, which the popup shows with Star0 and no Star1.
		for (int i = 0; i < 10; i++)
		{
			PickMuffin();
		}
		Do("tick 2");
		Die();
		Do("tick 0.5");
		Assert.Contains("PopupHighScoreText: 10", Printed);
		Assert.Contains("PopupHighScoreStar0: Star", Printed);
		Assert.DoesNotContain("PopupHighScoreStar1", Printed);
	}

	[Fact]
	public void TheScreenshotsSlideShowCyclesItsFourSlides()
	{
		Start("screenshots", 0);
		PopUpScreenshotsLevels slides = Get<PopUpScreenshotsLevels>("PopupScreenshots");
		// The array holds three objects per slide, in slide order: a level's screenshot, then its
		// two monster thumbs. Slide k therefore owns indices 3k to 3k+2.
		GameObject[] parts = { slides.screenShotWindmill, slides.thumbWindmillMonster1, slides.thumbWindmillMonster2, slides.screenShotCastle, slides.thumbCastleMonster1, slides.thumbCastleMonster2,
			slides.screenShotGhostTown, slides.thumbGhostTownMonster1, slides.thumbGhostTownMonster2, slides.screenShotLava, slides.thumbLavaMonster1, slides.thumbLavaMonster2 };
		// At first only the first screenshot is up. Half a second later its two thumbs join it.
		Assert.Equal(new[] { 0 }, Shown(parts));
		Assert.Contains("ScreenShotWindmill: ScreenShotWindmill", Printed);
		Do("tick 0.5");
		Assert.Equal(new[] { 0, 1, 2 }, Shown(parts));
		Assert.Contains("ThumbWindmillMonster2: ThumbWindmillMonster2", Printed);
		// Each slide holds for 2.4 s. So 4.8 s passes through the third slide (6, 7, 8) and lands
		// on the fourth, and 2.4 s more wraps back to slide 0.
		Do("tick 2.4");
		Assert.Equal(new[] { 3, 4, 5 }, Shown(parts));
		Do("tick 4.8");
		Assert.Equal(new[] { 9, 10, 11 }, Shown(parts));
		Do("tick 2.4");
		Assert.Equal(new[] { 0, 1, 2 }, Shown(parts));
		// The Pop count and a second Windmill screenshot log show that the show came round to the
		// first slide again instead of stopping on the last.
		Assert.Equal(5, Printed.Split('\n').Count(l => l == "sound: Pop"));
		Assert.Equal(2, Printed.Split('\n').Count(l => l == "ScreenShotWindmill: ScreenShotWindmill"));
	}

	static int[] Shown(GameObject[] parts)
	{
		// Returns the indices of active parts in ascending order, so the result compares directly
		// with the expected arrays.
		return Enumerable.Range(0, parts.Length).Where(i => parts[i].active).ToArray();
	}
}
