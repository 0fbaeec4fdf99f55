// Stands in for Unity's runtime services: Time (advanced only by the host's loop), Input (taps the host sets), PlayerPrefs (in memory), Resources (files under the game's Resources folder), Application (level loads recorded and printed) and Debug (errors to standard error).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD;
		internal static double realtimeD;
		internal static double timeSinceLevelLoadD;
		public static float timeScale = 1f;
		public static float deltaTime;

		public static float time { get { return (float)timeD; } }
		public static float realtimeSinceStartup { get { return (float)realtimeD; } }
		public static float timeSinceLevelLoad { get { return (float)timeSinceLevelLoadD; } }

		internal static void Advance(float frame)
		{
			realtimeD += frame;
			deltaTime = frame * timeScale;
			timeD += deltaTime;
			timeSinceLevelLoadD += deltaTime;
		}
	}

	/// <summary>One pointer: the host presses and releases it at a point.</summary>
	public static class Input
	{
		static bool up;
		public static Vector3 mousePosition;

		public static bool GetMouseButtonUp(int button) { return up; }

		public static void Press(Vector3 position)
		{
			mousePosition = position;
		}

		public static void Release()
		{
			up = true;
		}

		internal static void EndFrame()
		{
			up = false;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue) { return values.ContainsKey(key) && values[key] is int ? (int)values[key] : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key, float defaultValue) { return values.ContainsKey(key) && values[key] is float ? (float)values[key] : defaultValue; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static string GetString(string key, string defaultValue) { return values.ContainsKey(key) && values[key] is string ? (string)values[key] : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	/// <summary>Loads Resources/&lt;path&gt;.* from the folder beside the program: text files give a TextAsset, placeholder art and sound a blank Texture or AudioClip, no file null.</summary>
	public static class Resources
	{
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			string file = Path.GetFileName(path);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			foreach (string found in Directory.GetFiles(dir, file + ".*"))
			{
				Object asset;
				switch (Path.GetExtension(found).ToLowerInvariant())
				{
				case ".txt":
				case ".xml":
				case ".json":
				case ".bytes":
					asset = new TextAsset(File.ReadAllText(found));
					break;
				case ".wav":
				case ".ogg":
				case ".mp3":
					asset = new AudioClip();
					break;
				default:
					asset = new Texture();
					break;
				}
				asset.name = file;
				return asset;
			}
			return null;
		}

		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			return type.IsInstanceOfType(o) ? o : null;
		}
	}

	public static class Application
	{
		internal static object requestedLevel;
		public static int loadedLevel;

		/// <summary>The level last asked for, until the host loads it.</summary>
		public static object RequestedLevel
		{
			get { return requestedLevel; }
			set { requestedLevel = value; }
		}

		public static void LoadLevel(int index)
		{
			Engine.Print("LoadLevel: " + index);
			requestedLevel = index;
		}

		public static void LoadLevel(string levelName)
		{
			Engine.Print("LoadLevel: " + levelName);
			requestedLevel = levelName;
		}

		public static void OpenURL(string url)
		{
			Engine.Print("OpenURL: " + url);
		}
	}

	public static class Debug
	{
		/// <summary>Unless quiet (the tests), errors and the exceptions the engine catches go to standard error; the scripts' plain logs and warnings are not shown.</summary>
		public static bool Quiet = true;

		public static void Log(object message) { }
		public static void LogWarning(object message) { }

		public static void LogError(object message)
		{
			if (!Quiet)
			{
				Console.Error.WriteLine("error: " + message);
			}
		}
	}
}
