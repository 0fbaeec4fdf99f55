using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fixed set of scene objects handed out in turn; the ones still in use are skipped.
/// </summary>
public class ObjectPool<T> where T : Component
{
	public List<T> Items;
	int next;

	public ObjectPool(IEnumerable<T> items)
	{
		Items = new List<T>(items);
	}

	public T this[int index]
	{
		get { return Items[index]; }
	}

	/// <summary>
	/// The next inactive object after the last one handed out; when all are in use, simply the next.
	/// </summary>
	public T GetNextObject()
	{
		for (int i = 0; i < Items.Count; i++)
		{
			T candidate = Items[(next + i) % Items.Count];
			if (!candidate.gameObject.active)
			{
				next = (next + i + 1) % Items.Count;
				return candidate;
			}
		}
		T item = Items[next];
		next = (next + 1) % Items.Count;
		return item;
	}
}
