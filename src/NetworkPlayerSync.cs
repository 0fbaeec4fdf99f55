using UnityEngine;

/// <summary>
/// Keeps a player's position in step over the network; the running mode decides whether it is
/// needed (a single-player mode removes it).
/// </summary>
public class NetworkPlayerSync : MonoBehaviour
{
	public bool SyncPosition;

	void Awake()
	{
		GamePlayController.Handler.OnNetworkSyncScriptAwake(this);
	}
}
