/*
 * After the base setup, this message puts thumbTexture as the main texture of the window's
 * thumbnail renderer, and logs an error if either is missing.
 */
using UnityEngine;

public class PopUpMessageWithThumb : PopUpMessage
{
	public Texture thumbTexture;
	
	public override void Show ()
	{
		base.Show ();
		
		if (thumbTexture && ((PopUpWithThumbMaterial)popUpWindow).thumbRenderer)
		{
			((PopUpWithThumbMaterial)popUpWindow).thumbRenderer.material.SetTexture("_MainTex", thumbTexture);
		} else {
			DebugMuffin.LogError("thumbTexture not set on message showing a thumbnail image");
		}
		
	}
}
