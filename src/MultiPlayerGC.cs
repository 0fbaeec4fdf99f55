using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Two players joined over Game Center: peer messages instead of network RPCs.
/// </summary>
public class MultiPlayerGC : MultiPlayerVersus
{
	public static MultiPlayerGC Instance;
}
