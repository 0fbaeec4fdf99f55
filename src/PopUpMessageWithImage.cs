using UnityEngine;

/// <summary>
/// A tutorial message that shows one of its window's images.
/// </summary>
public class PopUpMessageWithImage : PopUpMessage
{
	public int imageToShow;

	public override void Show()
	{
		base.Show();

		// base.Show activated every image with the window; only the chosen one stays.
		GameObject[] images = ((PopUpWithImages)popUpWindow).images;
		for (int i = 0; i < images.Length; ++i)
		{
			images[i].SetActiveRecursively(i == imageToShow);
		}
	}
}
