using UnityEngine;

public static class GameExtensions
{
	/// <summary>immediate: no text animation here, the text is always set at once.</summary>
	public static void SetText(this TextMesh textMesh, string text, bool immediate = false)
	{
		textMesh.text = text;
	}

	/// <summary>Translates every TextMesh under the object whose text is a language key.</summary>
	public static void AddNewTextMeshesToLanguageUpdates(this GameObject go)
	{
		foreach (TextMesh textMesh in go.GetComponentsInChildren<TextMesh>())
		{
			Language.Instance.UpdateTextMesh(textMesh);
		}
	}
}
