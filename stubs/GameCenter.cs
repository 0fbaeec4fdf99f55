// Stands in for Game Center: the achievement-report events it raises, and its peer-to-peer messaging between the two players' devices.
using System;
using UnityEngine;

public static class GameCenterManager
{
	public static event Action<string> reportAchievementFinished;
	public static event Action<string> reportAchievementFailed;

	/// <summary>Raises the report outcome for an achievement id, as the service would.</summary>
	public static void ReportAchievementResult(string achievementId, bool succeeded)
	{
		Action<string> handler = succeeded ? reportAchievementFinished : reportAchievementFailed;
		if (handler != null)
		{
			handler(achievementId);
		}
	}
}

/// <summary>The peer channel of a two-device match: data sent goes to the host, which prints it; data the other device sends arrives through Receive, and its leaving through PlayerLeft.</summary>
public static class GameCenterPeers
{
	public static Action<byte[], bool> Sent = (data, reliable) => Engine.Print("peer: " + data.Length + " bytes");
	public static event Action<byte[]> dataReceived;
	/// <summary>Raised when the other player has left the match.</summary>
	public static event Action playerLeft;

	public static void SendDataToAllPeers(byte[] data, bool reliable)
	{
		Sent(data, reliable);
	}

	public static void Receive(byte[] data)
	{
		if (dataReceived != null)
		{
			Engine.Guarded(() => dataReceived(data));
		}
	}

	public static void PlayerLeft()
	{
		if (playerLeft != null)
		{
			Engine.Guarded(() => playerLeft());
		}
	}
}
