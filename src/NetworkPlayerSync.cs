using UnityEngine;

/// <summary>
/// Keeps a player's position in step over the network; the running mode decides whether it is
/// needed (a single-player mode removes it). On the copy of the other machine's player it takes in
/// what that machine streams, while SyncPosition is on.
/// </summary>
public class NetworkPlayerSync : MonoBehaviour
{
	public bool SyncPosition;

	PlayerController player;

	void Awake()
	{
		player = GetComponent<PlayerController>();
		GamePlayController.Handler.OnNetworkSyncScriptAwake(this);
	}

	/// <summary>Only a jump lifts a player off its spawn point, so a streamed height above it tells that it has jumped.</summary>
	void Update()
	{
		if (SyncPosition && player.IsRemote && player.XForm.position.y > GamePlayController.Instance.playerSpawnPositions[player.PlayerID].position.y)
		{
			player.HadFirstJumped = true;
		}
	}
}
