// Stands in for the Unity engine's player loop: the host drives frames of fixed length, and everything the engine would show is printed.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// The part of the engine the host drives: the scene's objects, the frame loop and the printed output.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		public static TextWriter Output = Console.Out;
		public static int FrameCount;

		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		/// <summary>The texts and renderers, printed at the end of each frame.</summary>
		internal static readonly List<Component> drawn = new List<Component>();
		/// <summary>Exceptions the game's scripts threw in the loop: logged, as Unity does, and play goes on.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		internal static bool loading;
		internal static bool building;

		/// <summary>The scene object of that name, active or not.</summary>
		public static GameObject Find(string name)
		{
			GameObject found = GameObject.Find(name);
			return found ? found : sceneObjects.Find(go => go.name == name);
		}

		public static void Print(string line)
		{
			Output.WriteLine(line);
		}

		/// <summary>Drops the scene and the running coroutines, as loading a new scene does.</summary>
		public static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				go.MarkDestroyed();
			}
			sceneObjects.Clear();
			coroutines.Clear();
			drawn.Clear();
			Time.timeSinceLevelLoadD = 0;
			Time.timeScale = 1f;
			Application.requestedLevel = null;
		}

		/// <summary>Objects created until EndScene wait for their Awake, as the objects of a scene file do while it loads.</summary>
		public static void BeginScene()
		{
			loading = true;
		}

		public static void EndScene()
		{
			loading = false;
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (go.active && !go.destroyed)
				{
					go.Activate();
				}
			}
		}

		/// <summary>Objects created in the action are assets (prefabs): outside the scene, never awake, cloned by Instantiate.</summary>
		public static T BuildPrefab<T>(Func<T> build)
		{
			bool old = building;
			building = true;
			try
			{
				return build();
			}
			finally
			{
				building = old;
			}
		}

		public static void Run(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds / FrameTime);
			for (int i = 0; i < Math.Max(frames, 1); i++)
			{
				Frame();
			}
		}

		public static void Frame()
		{
			FrameCount++;
			Time.Advance(FrameTime);
			List<MonoBehaviour> live = StartLive();
			foreach (MonoBehaviour mb in live)
			{
				if (mb.Live)
				{
					Guarded(() => Lifecycle.Call(mb, "Update"));
				}
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				co.TryResume();
			}
			coroutines.RemoveAll(c => c.done);
			// A behaviour enabled earlier in this frame gets its Start, then LateUpdate with the others, as in Unity.
			live = StartLive();
			foreach (MonoBehaviour mb in live)
			{
				if (mb.Live)
				{
					Guarded(() => Lifecycle.Call(mb, "LateUpdate"));
				}
			}
			Input.EndFrame();
			drawn.RemoveAll(c => c.destroyed);
			foreach (Component c in drawn.ToArray())
			{
				((IDrawn)c).Render();
			}
		}

		/// <summary>The behaviours live now, each started before its first update.</summary>
		static List<MonoBehaviour> StartLive()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.active || go.destroyed)
				{
					continue;
				}
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.enabled && !mb.destroyed && mb.awoken)
					{
						live.Add(mb);
					}
				}
			}
			foreach (MonoBehaviour mb in live)
			{
				if (!mb.started && mb.Live)
				{
					mb.started = true;
					Guarded(() =>
					{
						object r = Lifecycle.Call(mb, "Start");
						if (r is System.Collections.IEnumerator)
						{
							mb.StartCoroutine((System.Collections.IEnumerator)r);
						}
					});
				}
			}
			return live;
		}

		/// <summary>A trigger contact between two objects: OnTriggerEnter goes to both, each told of the other's collider. No physics runs at time scale 0.</summary>
		public static void Touch(GameObject a, GameObject b)
		{
			Collider ca = a.GetComponent<Collider>() ?? a.AddComponent<Collider>();
			Collider cb = b.GetComponent<Collider>() ?? b.AddComponent<Collider>();
			if (a.active && b.active && Time.timeScale > 0f)
			{
				Guarded(() => a.SendMessage("OnTriggerEnter", cb));
				if (!b.destroyed && b.active)
				{
					Guarded(() => b.SendMessage("OnTriggerEnter", ca));
				}
			}
		}

		/// <summary>A script's exception is logged and the engine goes on, as Unity does.</summary>
		public static void Guarded(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Errors.Add(e);
				Debug.LogError(e);
			}
		}
	}
}
