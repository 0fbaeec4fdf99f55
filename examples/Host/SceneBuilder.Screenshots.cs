using UnityEngine;

/// <summary>
/// The menu's dialog of level screenshots, alone: its four slides, each a screenshot and two
/// monster thumbnails, and its pop sound. Its buttons are left unwired.
/// </summary>
public partial class SceneBuilder
{
	public void BuildScreenshotsDialog()
	{
		PopUpScreenshotsLevels dialog = Add<PopUpScreenshotsLevels>(Obj("PopupScreenshots"));
		dialog.soundPop = Clip("Pop");
		dialog.screenShotWindmill = Picture("ScreenShotWindmill", dialog.transform);
		dialog.thumbWindmillMonster1 = Picture("ThumbWindmillMonster1", dialog.transform);
		dialog.thumbWindmillMonster2 = Picture("ThumbWindmillMonster2", dialog.transform);
		dialog.screenShotCastle = Picture("ScreenShotCastle", dialog.transform);
		dialog.thumbCastleMonster1 = Picture("ThumbCastleMonster1", dialog.transform);
		dialog.thumbCastleMonster2 = Picture("ThumbCastleMonster2", dialog.transform);
		dialog.screenShotGhostTown = Picture("ScreenShotGhostTown", dialog.transform);
		dialog.thumbGhostTownMonster1 = Picture("ThumbGhostTownMonster1", dialog.transform);
		dialog.thumbGhostTownMonster2 = Picture("ThumbGhostTownMonster2", dialog.transform);
		dialog.screenShotLava = Picture("ScreenShotLava", dialog.transform);
		dialog.thumbLavaMonster1 = Picture("ThumbLavaMonster1", dialog.transform);
		dialog.thumbLavaMonster2 = Picture("ThumbLavaMonster2", dialog.transform);
	}

	/// <summary>An object showing the texture of its name.</summary>
	GameObject Picture(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		Add<Renderer>(go).material = Mat(name);
		return go;
	}
}
