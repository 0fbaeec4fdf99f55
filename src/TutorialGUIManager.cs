using System.Collections;
using UnityEngine;

/// <summary>
/// The hints on screen in the tutorial level. While the intro hint shows, no muffins are
/// spawned; the tutorial's monsters come once the hints are done.
/// </summary>
public class TutorialGUIManager : MonoBehaviour
{
	public TextMesh tutorialText;

	// Game seconds the intro hint stays.
	public float introTime = 3f;

	bool showingGUI;
	public bool ShowingGUI
	{
		get { return showingGUI; }
	}

	public void Initialize()
	{
		showingGUI = true;
		gameObject.SetActiveRecursively(true);
		tutorialText.SetText(Language.Instance.GetText("TUTORIAL_INTRO"));
		StartCoroutine("HideIntro");
	}

	IEnumerator HideIntro()
	{
		yield return new WaitForSeconds(introTime);
		tutorialText.gameObject.SetActiveRecursively(false);
		showingGUI = false;
		GamePlayController.Handler.StartSpawningMuffins();
	}

	public void ShowMuffinsText()
	{
		tutorialText.gameObject.SetActiveRecursively(true);
		tutorialText.SetText(Language.Instance.GetText("TUTORIAL_MUFFINS"));
	}

	public void DeactivateAndDestroy()
	{
		if (!Instantiator.Instance.StartedSpawningEnemies)
		{
			GamePlayController.Handler.StartSpawningEnemies();
		}
		gameObject.SetActiveRecursively(false);
		Destroy(gameObject);
	}
}
