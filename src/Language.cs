using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by key, read from Resources/Languages/English: one KEY=text a line,
/// "\n" in a text for a line break, blank lines and lines starting with # skipped.
/// </summary>
public class Language
{
	static Language instance;

	readonly Dictionary<string, string> texts = new Dictionary<string, string>();

	public static Language Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new Language("Languages/English");
			}
			return instance;
		}
	}

	Language(string path)
	{
		TextAsset file = (TextAsset)Resources.Load(path);
		foreach (string rawLine in file.text.Split('\n'))
		{
			string line = rawLine.TrimEnd('\r');
			int separator = line.IndexOf('=');
			if (line.Trim().Length == 0 || line.StartsWith("#") || separator < 0)
			{
				continue;
			}
			texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Replace("\\n", "\n");
		}
	}

	/// <summary>The text for the key, or the key itself when there is none.</summary>
	public string GetText(string key)
	{
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}

	/// <summary>Translates a TextMesh whose text is a key; other texts stay as they are.</summary>
	public void UpdateTextMesh(TextMesh textMesh)
	{
		string text;
		if (texts.TryGetValue(textMesh.text, out text))
		{
			textMesh.text = text;
		}
	}

	/// <summary>Joins a level's name and the word for it in the language's order (English: name first).</summary>
	public static string LevelNumberLanguageOrder(string a, string separator, string b)
	{
		return a + separator + b;
	}
}
