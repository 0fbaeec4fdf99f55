// Stands in for Unity's object model: Object, GameObject, Component, Transform, Behaviour and MonoBehaviour, with their lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>A destroyed object compares equal to null and tests false, as in Unity.</summary>
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a;
			bool bNull = !b;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return o is Object ? this == (Object)o : false;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public static void Destroy(Object o)
		{
			if (!o)
			{
				return;
			}
			// Unity delays destruction until the end of the frame and refuses to destroy a
			// Transform; this stub destroys at once and removes a Transform like any other
			// component.
			if (o is GameObject)
			{
				((GameObject)o).MarkDestroyed();
			}
			else if (o is Component)
			{
				((Component)o).Remove();
			}
			else
			{
				o.destroyed = true;
			}
		}

		public static void Destroy(Object o, float delay)
		{
			// The delay is ignored: the object goes at once, not after delay seconds as in Unity.
			Destroy(o);
		}

		public static Object Instantiate(Object original)
		{
			if (original is Component)
			{
				Component c = (Component)original;
				return Cloner.Clone(c.gameObject, c.transform.position, c.transform.rotation, c);
			}
			if (original is GameObject)
			{
				GameObject go = (GameObject)original;
				return Cloner.Clone(go, go.transform.position, go.transform.rotation, go);
			}
			// Any other object is copied shallowly, so its reference fields share their targets
			// with the original; Unity copies such an object's serialized data instead.
			return (Object)original.MemberwiseClone();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = original is Component ? ((Component)original).gameObject : (GameObject)original;
			return Cloner.Clone(go, position, rotation, original);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool activeSelf = true;
		bool activated;
		Transform xform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.building;
			activated = !isAsset && !Engine.loading;
			xform = new Transform();
			xform.gameObject = this;
			components.Add(xform);
			if (!isAsset)
			{
				Engine.sceneObjects.Add(this);
			}
		}

		public Transform transform
		{
			get { return xform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public NetworkView networkView
		{
			get { return GetComponent<NetworkView>(); }
		}

		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public bool InScene
		{
			get { return !isAsset && !destroyed && !Engine.loading; }
		}

		/// <summary>Unity 3.x: sets this object's own state only; SetActiveRecursively reaches the children.</summary>
		public bool active
		{
			get { return activeSelf && !destroyed; }
			set
			{
				if (activeSelf == value)
				{
					return;
				}
				activeSelf = value;
				if (!InScene)
				{
					return;
				}
				if (value)
				{
					Activate();
				}
				else
				{
					Deactivate();
				}
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		internal void Activate()
		{
			foreach (Component c in components.ToArray())
			{
				c.Awaken();
			}
			activated = true;
		}

		void Deactivate()
		{
			foreach (Component c in components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken && b.enabled)
				{
					Lifecycle.Call(b, "OnDisable");
				}
			}
			StopCoroutines();
		}

		void StopCoroutines()
		{
			foreach (Coroutine co in Engine.coroutines)
			{
				if (co.owner.gameObject == this)
				{
					co.done = true;
				}
			}
		}

		internal void MarkDestroyed()
		{
			if (destroyed)
			{
				return;
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.MarkDestroyed();
			}
			if (active && InScene)
			{
				Deactivate();
			}
			StopCoroutines();
			foreach (Component c in components)
			{
				c.destroyed = true;
			}
			if (transform.parentTransform != null)
			{
				transform.parentTransform.children.Remove(transform);
			}
			destroyed = true;
			Engine.sceneObjects.Remove(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (active && InScene && activated)
			{
				c.Awaken();
			}
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
				{
					return c as T;
				}
			}
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
				{
					found.Add(c as T);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			// Unity passes over components on inactive objects here; this stub searches this
			// object and its children whether they are active or not.
			T own = GetComponent<T>();
			if (own != null)
			{
				return own;
			}
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			// Inactive objects are included, whereas Unity's GetComponentsInChildren leaves them
			// out unless includeInactive is passed.
			List<T> found = new List<T>(GetComponents<T>());
			foreach (Transform child in transform.children)
			{
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		/// <summary>Calls the method of that name on every component of this object.</summary>
		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			// A message that no component answers is dropped silently; Unity's SendMessage logs an
			// error for it by default.
			foreach (Component c in components.ToArray())
			{
				if (!c.destroyed)
				{
					Lifecycle.Invoke(c, methodName, value);
				}
			}
		}

		/// <summary>The active scene object of that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.sceneObjects)
			{
				if (go.name == name && go.active)
				{
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;

		public GameObject gameObject
		{
			get { return owner; }
			internal set { owner = value; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public Renderer renderer
		{
			get { return owner.renderer; }
		}

		public AudioSource audio
		{
			get { return owner.audio; }
		}

		public NetworkView networkView
		{
			get { return owner.networkView; }
		}

		public Animation animation
		{
			get { return owner.animation; }
		}

		public T GetComponent<T>() where T : class
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public T[] GetComponents<T>() where T : class
		{
			return owner.GetComponents<T>();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			return owner.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName)
		{
			owner.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			owner.SendMessage(methodName, value);
		}

		/// <summary>Awake once, then OnEnable on each activation.</summary>
		internal virtual void Awaken()
		{
			if (!awoken)
			{
				awoken = true;
				Lifecycle.Call(this, "Awake");
			}
		}

		internal void Remove()
		{
			Behaviour b = this as Behaviour;
			if (b != null && b.awoken && b.enabled && owner.active)
			{
				Lifecycle.Call(b, "OnDisable");
			}
			foreach (Coroutine co in Engine.coroutines)
			{
				if (co.owner == this)
				{
					co.done = true;
				}
			}
			destroyed = true;
			owner.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				if (!awoken || !owner.active || !owner.InScene)
				{
					return;
				}
				Lifecycle.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}

		internal override void Awaken()
		{
			base.Awaken();
			if (isEnabled && owner.active && !destroyed)
			{
				Lifecycle.Call(this, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal bool Live
		{
			get { return !destroyed && enabled && owner.active && !owner.destroyed; }
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutine.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		/// <summary>Started by name, so StopCoroutine(name) can stop it.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Lifecycle.Invoke(this, methodName, value) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + GetType().Name);
				return null;
			}
			return Coroutine.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Engine.coroutines)
			{
				if (co.owner == this && co.name == methodName)
				{
					co.done = true;
				}
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			routine.done = true;
		}
	}

	/// <summary>Finds and calls the engine's messages (Awake, Update, OnTriggerEnter...) by name, private ones included.</summary>
	internal static class Lifecycle
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (!cache.TryGetValue(key, out found))
			{
				found = Search(type, name, argCount);
				cache[key] = found;
			}
			return found;
		}

		static MethodInfo Search(Type type, string name, int argCount)
		{
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == argCount)
					{
						return m;
					}
				}
			}
			return null;
		}

		internal static object Call(Component target, string name)
		{
			MethodInfo m = Find(target.GetType(), name, 0);
			return m == null ? null : Run(m, target, new object[0]);
		}

		/// <summary>Calls name(value) where such a method exists, else name() as Unity's SendMessage does.</summary>
		internal static object Invoke(Component target, string name, object value)
		{
			MethodInfo none = Find(target.GetType(), name, 0);
			if (value == null && none != null)
			{
				return Run(none, target, new object[0]);
			}
			MethodInfo one = Find(target.GetType(), name, 1);
			if (one != null)
			{
				return Run(one, target, new object[] { value });
			}
			return none == null ? null : Run(none, target, new object[0]);
		}

		internal static object Run(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				// An exception from a message method reaches the caller here, whereas Unity logs
				// exceptions thrown in its messages and carries on.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}
}
