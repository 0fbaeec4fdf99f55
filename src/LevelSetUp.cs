using UnityEngine;

/// <summary>
/// The level's own layout; once the scene is up it tells the running game mode.
/// </summary>
public class LevelSetUp : MonoBehaviour
{
	public GameObject easyLevelLayout;
	public GameObject hardLevelLayout;
	public GameObject ropeOverPit;

	void Start()
	{
		GamePlayController.Handler.OnLevelSetupReady(this);
	}
}
