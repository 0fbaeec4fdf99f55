/*
 * Loops a slideshow of four screenshot slides while the object is enabled, each slide followed by
 * two monster thumbnails. OnEnable hides all twelve objects and restarts SlideShowScreenshots. The
 * coroutine shows one screenshot, adds its two thumbnails 0.2 seconds apart, plays soundPop with
 * the second one and holds for two seconds. It then hides that set and moves to the next, wrapping
 * from the lava slide back to the windmill slide with no end.
 */
using UnityEngine;
using System.Collections;

public class PopUpScreenshotsLevels : MonoBehaviour {
	//sound
	public AudioClip soundPop;
	
	//buttons
	public Button	buttonGetFullVersion, buttonUnlockAllLevels;
	public Button	buttonDismissPopup;
	
	public TextMesh	buyLevelsText;
	
	//screenshots
	public GameObject screenShotWindmill, thumbWindmillMonster1, thumbWindmillMonster2;
	public GameObject screenShotCastle, thumbCastleMonster1, thumbCastleMonster2;
	public GameObject screenShotGhostTown, thumbGhostTownMonster1, thumbGhostTownMonster2;
	public GameObject screenShotLava, thumbLavaMonster1, thumbLavaMonster2;

	/// <summary>
	/// Unity calls this each time the object becomes active, so the show always starts from the
	/// windmill slide with everything hidden. Stopping the coroutine before starting it keeps two
	/// loops from running at once.
	/// </summary>
	void OnEnable()
	{	
		// Only screenShotLava is checked, so the other eleven references must also be assigned or
		// the calls below fail.
		if(screenShotLava)
		{
			//hide every slide
			screenShotWindmill.gameObject.SetActiveRecursively(false);
			thumbWindmillMonster1.gameObject.SetActiveRecursively(false);
			thumbWindmillMonster2.gameObject.SetActiveRecursively(false);
			screenShotCastle.gameObject.SetActiveRecursively(false);
			thumbCastleMonster1.gameObject.SetActiveRecursively(false);
			thumbCastleMonster2.gameObject.SetActiveRecursively(false);
			screenShotGhostTown.gameObject.SetActiveRecursively(false);
			thumbGhostTownMonster1.gameObject.SetActiveRecursively(false);
			thumbGhostTownMonster2.gameObject.SetActiveRecursively(false);
			screenShotLava.gameObject.SetActiveRecursively(false);
			thumbLavaMonster1.gameObject.SetActiveRecursively(false);
			thumbLavaMonster2.gameObject.SetActiveRecursively(false);
			
			//stop whatever else is going
			StopCoroutine("SlideShowScreenshots");
			
			//start the process
			StartCoroutine("SlideShowScreenshots");
		}
	}
	
	/// <summary>
	/// This never ends on its own; it stops through StopCoroutine or when the object is disabled.
	/// WaitForSeconds counts scaled game time, and one full cycle takes 4 × (0.2 + 0.2 + 2) = 9.6
	/// seconds.
	/// </summary>
	IEnumerator SlideShowScreenshots()
	{
		while(true) {
			//reset to the "last slide" at the start
			screenShotLava.gameObject.SetActiveRecursively(false);
			thumbLavaMonster1.gameObject.SetActiveRecursively(false);
			thumbLavaMonster2.gameObject.SetActiveRecursively(false);
			// Each slide repeats the same pattern: screenshot, 0.2 s, first thumbnail, 0.2 s,
			// second thumbnail with the pop sound, then a two-second hold.
			screenShotWindmill.gameObject.SetActiveRecursively(true);
			yield return new WaitForSeconds(0.2f); 
			thumbWindmillMonster1.gameObject.SetActiveRecursively(true);
			yield return new WaitForSeconds(0.2f); 
			thumbWindmillMonster2.gameObject.SetActiveRecursively(true);
			AudioUtils.PlayClipAtPoint(soundPop, transform.position); 
			yield return new WaitForSeconds(2f); 
			// Each slide hides its own three objects before the next screenshot appears, so only
			// one set is visible at a time.
			screenShotWindmill.gameObject.SetActiveRecursively(false);
			thumbWindmillMonster1.gameObject.SetActiveRecursively(false);
			thumbWindmillMonster2.gameObject.SetActiveRecursively(false);
			screenShotCastle.gameObject.SetActiveRecursively(true);
			yield return new WaitForSeconds(0.2f); 
			thumbCastleMonster1.gameObject.SetActiveRecursively(true);
			yield return new WaitForSeconds(0.2f); 
			thumbCastleMonster2.gameObject.SetActiveRecursively(true);
			AudioUtils.PlayClipAtPoint(soundPop, transform.position); 
			yield return new WaitForSeconds(2f);
			screenShotCastle.gameObject.SetActiveRecursively(false);
			thumbCastleMonster1.gameObject.SetActiveRecursively(false);
			thumbCastleMonster2.gameObject.SetActiveRecursively(false);
			screenShotGhostTown.gameObject.SetActiveRecursively(true);
			yield return new WaitForSeconds(0.2f); 
			thumbGhostTownMonster1.gameObject.SetActiveRecursively(true);
			yield return new WaitForSeconds(0.2f); 
			thumbGhostTownMonster2.gameObject.SetActiveRecursively(true);
			AudioUtils.PlayClipAtPoint(soundPop, transform.position); 
			yield return new WaitForSeconds(2f);
			screenShotGhostTown.gameObject.SetActiveRecursively(false);
			thumbGhostTownMonster1.gameObject.SetActiveRecursively(false);
			thumbGhostTownMonster2.gameObject.SetActiveRecursively(false);
			screenShotLava.gameObject.SetActiveRecursively(true);
			yield return new WaitForSeconds(0.2f); 
			thumbLavaMonster1.gameObject.SetActiveRecursively(true);
			yield return new WaitForSeconds(0.2f); 
			thumbLavaMonster2.gameObject.SetActiveRecursively(true);
			AudioUtils.PlayClipAtPoint(soundPop, transform.position); 
			// After the lava hold the loop wraps without hiding the lava set; the first lines of
			// the loop do that.
			yield return new WaitForSeconds(2f);
		}
	}
}
