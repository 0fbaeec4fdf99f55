using UnityEngine;

/// <summary>
/// A pooled muffin: a living player who touches it picks it up.
/// </summary>
public class MuffinScript : MonoBehaviour
{
	public int PoolIndex;
	public PlayerController Owner;
	public MuffinSpawnPoint SpawnPoint;

	protected virtual void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		if (pc && pc.Alive)
		{
			GamePlayController.Handler.OnPlayerTouchedMuffin(pc, this);
		}
	}
}
