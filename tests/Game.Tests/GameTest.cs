using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene, cleared prefs and cleared achievement counters, plays the
/// level through the host's events and reads what the engine printed.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter printed = new StringWriter();
	protected Session session;
	/// <summary>The scripts' exceptions the test expects (the engine logs them and plays on).</summary>
	protected int expectedErrors;

	protected GameTest()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		iCloudKeyValueStore.Values.Clear();
		AchievementManager.SendCachedAchivements();
		foreach (FieldInfo f in typeof(AchievementManager).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			f.SetValue(null, 0);
		}
		Engine.Errors.Clear();
		GeneralPurposeVariables.OtherPlayerDied = false;
		Engine.Output = printed;
		// the texts the tests expect are written with a decimal point
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		UnityEngine.Random.seed = 1;
	}

	public void Dispose()
	{
		Assert.Equal(expectedErrors, Engine.Errors.Count);
	}

	protected string Printed
	{
		get { return printed.ToString(); }
	}

	protected void Start(string mode, int level, bool server = true)
	{
		session = new Session(mode, level, server);
	}

	protected void Do(params string[] events)
	{
		foreach (string e in events)
		{
			session.Apply(e);
		}
	}

	protected static GameObject Obj(string name)
	{
		return Engine.Find(name) ?? Engine.Find(name + "(Clone)");
	}

	protected static T Get<T>(string name) where T : Component
	{
		return Obj(name).GetComponent<T>();
	}

	protected static GamePlayController gc
	{
		get { return GamePlayController.Instance; }
	}

	protected static PlayerController Player
	{
		get { return gc.playerController; }
	}

	/// <summary>The other machine's player, as this one shows it.</summary>
	protected static PlayerController Remote
	{
		get { return Get<PlayerController>("RemotePlayer"); }
	}

	protected static bool Shown(string name)
	{
		return Obj(name).active;
	}

	protected static MuffinScript ActiveMuffin()
	{
		return Instantiator.Instance.muffinPools[0].Items.Single(m => m.gameObject.active);
	}

	protected void PickMuffin()
	{
		Do("touch Player " + ActiveMuffin().name, "tick 0.6");
	}

	/// <summary>Three touches by an active enemy, each after the immunity of the last.</summary>
	protected void Die()
	{
		for (int i = 0; i < 3; i++)
		{
			Do("touch Player " + Instantiator.Instance.activeEnemies.First(e => e.gameObject.active).name, "tick 2.1");
		}
		Assert.False(Player.Alive);
	}

	/// <summary>Taps the background button of the message on screen, once it has scaled in.</summary>
	protected void Dismiss()
	{
		Do("tick 0.5", "click " + gc.popUpSystem.WindowCurrentlyShowing.backgroundButton.name, "tick 1");
	}
}
