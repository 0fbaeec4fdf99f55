using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's props on the levels that have them: walls at the edges and the pit in the floor,
/// Dracula (graveyard), the portals (ghost town), the chimney, Santa and the gifts (Christmas), the
/// boss and his lava balls (lava pit). And the player's weapons and powers.
/// </summary>
public partial class SceneBuilder
{
	void BuildLevelProps()
	{
		if (level == 10)
		{
			return;
		}
		Add<Wall>(Obj("WallLeft", null, new Vector3(-10, 1, 0)));
		Add<Wall>(Obj("WallRight", null, new Vector3(10, 1, 0)));
		Pit pit = Add<Pit>(Obj("Pit", null, new Vector3(0, -3, 0)));
		pit.respawnPoint = Obj("PitRespawn", pit.transform, new Vector3(0, 6, 0)).transform;
		switch (level)
		{
		case 4:
			BuildDracula();
			break;
		case 7:
			BuildPortals();
			break;
		case 8:
			BuildChristmas();
			break;
		case 9:
			BuildLavaPit();
			break;
		}
	}

	void BuildDracula()
	{
		gc.Dracula = Add<Dracula>(Obj("Dracula", null, new Vector3(0, 5, 0)));
		gc.Dracula.soundLaugh = Clip("DraculaLaugh");
		gc.Dracula.gameObject.SetActiveRecursively(false);
	}

	void BuildPortals()
	{
		gc.Portals.Add(Add<Portal>(Obj("PortalLeft", null, new Vector3(-7, 1, 0))));
		gc.Portals.Add(Add<Portal>(Obj("PortalRight", null, new Vector3(7, 6, 0))));
	}

	/// <summary>The gifts are the level's muffins; Santa brings each to its spawn point ("spawn" + the point's number).</summary>
	void BuildChristmas()
	{
		inst.normalMuffinPrefab = Engine.BuildPrefab(() => Gift("Gift"));
		Add<Chimney>(Obj("Chimney", null, new Vector3(8, 7, 0)));
		gc.PlayerTeleportPoint = Obj("PlayerTeleportPoint", null, new Vector3(6, 1, 0));
		gc.DoorAnimation = Add<Animation>(Obj("Door", null, new Vector3(6, 1, 0)));
		Add<AudioSource>(gc.DoorAnimation.gameObject);
		gc.SoundDoorSlam = Clip("DoorSlam");
		gc.SantaIsComingAnime = Add<Animation>(Obj("Santa", null, new Vector3(0, 9, 0)));
		gc.SantaIsComingAnime.gameObject.SetActiveRecursively(false);
		gc.SoundSantaIsComing = Clip("SantaIsComing");
		GameObject lights = Obj("ChimneyLights", null, new Vector3(8, 8, 0));
		lights.SetActiveRecursively(false);
		root.GetComponent<BaseGameMode>().chimneyLights = lights;
	}

	/// <summary>A gift, with the drop that brings it down at its spawn point (switched off once a co-op player picks it up).</summary>
	SantaGiftScript Gift(string name)
	{
		SantaGiftScript gift = Muffin<SantaGiftScript>(name);
		gift.ObjectDropComponent = Add<Animation>(gift.gameObject);
		return gift;
	}

	/// <summary>The boss above the pit, and his lava balls among the creatures; one set of fragments serves every ball.</summary>
	void BuildLavaPit()
	{
		gc.Diablo = Add<Diablo>(Obj("Diablo", null, new Vector3(0, 9, 0)));
		gc.Diablo.soundLaugh = Clip("DiabloLaugh");
		gc.Diablo.soundHit = Clip("DiabloHit");
		FragmentsBouncer fragments = Add<FragmentsBouncer>(Obj("LavaFragments"));
		Add<Collider>(fragments.gameObject);
		fragments.gameObject.SetActiveRecursively(false);
		List<EnemyModel> enemies = new List<EnemyModel>(inst.enemyPrefabs);
		enemies.Add(Engine.BuildPrefab(() =>
		{
			EnemyLavaBall ball = Enemy<EnemyLavaBall>("LavaBall", 5, 1);
			ball.fragmentsBouncer = fragments;
			return ball;
		}));
		inst.enemyPrefabs = enemies.ToArray();
	}

	/// <summary>
	/// A playable character's weapon, a child of it: the Monkey's is its banana, the PumpKing's its
	/// pumpkin; the Gnome's and the Grizzly's are heavy. The Yeti's ice and the Bird's mines are
	/// made from prefabs as they are needed.
	/// </summary>
	void Arm(PlayerController pc, PlayerType pt)
	{
		PlayerType.CharacterType type = pt.PlayerCharacterType;
		if (type == PlayerType.CharacterType.Health || type == PlayerType.CharacterType.PerkSlots || type == PlayerType.CharacterType.Unknown)
		{
			pt.gameObject.SetActiveRecursively(false);
			return;
		}
		GameObject go = Obj(pt.name + (type == PlayerType.CharacterType.Monkey ? "Banana" : type == PlayerType.CharacterType.PumpKing ? "Pumpkin" : "Weapon"), pt.transform);
		Add<Collider>(go);
		PlayerWeapon weapon = Add<PlayerWeapon>(go);
		weapon.owner = pc;
		switch (type)
		{
		case PlayerType.CharacterType.Monkey:
			Add<AudioSource>(go);
			Add<BoomerangScript>(go).spinSound = Clip("BananaSpin");
			break;
		case PlayerType.CharacterType.PumpKing:
			Add<Pumpkin>(go);
			break;
		case PlayerType.CharacterType.Gnome:
			weapon.shake = new Vector2(0.3f, 0.4f);
			break;
		case PlayerType.CharacterType.Grizzly:
			weapon.shake = new Vector2(0.3f, 0.4f);
			weapon.shakeVertical = true;
			break;
		case PlayerType.CharacterType.Bull:
			Add<Renderer>(pt.gameObject);
			break;
		case PlayerType.CharacterType.Bird:
			Add<MineLayer>(pt.gameObject).minePrefab = Engine.BuildPrefab(() =>
			{
				Mine mine = Add<Mine>(Obj("Mine"));
				Add<Collider>(mine.gameObject);
				mine.soundExplode = Clip("MineExplosion");
				return mine;
			});
			break;
		case PlayerType.CharacterType.Yeti:
			SnowMan yeti = (SnowMan)pt;
			yeti.largeIceCubePrefab = Ice("IceCubeLarge");
			yeti.smallIceCubePrefab = Ice("IceCubeSmall");
			yeti.iceWallPrefab = Ice("IceWall");
			Add<Wall>(yeti.iceWallPrefab.gameObject);
			break;
		}
		// The prefab shows the first character only (ShowAndSpawn and ChangeWeaponLocal show the
		// current one), so no other character's weapon is out in the player's first frames.
		if (type != 0)
		{
			pt.gameObject.SetActiveRecursively(false);
		}
	}

	IceBlock Ice(string name)
	{
		return Engine.BuildPrefab(() =>
		{
			IceBlock ice = Add<IceBlock>(Obj(name));
			Add<Collider>(ice.gameObject);
			return ice;
		});
	}
}
