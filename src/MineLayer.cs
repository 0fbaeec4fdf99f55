using UnityEngine;

/// <summary>
/// The Bird's eggs: each jump lays one where the Bird is, as a mine. Exploded mines are laid again.
/// </summary>
public class MineLayer : MonoBehaviour
{
	public Mine minePrefab;

	void OnJump(PlayerController owner)
	{
		Mine mine = owner.mines.Find(m => !m.gameObject.active);
		if (!mine)
		{
			mine = (Mine)Instantiate(minePrefab);
			mine.name = minePrefab.name + owner.mines.Count;
			mine.owner = owner;
			mine.PoolIndex = owner.mines.Count;
			owner.mines.Add(mine);
		}
		mine.transform.position = owner.transform.position;
		mine.gameObject.SetActiveRecursively(true);
	}
}
