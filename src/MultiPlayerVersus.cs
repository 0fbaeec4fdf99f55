using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Two players on two machines, joined over Unity's network: what co-op and versus share.
/// </summary>
public class MultiPlayerVersus : BaseGameMode
{
}
