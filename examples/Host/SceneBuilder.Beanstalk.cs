using UnityEngine;

/// <summary>
/// The beanstalk level (scene 10): modules stacked upward from the start, the sudden-death alert,
/// and the muffin waiting high above.
/// </summary>
public partial class SceneBuilder
{
	/// <summary>The muffin spawn points sit this high on the stalk, so modules grow while the player climbs below them.</summary>
	const float muffinSpawnLift = 40f;

	/// <summary>Adds the beanstalk to a scene whose controller and instantiator are built.</summary>
	public void BuildBeanstalkLevel()
	{
		LevelModuleController modules = Add<LevelModuleController>(Obj("LevelModules"));
		modules.modulePrefabs = Engine.BuildPrefab(() => new LevelModule[] { Module("ModuleLeaves", 4f), Module("ModuleBranches", 5f), Module("ModuleClouds", 6f) });
		modules.suddenDeathAlert = Obj("SuddenDeathAlert", modules.transform);
		modules.suddenDeathText = Text("SuddenDeathText", modules.suddenDeathAlert.transform);
		modules.suddenDeathAlert.SetActiveRecursively(false);
		gc.LevelModuleController = modules;
		foreach (MuffinSpawnPoint point in inst.muffinSpawnPositions.Items)
		{
			point.transform.position += new Vector3(0f, muffinSpawnLift, 0f);
		}
	}

	LevelModule Module(string name, float height)
	{
		LevelModule module = Add<LevelModule>(Obj(name));
		module.height = height;
		// The scene's spawn points, as they stand on the stalk's foot.
		module.playerSpawnPoints = gc.playerSpawnPositions.Items.ConvertAll(spawn => Obj(name + spawn.name, module.transform, spawn.position).transform).ToArray();
		return module;
	}
}
