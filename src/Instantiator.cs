/*
 * Builds the level's object pools once in Awake and then reuses their inactive copies: spawning
 * moves an item and activates it instead of creating one. Muffin pools come back from the running
 * mode's OnPopulateMuffinsPool, so Awake needs GamePlayController.Handler set first.
 * SpawnEnemiesCR asks Handler each frame whether to spawn and passes each chosen enemy to
 * Handler.OnInstantiatorSpawnedEnemy. Score texts, floating texts and star effects hide themselves
 * after floatingTextTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the level's pools (muffins, enemies, floating texts) and spawns from them.
/// </summary>
public class Instantiator : MonoBehaviour
{
	public static Instantiator Instance;

	public MuffinScript normalMuffinPrefab;
	public MuffinScript silverMuffinPrefab;
	public MuffinScript goldMuffinPrefab;
	public int muffinsPerPool = 3;
	public EnemyModel[] enemyPrefabs;
	public int enemiesPerPool = 3;
	public Transform[] enemySpawnPoints;
	public TextMesh scoreTextPrefab;
	public TextMesh floatingTextPrefab;
	public GameObject starsHitEffectPrefab;
	public int effectsPerPool = 3;
	public float floatingTextTime = 1f;

	public ObjectPool<MuffinScript> normalMuffins;
	public List<ObjectPool<MuffinScript>> muffinPools;
	public ObjectPool<MuffinSpawnPoint> muffinSpawnPositions;
	public List<ObjectPool<EnemyModel>> enemyPools = new List<ObjectPool<EnemyModel>>();
	public List<EnemyModel> activeEnemies = new List<EnemyModel>();
	public MuffinSpawnPoint CurrentMuffinSpawnPoint;
	/// <summary>The pool of a player gone from the game: its muffins are spawned no more.</summary>
	public int MuffinTypeOutOfPlay = -1;
	public bool ResetEnemySpawner;
	public bool StartedSpawningEnemies;

	ObjectPool<TextMesh> scoreTexts;
	ObjectPool<TextMesh> floatingTexts;
	ObjectPool<Transform> starsHitEffects;
	Dictionary<GameObject, float> shownAt = new Dictionary<GameObject, float>();

	void Awake()
	{
		Instance = this;
		normalMuffins = new ObjectPool<MuffinScript>(Fill(normalMuffinPrefab, muffinsPerPool));
		// The running mode decides the order of the muffin pools (in co-op each player owns one).
		muffinPools = GamePlayController.Handler.OnPopulateMuffinsPool(normalMuffins,
			new ObjectPool<MuffinScript>(Fill(silverMuffinPrefab, muffinsPerPool)),
			new ObjectPool<MuffinScript>(Fill(goldMuffinPrefab, muffinsPerPool)));
		foreach (ObjectPool<MuffinScript> pool in muffinPools)
		{
			// PoolIndex is the muffin's place within its own pool, so muffinPools[type][PoolIndex]
			// finds the same muffin again, as SpawnMuffin's poolIndex does.
			for (int i = 0; i < pool.Items.Count; i++)
			{
				pool.Items[i].PoolIndex = i;
			}
		}
		for (int type = 0; type < enemyPrefabs.Length; type++)
		{
			List<EnemyModel> enemies = Fill(enemyPrefabs[type], enemiesPerPool);
			for (int i = 0; i < enemies.Count; i++)
			{
				// The prefab's index becomes the enemy's type; with PoolIndex it addresses
				// enemyPools[enemyType][PoolIndex], the lookup SpawnEnemySimple uses.
				enemies[i].enemyType = type;
				enemies[i].PoolIndex = i;
			}
			enemyPools.Add(new ObjectPool<EnemyModel>(enemies));
		}
		scoreTexts = new ObjectPool<TextMesh>(Fill(scoreTextPrefab, effectsPerPool));
		floatingTexts = new ObjectPool<TextMesh>(Fill(floatingTextPrefab, effectsPerPool));
		// With no stars prefab, Fill receives null and returns an empty list.
		starsHitEffects = new ObjectPool<Transform>(Fill(starsHitEffectPrefab ? starsHitEffectPrefab.transform : null, effectsPerPool));
	}

	/// <summary>
	/// Inactive copies of a prefab, named after it with their number so each can be told apart.
	/// </summary>
	List<T> Fill<T>(T prefab, int count) where T : Component
	{
		List<T> copies = new List<T>();
		// A null prefab ends the loop before any copy is made, giving an empty list.
		for (int i = 0; prefab && i < count; i++)
		{
			T copy = (T)Instantiate(prefab);
			copy.name = prefab.name + i;
			copy.gameObject.SetActiveRecursively(false);
			copies.Add(copy);
		}
		return copies;
	}

	#region muffins
	public void SpawnMuffin(int muffinType, int poolIndex, float x, float y, float z)
	{
		// IndexOf gives -1 when CurrentMuffinSpawnPoint is null or not in the pool; the muffin
		// then keeps whatever SpawnPoint it had.
		SpawnMuffin(muffinType, poolIndex, x, y, z, muffinSpawnPositions.Items.IndexOf(CurrentMuffinSpawnPoint));
	}

	public void SpawnMuffin(int muffinType, int poolIndex, float x, float y, float z, int spawnPointIndex)
	{
		// The default of -1 matches no pool index, so until a pool is marked out of play every
		// type spawns.
		if (muffinType == MuffinTypeOutOfPlay)
		{
			return;
		}
		MuffinScript muffin = muffinPools[muffinType][poolIndex];
		// Out of play first: a gift still on its carrier comes off it (SantaGiftScript.OnDisable).
		muffin.gameObject.SetActiveRecursively(false);
		muffin.transform.position = new Vector3(x, y, z);
		if (spawnPointIndex >= 0)
		{
			muffin.SpawnPoint = muffinSpawnPositions[spawnPointIndex];
		}
		muffin.gameObject.SetActiveRecursively(true);
	}

	public void DeactivateMuffin(int poolIndex)
	{
		muffinPools[0][poolIndex].gameObject.SetActiveRecursively(false);
	}

	public void DeactivateAllMuffins()
	{
		foreach (ObjectPool<MuffinScript> pool in muffinPools)
		{
			foreach (MuffinScript muffin in pool.Items)
			{
				muffin.gameObject.SetActiveRecursively(false);
			}
		}
		CurrentMuffinSpawnPoint = null;
	}

	public void SetMuffinOwner(PlayerController owner, int muffinType)
	{
		foreach (MuffinScript muffin in muffinPools[muffinType].Items)
		{
			muffin.Owner = owner;
		}
	}

	public void SetMuffinColor(Color color, int muffinType)
	{
		foreach (MuffinScript muffin in muffinPools[muffinType].Items)
		{
			muffin.renderer.material.color = color;
		}
	}

	public int GetMuffinTypeForPlayerController(PlayerController pc)
	{
		for (int i = 0; i < muffinPools.Count; i++)
		{
			// The first item's Owner stands for the whole pool, since SetMuffinOwner gives every
			// item of a pool the same owner; empty pools are skipped, and -1 means no pool belongs
			// to pc.
			if (muffinPools[i].Items.Count > 0 && muffinPools[i][0].Owner == pc)
			{
				return i;
			}
		}
		return -1;
	}

	public MuffinScript GetMuffinForPlayerController(PlayerController pc)
	{
		int muffinType = GetMuffinTypeForPlayerController(pc);
		return muffinType < 0 ? null : muffinPools[muffinType][0];
	}
	#endregion

	#region enemies
	/// <summary>
	/// Spawns an enemy every interval while the mode allows it and fewer than maxEnemies are out.
	/// ResetEnemySpawner makes it wait a whole interval again.
	/// </summary>
	public IEnumerator SpawnEnemiesCR(int maxEnemies, float interval)
	{
		StartedSpawningEnemies = true;
		float waited = 0f;
		while (true)
		{
			// Yielding first makes every check run once per frame; with an interval of 3 seconds
			// at 60 frames a second, about 180 frames pass before a spawn.
			yield return null;
			if (ResetEnemySpawner)
			{
				ResetEnemySpawner = false;
				waited = 0f;
			}
			waited += Time.deltaTime;
			// waited is not reset while the mode or maxEnemies blocks spawning, so the spawn comes
			// on the first frame the block lifts.
			if (waited < interval || enemyPools.Count == 0 || GamePlayController.Handler.ShouldNOTSpawnNewEnemies() || activeEnemies.Count >= maxEnemies)
			{
				continue;
			}
			waited = 0f;
			int enemyType = UnityEngine.Random.Range(0, enemyPools.Count);
			EnemyModel enemy = enemyPools[enemyType].GetNextObject();
			// The interval is already spent here, so an enemy still active means nothing spawns
			// until another whole interval has passed.
			if (!enemy.gameObject.active)
			{
				GamePlayController.Handler.OnInstantiatorSpawnedEnemy(enemyType, enemy.PoolIndex, -1, false);
			}
		}
	}

	/// <summary>
	/// An index out of range picks a spawn point at random; enemies walk away from the side they enter on.
	/// </summary>
	public int GetSpawnPointIndexAndMovementDirection(int spawnPointIndex, out int direction)
	{
		if (spawnPointIndex < 0 || spawnPointIndex >= enemySpawnPoints.Length)
		{
			spawnPointIndex = UnityEngine.Random.Range(0, enemySpawnPoints.Length);
		}
		// A point left of x = 0 sends the enemy right: x = -5 gives 1, x = 5 gives -1.
		direction = enemySpawnPoints[spawnPointIndex].position.x < 0f ? 1 : -1;
		return spawnPointIndex;
	}

	public void SpawnEnemySimple(int enemyType, int poolIndex, int spawnPointIndex, int direction, bool angry)
	{
		EnemyModel enemy = enemyPools[enemyType][poolIndex];
		enemy.XForm.position = enemySpawnPoints[spawnPointIndex].position;
		enemy.Spawn(direction, angry);
		// Respawning an enemy that is already active must not list it twice, as the list's count
		// is checked against maxEnemies.
		if (!activeEnemies.Contains(enemy))
		{
			activeEnemies.Add(enemy);
		}
	}
	#endregion

	#region effects
	public void SpawnScoreText(Vector3 position, int points)
	{
		ShowText(scoreTexts.GetNextObject(), position, "+" + points);
	}

	public void SpawnFloatingText(Vector3 position, string text)
	{
		ShowText(floatingTexts.GetNextObject(), position, text);
	}

	public void SpawnStarsHitEffect(Vector3 position, bool fromLeft)
	{
		Transform stars = starsHitEffects.GetNextObject();
		stars.position = position;
		// A negative x scale mirrors the effect to match the side the hit came from.
		stars.localScale = new Vector3(fromLeft ? 1f : -1f, 1f, 1f);
		stars.gameObject.SetActiveRecursively(true);
		StartCoroutine(HideLater(stars.gameObject));
	}

	void ShowText(TextMesh text, Vector3 position, string content)
	{
		text.transform.position = position;
		text.gameObject.SetActiveRecursively(true);
		text.text = content;
		StartCoroutine(HideLater(text.gameObject));
	}

	/// <summary>A pooled effect shown again before its time is hidden by the later timer only.</summary>
	IEnumerator HideLater(GameObject effect)
	{
		// For example, with floatingTextTime 1, shown at 10.0 and again at 10.5: the first timer
		// wakes at 11.0, finds 10.5 stored and leaves it, and the second hides it at 11.5.
		float shown = shownAt[effect] = Time.time;
		yield return new WaitForSeconds(floatingTextTime);
		if (shownAt[effect] == shown)
		{
			effect.SetActiveRecursively(false);
		}
	}
	#endregion
}
