using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool<T>
{
	public List<T> Items;

	public T this[int index]
	{
		get { return default(T); }
	}

	public T GetNextObject()
	{
		return default(T);
	}
}
