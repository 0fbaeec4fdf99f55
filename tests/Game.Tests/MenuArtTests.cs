using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The character cards' thumbnails and the level screenshots slideshow.</summary>
public class MenuArtTests : GameTest
{
	[Fact]
	public void CardsShowTheColouredThumbOfUnlockedCharactersAndTheSketchOfOthers()
	{
		Start("single", 3);
		Do("tick 2", "click ButtonPause", "click ButtonLevelUpCharacters");
		CharacterThumb knight = Get<CharacterThumb>("CardKnightThumb");
		CharacterThumb dragon = Get<CharacterThumb>("CardDragonThumb");
		Assert.True(knight.thumbColored.renderer.enabled);
		Assert.False(knight.thumbSketch.renderer.enabled);
		Assert.Equal("Thumb_Knight", knight.thumbColored.renderer.material.mainTexture.name);
		Assert.False(dragon.thumbColored.renderer.enabled);
		Assert.Equal("Thumb_Dragon_Sketch", dragon.thumbSketch.renderer.material.mainTexture.name);

		PrefsWriter.SetValueCSPM("CharacterUnlockedDragon", true);
		Do("click ButtonBackFromCharacters", "click ButtonLevelUpCharacters");
		Assert.True(dragon.thumbColored.renderer.enabled);
	}

	[Fact]
	public void TheScreenshotsSlideShowCyclesItsFourSlides()
	{
		Engine.BeginScene();
		PopUpScreenshotsLevels slides = new GameObject("Screenshots").AddComponent<PopUpScreenshotsLevels>();
		GameObject[] parts = new GameObject[12];
		for (int i = 0; i < parts.Length; i++)
		{
			parts[i] = new GameObject("Slide" + i);
		}
		slides.screenShotWindmill = parts[0]; slides.thumbWindmillMonster1 = parts[1]; slides.thumbWindmillMonster2 = parts[2];
		slides.screenShotCastle = parts[3]; slides.thumbCastleMonster1 = parts[4]; slides.thumbCastleMonster2 = parts[5];
		slides.screenShotGhostTown = parts[6]; slides.thumbGhostTownMonster1 = parts[7]; slides.thumbGhostTownMonster2 = parts[8];
		slides.screenShotLava = parts[9]; slides.thumbLavaMonster1 = parts[10]; slides.thumbLavaMonster2 = parts[11];
		slides.soundPop = new AudioClip();
		slides.soundPop.name = "Pop";
		Engine.EndScene();

		Assert.Equal(new[] { 0 }, Shown(parts));
		Engine.Run(0.5f);
		Assert.Equal(new[] { 0, 1, 2 }, Shown(parts));
		Engine.Run(2.4f);
		Assert.Equal(new[] { 3, 4, 5 }, Shown(parts));
		Engine.Run(4.8f);
		Assert.Equal(new[] { 9, 10, 11 }, Shown(parts));
		Engine.Run(2.4f);
		Assert.Equal(new[] { 0, 1, 2 }, Shown(parts));
		Assert.Equal(5, Printed.Split('\n').Count(l => l == "sound: Pop"));
	}

	static int[] Shown(GameObject[] parts)
	{
		return Enumerable.Range(0, parts.Length).Where(i => parts[i].active).ToArray();
	}
}
