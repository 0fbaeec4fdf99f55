using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GeneralPurposeVariables
{
	public static bool CanReceiveCloudUpdates;

	public static bool OtherPlayerDied;
}
