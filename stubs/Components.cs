// Stands in for Unity's built-in components and assets; the renderer's part is printing: a TextMesh prints its text and a Renderer its texture's name when it is shown or changes, a played clip prints its name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string content)
		{
			this.content = content;
		}

		public string text
		{
			get { return content; }
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Color color = Color.white;

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Texture GetTexture(string property)
		{
			Texture t;
			return textures.TryGetValue(property, out t) ? t : null;
		}

		public void SetTexture(string property, Texture texture)
		{
			textures[property] = texture;
		}
	}

	/// <summary>What the renderer stand-in prints at the end of each frame.</summary>
	internal interface IDrawn
	{
		void Render();
	}

	public class Renderer : Component, IDrawn
	{
		public bool enabled = true;
		public Material material = new Material();
		Texture rendered;

		public Renderer()
		{
			Engine.drawn.Add(this);
		}

		/// <summary>A shown renderer's texture, printed by name when it comes into view or changes; nothing without a texture.</summary>
		void IDrawn.Render()
		{
			Texture shown = enabled && gameObject.active && gameObject.InScene && material != null ? material.mainTexture : null;
			if (shown != rendered)
			{
				if (shown)
				{
					Engine.Print(name + ": " + shown.name);
				}
				rendered = shown;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class CharacterController : Collider
	{
		public Vector3 velocity;
	}

	public class Camera : Behaviour
	{
	}

	public class TextMesh : Component, IDrawn
	{
		string content = "";
		string rendered;

		public TextMesh()
		{
			Engine.drawn.Add(this);
		}

		public string text
		{
			get { return content; }
			set { content = value ?? ""; }
		}

		/// <summary>The renderer stand-in, at the end of each frame: a shown text that differs from what was last shown is printed.</summary>
		void IDrawn.Render()
		{
			if (!gameObject.active || !gameObject.InScene)
			{
				rendered = null;
			}
			else if (content != rendered)
			{
				if (content.Length > 0)
				{
					Engine.Print(name + ": " + content.Replace("\n", " / "));
				}
				rendered = content;
			}
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public float volume = 1f;
		public bool isPlaying;

		public void Play()
		{
			if (clip)
			{
				isPlaying = true;
				Engine.Print("sound: " + clip.name);
			}
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot)
			{
				Engine.Print("sound: " + oneShot.name);
			}
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (clip)
			{
				Engine.Print("sound: " + clip.name);
			}
		}
	}

	public class AnimationState
	{
		public float time;
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string playing;

		public AnimationState this[string clipName]
		{
			get
			{
				if (!states.ContainsKey(clipName))
				{
					states[clipName] = new AnimationState();
				}
				return states[clipName];
			}
		}

		public bool Play()
		{
			playing = "default";
			return true;
		}

		public bool Play(string clipName)
		{
			playing = clipName;
			return true;
		}

		public void Stop()
		{
			playing = null;
		}

		public bool isPlaying
		{
			get { return playing != null; }
		}
	}
}
