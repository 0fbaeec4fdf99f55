using UnityEngine;

/// <summary>
/// Tutorial window holding several pictures, of which a message shows one.
/// </summary>
public class PopUpWithImages : PopUpWindow
{
	public GameObject[] images;
}
