using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FragmentsBouncer : MonoBehaviour
{
	public void ExplodeFragments(Vector3 vector0)
	{
	}
}
