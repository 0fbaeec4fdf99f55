using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the beanstalk upward from the start, one module on top of the other, and shows the
/// sudden-death alert.
/// </summary>
public class LevelModuleController : MonoBehaviour
{
	public static LevelModuleController Instance;

	public LevelModule[] modulePrefabs;
	public float startHeight = 0f;
	/// <summary>A new module is due once a player climbs within this distance of the top.</summary>
	public float spawnAhead = 8f;
	public GameObject suddenDeathAlert;
	public TextMesh suddenDeathText;

	public LevelModule prevModule;
	public LevelModule currentModule;
	readonly List<LevelModule> spawned = new List<LevelModule>();
	float top;

	public int PlatformCount
	{
		get { return spawned.Count; }
	}

	public float SpawnHeight
	{
		get { return top - spawnAhead; }
	}

	void Awake()
	{
		Instance = this;
		top = startHeight;
	}

	/// <summary>
	/// Spawns the module of that index on top, or a random one for -1; returns the index spawned,
	/// so the other players can spawn the same one.
	/// </summary>
	public int SpawnModule(int index)
	{
		if (index < 0)
		{
			index = Random.Range(0, modulePrefabs.Length);
		}
		LevelModule module = (LevelModule)Instantiate(modulePrefabs[index], new Vector3(0f, top, 0f), Quaternion.identity);
		module.name = "Module" + spawned.Count;
		top += module.height;
		spawned.Add(module);
		prevModule = currentModule;
		currentModule = module;
		// The climb has reached the module below the new one: a player revived comes back there.
		for (int i = 0; prevModule && i < prevModule.playerSpawnPoints.Length; i++)
		{
			GamePlayController.Handler.OnChangePlayerSpawnPosition(i, prevModule.playerSpawnPoints[i].position);
		}
		return index;
	}

	public void ResetToInitialState()
	{
		foreach (LevelModule module in spawned)
		{
			Destroy(module.gameObject);
		}
		spawned.Clear();
		prevModule = null;
		currentModule = null;
		top = startHeight;
	}

	public void StartSuddenDeathAlert()
	{
		if (!suddenDeathAlert.active)
		{
			suddenDeathAlert.SetActiveRecursively(true);
			suddenDeathText.text = Language.Instance.GetText("SUDDEN_DEATH");
		}
	}

	public void StopSuddenDeathAlert()
	{
		if (suddenDeathAlert.active)
		{
			suddenDeathAlert.SetActiveRecursively(false);
		}
	}
}
