using UnityEngine;

/// <summary>
/// The estimate of the one-way delay between the two devices: half the time a message took to be
/// answered. The Game Center modes time their load handshake with it (OtherPlayerHasLoadedGC and
/// its ack); until an answer came, the delay counts as none.
/// </summary>
public class NetworkLag
{
	float sentAt = -1f;
	float oneWayLag;

	public void MessageSent()
	{
		sentAt = Time.realtimeSinceStartup;
	}

	public void AnswerReceived()
	{
		// An answer with no message pending times nothing.
		if (sentAt >= 0f)
		{
			oneWayLag = (Time.realtimeSinceStartup - sentAt) / 2f;
			sentAt = -1f;
		}
	}

	public float GetOneWayLagInSeconds()
	{
		return oneWayLag;
	}
}
