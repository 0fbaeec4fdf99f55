using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A running level and the engine's side of play: frames, taps, trigger contacts, physics moves and what the other player's machine sends.
/// </summary>
public class Session
{
	public readonly string Mode;
	public int Level;
	public readonly bool Server;
	public bool Ended;

	public Session(string mode, int level, bool server)
	{
		Mode = mode;
		Level = level;
		Server = server;
		Load();
	}

	void Load()
	{
		Engine.Reset();
		Scenes.Build(Mode, Level, Server);
		Engine.Frame();
	}

	/// <summary>tick &lt;seconds&gt; | click &lt;object&gt; | touch &lt;object&gt; &lt;object&gt; | move &lt;object&gt; &lt;x&gt; &lt;y&gt; | peer &lt;message&gt; &lt;args...&gt;</summary>
	public void Apply(string line)
	{
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return;
		}
		switch (words[0])
		{
		case "tick":
			Engine.Run(Number(words, 1));
			break;
		case "click":
			Click(Find(words, 1));
			break;
		case "touch":
			Engine.Touch(Find(words, 1), Find(words, 2));
			Engine.Frame();
			break;
		case "move":
			GameObject moved = Find(words, 1);
			moved.transform.position = new Vector3(Number(words, 2), Number(words, 3), moved.transform.position.z);
			Engine.Frame();
			break;
		case "peer":
			Scenes.Peer(words);
			Engine.Frame();
			break;
		default:
			throw new ArgumentException("unknown event: " + line);
		}
		if (Application.RequestedLevel != null)
		{
			if (Scenes.IsGameplayScene(Application.RequestedLevel))
			{
				Level = (int)Application.RequestedLevel;
				Load();
			}
			else
			{
				Ended = true;
			}
		}
	}

	/// <summary>A tap: pressed on the object's position for a frame, released the next.</summary>
	static void Click(GameObject target)
	{
		Input.Press(target.transform.position);
		Engine.Frame();
		Input.Release();
		Engine.Frame();
	}

	static GameObject Find(string[] words, int index)
	{
		if (words.Length <= index)
		{
			throw new ArgumentException("missing object name");
		}
		GameObject found = Engine.Find(words[index]) ?? Engine.Find(words[index] + "(Clone)");
		if (!found)
		{
			throw new ArgumentException("no object named " + words[index]);
		}
		return found;
	}

	static float Number(string[] words, int index)
	{
		if (words.Length <= index)
		{
			throw new ArgumentException("missing number");
		}
		return float.Parse(words[index], CultureInfo.InvariantCulture);
	}
}
