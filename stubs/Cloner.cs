// Stands in for Unity's Instantiate: clones an object with its children and components; serialized fields are copied and references into the original point into the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(GameObject original, Vector3 position, Quaternion rotation, Object wanted)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(new IdentityComparer());
			bool wasBuilding = Engine.building;
			bool wasLoading = Engine.loading;
			Engine.building = false;
			Engine.loading = true;
			GameObject copy;
			try
			{
				copy = CopyObjects(original, null, map);
				copy.name = original.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
				{
					if (pair.Key is Component && !(pair.Key is Transform))
					{
						CopyFields(pair.Key, pair.Value, map);
					}
				}
			}
			finally
			{
				Engine.building = wasBuilding;
				Engine.loading = wasLoading;
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Unity's Instantiate runs Awake and OnEnable on an active clone before returning;
			// this stub skips that whenever Engine.loading was already set when Clone began.
			if (!Engine.loading)
			{
				Wake(copy);
			}
			return map[wanted];
		}

		static void Wake(GameObject go)
		{
			if (go.active)
			{
				go.Activate();
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Wake(child.gameObject);
			}
		}

		static GameObject CopyObjects(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.active = original.active;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.rotation = original.transform.rotation;
			foreach (Component c in original.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in original.transform.children)
			{
				CopyObjects(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		/// <summary>Public fields (and [SerializeField] ones) are what a scene or prefab stores; the rest keep their initial values.</summary>
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool stored = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
						&& !(f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>));
					bool engineState = t.Namespace == "UnityEngine" && t != typeof(MonoBehaviour) && !f.IsStatic;
					if (stored || engineState)
					{
						f.SetValue(to, Remap(f.GetValue(from), map));
					}
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			if (value is Array)
			{
				Array a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++)
				{
					a.SetValue(Remap(a.GetValue(i), map), i);
				}
				return a;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
				{
					list.Add(Remap(item, map));
				}
				return list;
			}
			// Any other reference, such as an instance of a serializable class, is shared with the
			// original here, whereas Unity gives the clone its own copy.
			return value;
		}

		class IdentityComparer : IEqualityComparer<Object>
		{
			public bool Equals(Object a, Object b)
			{
				return ReferenceEquals(a, b);
			}

			public int GetHashCode(Object o)
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
