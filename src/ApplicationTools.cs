using UnityEngine;

public static class ApplicationTools
{
	/// <summary>Loads the gameplay scene whose index is stored in "LevelToLoad" (the bridge by default).</summary>
	public static void LoadLevelGamePlay()
	{
		Application.LoadLevel(PrefsWriter.GetValue<int>("LevelToLoad", 2));
	}

	public static void LoadLevelMainMenu(bool atLevelSelect)
	{
		PrefsWriter.SetValue<bool>("MainMenuAtLevelSelect", atLevelSelect);
		Application.LoadLevel("MainMenu");
	}

	public static void LoadLevelMainMenuAtPrestigeModeSelect()
	{
		PrefsWriter.SetValue<bool>("MainMenuAtPrestigeModeSelect", true);
		Application.LoadLevel("MainMenu");
	}
}
