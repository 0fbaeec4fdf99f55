using UnityEngine;

/// <summary>
/// Keeps the other device's player in step over Game Center: on its copy here, the positions that
/// device sends (SyncPlayersGC) are taken while SyncPosition is on. The running mode decides
/// which player's copy it serves.
/// </summary>
public class NetworkPlayerSyncGC : MonoBehaviour
{
	public bool SyncPosition;

	PlayerController player;

	void Awake()
	{
		player = GetComponent<PlayerController>();
		GamePlayController.Handler.OnNetworkSyncScriptAwake(this);
	}

	/// <summary>The player starts again there: what its device sent before no longer counts until the round runs.</summary>
	public void ResetPosition(Vector3 position)
	{
		SyncPosition = false;
		player.SetPosition(position);
	}

	/// <summary>Only a jump lifts a player off its spawn point, so a position above it tells that it has jumped.</summary>
	public void ReceivePosition(Vector3 position)
	{
		if (!enabled || !SyncPosition)
		{
			return;
		}
		player.SetPosition(position);
		if (position.y > GamePlayController.Instance.playerSpawnPositions[player.PlayerID].position.y)
		{
			player.HadFirstJumped = true;
		}
	}
}
