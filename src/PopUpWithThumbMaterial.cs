using UnityEngine;

/// <summary>
/// Window with a thumbnail picture (a level or a character).
/// </summary>
public class PopUpWithThumbMaterial : PopUpWindow
{
	public Renderer thumbRenderer;
}
