using System.Collections;
using UnityEngine;

/// <summary>
/// A message with a character thumbnail: the sketch first when fadeToColor is set and there is
/// one, then the coloured thumbnail.
/// </summary>
public class PopUpMessageWithDescription : PopUpMessage
{
	// Real seconds the sketch stays before the colour thumbnail replaces it.
	const float fadeDelay = 1f;

	public Texture thumbColorTexture;
	public Texture thumbLineTexture;
	public bool fadeToColor;

	public override void Show()
	{
		base.Show();

		Renderer thumbRenderer = ((PopUpWithThumbMaterial)popUpWindow).thumbRenderer;
		if (!thumbRenderer)
		{
			DebugMuffin.LogError("thumbRenderer not set on the window of a message with description");
			return;
		}

		if (fadeToColor && thumbLineTexture)
		{
			thumbRenderer.material.SetTexture("_MainTex", thumbLineTexture);
			// The message is no MonoBehaviour, so the window runs the fade; hiding the window ends it.
			popUpWindow.StartCoroutine(FadeToColor(thumbRenderer));
		}
		else
		{
			thumbRenderer.material.SetTexture("_MainTex", thumbColorTexture);
		}
	}

	/// <summary>Counts real time, as the game is paused while a message shows.</summary>
	IEnumerator FadeToColor(Renderer thumbRenderer)
	{
		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - startTime < fadeDelay)
		{
			yield return null;
		}
		thumbRenderer.material.SetTexture("_MainTex", thumbColorTexture);
	}
}
