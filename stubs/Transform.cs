// Stands in for Unity's Transform: parent and children, world position as the parent's position plus the local one (no rotation or scale maths).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 local;

		public Vector3 localPosition
		{
			get { return local; }
			set { local = value; }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? local : parentTransform.position + local; }
			set { local = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		/// <summary>Re-parenting keeps the world position, as in Unity.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				position = world;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
