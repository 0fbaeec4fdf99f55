/*
 * Plays single-player levels through the shared test commands and checks fights and level events
 * by the player's lives, creature state, printed sounds and HUD lines, and active objects found by
 * name. Creatures come from the spawner at random, so Spawned ticks until one of the wanted kind
 * is out and makes room by deactivating others. The tests then touch objects together to stand for
 * collisions. They tick to let timed effects such as immunity, frost, rage and cooldowns run out.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Fights and level events from the host: creatures and the player's weapons, the pit, the
/// characters' powers, the slow-down perk, the bosses and the seasonal levels.
/// </summary>
public class FightTests : GameTest
{
	/// <summary>Ticks until a creature of that kind is out (the spawner picks kinds at random, seeded), clearing others to make room.</summary>
	T Spawned<T>() where T : EnemyModel
	{
		// At most 100 rounds of half a second, which is 50 s of play. Once the enemy cap is
		// reached, one creature of another kind is deactivated each round so the spawner can bring
		// a new one. If none has appeared in time, First throws and the test fails.
		for (int i = 0; i < 100 && !Instantiator.Instance.activeEnemies.Any(e => e is T && e.gameObject.active && !e.IsDead); i++)
		{
			EnemyModel other = Instantiator.Instance.activeEnemies.FirstOrDefault(e => !(e is T));
			if (other && Instantiator.Instance.activeEnemies.Count >= gc.MaxEnemiesAtATime)
			{
				GamePlayController.Handler.OnEnemyDeactivated(other);
			}
			Do("tick 0.5");
		}
		return (T)Instantiator.Instance.activeEnemies.First(e => e is T && e.gameObject.active && !e.IsDead);
	}

	static bool Stunned
	{
		// Alive yet not under control, which tells a stun apart from a death.
		get { return Player.Alive && !Player.controllable; }
	}

	#region creatures
	[Fact]
	public void CreaturesComeAtASpawnPointFlyAndTurnAtWalls()
	{
		Start("single", 5);
		EnemyFlying bat = Spawned<EnemyFlying>();
		Assert.Equal("Fly", bat.Anim.playing);
		Assert.Contains(bat.transform.position, Instantiator.Instance.enemySpawnPoints.Select(p => p.position));
		// Each wall turns the creature away from it: the left wall sets direction 1, the right
		// wall -1.
		Do("touch " + bat.name + " WallLeft");
		Assert.Equal(1, bat.direction);
		Do("touch " + bat.name + " WallRight");
		Assert.Equal(-1, bat.direction);
	}

	[Fact]
	public void NoCreatureComesWhileThePlayerIsOutOfPlay()
	{
		PrefsWriter.SetValueCSPM<int>("PerkSlots", 1);
		// With a perk slot the run waits at the start: after 6 s the player is still inactive and
		// no creature has come, until the restart button begins play.
		Start("single", 3);
		Do("tick 6");
		Assert.False(Player.gameObject.active);
		Assert.Empty(Instantiator.Instance.activeEnemies);
		Do("click ButtonRestart", "tick 3");
		Assert.NotEmpty(Instantiator.Instance.activeEnemies);
	}

	[Fact]
	public void ACreatureHurtsThePlayerWhoIsImmuneAMomentAndDiesOfTheLastHit()
	{
		Start("single", 3);
		EnemySmall goblin = Spawned<EnemySmall>();
		Do("touch Player " + goblin.name);
		// Lives start at 3. The second touch right away costs nothing, because the first hit made
		// the player immune, and the red edges show that time.
		Assert.Equal(2, Player.Lives);
		Assert.Equal("HitPlayer", goblin.Anim.playing);
		Assert.True(Obj("PlayerRedEdges").active);
		Do("touch Player " + goblin.name);
		Assert.Equal(2, Player.Lives);
		// Immunity lasts under 2.1 s, so each later hit after this wait costs a life; the third
		// hit in all is the last.
		Do("tick 2.1");
		Assert.False(Obj("PlayerRedEdges").active);
		Do("touch Player " + goblin.name, "tick 2.1", "touch Player " + goblin.name);
		Assert.False(Player.Alive);
		Assert.True(gc.pauseMenuController.perkSelectionMenu.active);
		Assert.Empty(Instantiator.Instance.activeEnemies);
	}

	[Fact]
	public void TheWeaponKillsACreatureForItsXpAndTheKillCount()
	{
		Start("single", 3);
		EnemyLarge troll = Spawned<EnemyLarge>();
		// The large creature takes three weapon hits; the first leaves it alive.
		Do("touch PlayerKnightWeapon " + troll.name);
		Assert.False(troll.IsDead);
		Do("touch PlayerKnightWeapon " + troll.name, "touch PlayerKnightWeapon " + troll.name);
		Assert.True(troll.IsDead);
		Assert.Contains("ScoreText0: +20", Printed);
		Assert.Equal(20, GamePlayController.Handler.XpGathered);
		Assert.Equal(1, GamePlayController.Handler.KillCount);
		Assert.Equal(1, Player.characters[(int)PlayerType.CharacterType.Knight].STATS_KILL_COUNT);
		Assert.Equal(1, AchievementManager.STATS_DEAD_COUNT_ENEMY_LARGE);
		// The dead creature leaves play within 0.6 s and drops out of the active list.
		Do("tick 0.6");
		Assert.False(troll.gameObject.active);
		Assert.DoesNotContain(troll, Instantiator.Instance.activeEnemies);
	}

	[Fact]
	public void TheLoadingTipWarnsOfTheCreatureThatKilledThePlayer()
	{
		Start("single", 3);
		for (int i = 0; i < 2; i++)
		{
			string troll = Spawned<EnemyLarge>().name;
			Do("touch PlayerKnightWeapon " + troll, "touch PlayerKnightWeapon " + troll, "touch PlayerKnightWeapon " + troll);
		}
		string goblin = Spawned<EnemySmall>().name;
		// Three hits spaced past the immunity kill the player; that death is what the loading tip
		// then reports, with a count of 1.
		Do("touch Player " + goblin, "tick 2.1", "touch Player " + goblin, "tick 2.1", "touch Player " + goblin);
		Assert.False(Player.Alive);
		// the second tip of the next load (the first is the character's deaths)
		PrefsWriter.SetValue<int>("LoadingTipTurn", 1);
		Start("single", 3);
		// on the forest the small kind is counted as monster 2
		Assert.Contains("LoadingTip: " + string.Format(Language.Instance.GetText("LOADING_TIP_KILLED_BY"), Language.Instance.GetText("MONSTER_NAME_2"), 1), Printed);
	}
	#endregion

	#region the pit
	[Fact]
	public void ThePitBurnsThePlayerSendsCreaturesBackAngryAndCountsAFallenMuffin()
	{
		Start("single", 3);
		// The pit costs one life, puts the player at PitRespawn and gives a short god mode that is
		// over within 1.1 s.
		Do("tick 2", "touch Player Pit");
		Assert.Equal(2, Player.Lives);
		Assert.Equal(Obj("PitRespawn").transform.position, Player.transform.position);
		Assert.True(Player.InGodMode);
		Do("tick 1.1");
		Assert.False(Player.InGodMode);

		// A muffin falling into the pit counts as gathered, here the first.
		Do("touch " + ActiveMuffin().name + " Pit", "tick 0.1");
		Assert.Equal(1, GamePlayController.Handler.MuffinsGathered);
		Assert.Contains("MuffinCount: 1", Printed);

		EnemySmall goblin = Spawned<EnemySmall>();
		Assert.False(goblin.IsInRageMode);
		// Moved to the origin first, so the position check below shows that the pit moved it back
		// to a spawn point.
		goblin.transform.position = Vector3.zero;
		Do("touch " + goblin.name + " Pit");
		Assert.True(goblin.gameObject.active);
		Assert.True(goblin.IsInRageMode);
		Assert.Contains(goblin.transform.position, Instantiator.Instance.enemySpawnPoints.Select(p => p.position));

		// Two more pit falls, with the god mode run out in between, take the last two lives.
		Do("touch Player Pit", "tick 1.1", "touch Player Pit");
		Assert.False(Player.Alive);
		Assert.Equal(1, PrefsWriter.GetValue<int>("1196892", 0));
	}
	#endregion

	#region powers
	[Fact]
	public void HeavyWeaponsShakeTheCameraSidewaysOrUpAndDown()
	{
		Start("single", 3);
		Vector3 still = gc.currCamera.transform.position;
		// Gnome hits shake the camera only along x, Grizzly hits only along y, and Knight hits not
		// at all; half a second settles it back.
		Player.ChangeWeaponLocal(PlayerType.CharacterType.Gnome);
		Do("touch PlayerGnomeWeapon " + Spawned<EnemySmall>().name);
		Assert.NotEqual(still.x, gc.currCamera.transform.position.x);
		Assert.Equal(still.y, gc.currCamera.transform.position.y);
		Do("tick 0.5");
		Assert.Equal(still, gc.currCamera.transform.position);
		Player.ChangeWeaponLocal(PlayerType.CharacterType.Grizzly);
		Do("touch PlayerGrizzlyWeapon " + Spawned<EnemySmall>().name);
		Assert.Equal(still.x, gc.currCamera.transform.position.x);
		Assert.NotEqual(still.y, gc.currCamera.transform.position.y);
		Player.ChangeWeaponLocal(PlayerType.CharacterType.Knight);
		Do("tick 0.5", "touch PlayerKnightWeapon " + Spawned<EnemySmall>().name);
		Assert.Equal(still, gc.currCamera.transform.position);
	}

	[Fact]
	public void TheYetiFreezesCreaturesForItsLevelsFrostAndItsJumpRaisesAnIceWall()
	{
		PrefsWriter.SetValueCS<int>("L.U.P.", 1);
		Start("single", 3);
		Do("tick 2");
		Player.ChangeWeaponLocal(PlayerType.CharacterType.Yeti);
		EnemySmall goblin = Spawned<EnemySmall>();
		Do("touch PlayerYetiWeapon " + goblin.name);
		Assert.False(goblin.IsDead);
		// The Yeti's hit freezes instead of killing: animation speed 0 and an ice cube at the
		// creature.
		Assert.Equal(0f, goblin.animationSpeed);
		Assert.True(Obj("IceCubeSmall").active);
		Assert.Equal(goblin.transform.position, Obj("IceCubeSmall").transform.position);
		EnemyLarge troll = Spawned<EnemyLarge>();
		Do("touch PlayerYetiWeapon " + troll.name);
		Assert.True(Obj("IceCubeLarge").active);
		// At this level the frost ends within 2.1 s, the cube goes and the speed returns to 1.
		Do("tick 2.1");
		Assert.False(Obj("IceCubeSmall").active);
		Assert.Equal(1f, goblin.animationSpeed);

		Do("click ButtonJump");
		GameObject wall = Obj("IceWall");
		Assert.True(wall.active);
		// The jump's wall stands 1.5 units to the player's right; a creature one unit beyond it is
		// turned back to the right.
		Assert.Equal(Player.transform.position + new Vector3(1.5f, 0, 0), wall.transform.position);
		goblin.transform.position = wall.transform.position + Vector3.right;
		Do("touch " + goblin.name + " IceWall");
		Assert.Equal(1, goblin.direction);
		Do("tick 2.1");
		Assert.False(wall.active);

		// a level bought in the character menu is the Yeti's at once: 3 seconds of frost
		Do("click ButtonPause", "click ButtonLevelUpCharacters", "click CardYetiUpgrade", "click ButtonBackFromCharacters", "click ButtonRestart", "tick 1");
		// The bought level 1 lengthens the frost: the cube is still there at 2.1 s and gone by 3.1
		// s.
		Assert.Equal(1, Player.characters[(int)PlayerType.CharacterType.Yeti].CharacterLevel);
		Player.ChangeWeaponLocal(PlayerType.CharacterType.Yeti);
		Do("touch PlayerYetiWeapon " + Spawned<EnemySmall>().name, "tick 2.1");
		Assert.True(Obj("IceCubeSmall").active);
		Do("tick 1");
		Assert.False(Obj("IceCubeSmall").active);
	}

	[Fact]
	public void TheBirdsJumpLaysAMineThatACreatureSetsOff()
	{
		Start("single", 3);
		Do("tick 2");
		Player.ChangeWeaponLocal(PlayerType.CharacterType.Bird);
		Do("click ButtonJump");
		Mine mine = Get<Mine>("Mine0");
		Assert.True(mine.gameObject.active);
		Assert.Equal(Player.transform.position, mine.transform.position);
		EnemySmall goblin = Spawned<EnemySmall>();
		Do("touch " + goblin.name + " Mine0");
		Assert.Contains("sound: MineExplosion", Printed);
		Assert.True(goblin.IsDead);
		Assert.False(mine.gameObject.active);
		// Two more jumps reuse the exploded mine as the first of the pool, so two mines are out.
		Do("click ButtonJump", "click ButtonJump");
		Assert.Same(mine, Player.mines[0]);
		Assert.Equal(2, Player.mines.Count(m => m.gameObject.active));
	}

	[Fact]
	public void TheBullsRageRunsDownBlinksAndGivesTheFormerCharacterBack()
	{
		PrefsWriter.SetValueCSPM<bool>("CharacterUnlockedBull", true);
		Start("single", 3);
		Do("tick 2");
		PlayerType.CharacterType former = Player.CurrentPlayerCharacterType;
		// Muffin pickups change the character; up to 20 of them are tried until the Bull comes,
		// keeping the character held just before.
		for (int i = 0; i < 20 && Player.CurrentPlayerCharacterType != PlayerType.CharacterType.Bull; i++)
		{
			former = Player.CurrentPlayerCharacterType;
			PickMuffin();
		}
		Bull bull = (Bull)Player.CurrentPlayerType;
		Assert.Equal(former, bull.PreviousPlayerCharacterType);
		Assert.True(gc.RageProgressBar.gameObject.active);
		// the pickup's 0.6 s and 3.4 more: 4 of the rage's 10 s
		Do("tick 3.4");
		// So 6 of the 10 s remain, and the bar sits near that share, 0.6.
		Assert.InRange(gc.RageProgressBar.bar.localScale.x, 0.55f, 0.65f);
		// At 8.1 s the Bull blinks: the renderer is off now and back on a quarter second later.
		Do("tick 4.1");
		Assert.False(bull.renderer.enabled);
		Do("tick 0.25");
		Assert.True(bull.renderer.enabled);
		// Past the 10 s the rage ends, the former character is back with god mode, and the bar is
		// hidden.
		Do("tick 2");
		Assert.Equal(former, Player.CurrentPlayerCharacterType);
		Assert.False(gc.RageProgressBar.gameObject.active);
		Assert.True(Player.InGodMode);
	}

	[Fact]
	public void TheBananaAndThePumpkinStunThePlayerTheyHit()
	{
		Start("single", 3);
		Do("tick 2");
		Player.ChangeWeaponLocal(PlayerType.CharacterType.Monkey);
		// The Monkey throws its banana as soon as play runs, and the spin sound starts.
		Do("tick 0.1");
		Assert.Contains("sound: BananaSpin", Printed);
		Do("touch Player PlayerMonkeyBanana");
		Assert.True(Stunned);
		Assert.True(Obj("StarsHit0").active);
		// the spin stopped as it hit, and it spins again as it is thrown again
		Assert.Equal(2, Printed.Split('\n').Count(l => l.Trim() == "sound: BananaSpin"));
		Do("tick 1.1");
		// The stun lasts under 1.1 s, then control returns.
		Assert.True(Player.controllable);

		Player.ChangeWeaponLocal(PlayerType.CharacterType.PumpKing);
		Pumpkin pumpkin = Get<Pumpkin>("PlayerPumpKingPumpkin");
		// The pumpkin bounces: off the right wall it heads left, then it stuns the player it
		// meets.
		Do("touch PlayerPumpKingPumpkin WallRight");
		Assert.Equal(-1f, pumpkin.direction);
		Do("touch Player PlayerPumpKingPumpkin");
		Assert.True(Stunned);
	}
	#endregion

	#region the perk
	[Fact]
	public void ThePerkSlowsTheCreaturesAWhileAndItsButtonComesBackLater()
	{
		Start("single", 3);
		EnemySmall goblin = Spawned<EnemySmall>();
		Do("click ButtonPerk");
		Assert.Equal(0.4f, goblin.animationSpeed);
		Assert.False(Obj("ButtonPerk").active);
		Assert.True(Obj("PlayerSpeedTrail").active);
		// The slowdown lasts about 5 s; the button stays away until about 20 s after use, here 5.1
		// + 15 s.
		Do("tick 5.1");
		Assert.Equal(1f, goblin.animationSpeed);
		Assert.False(Obj("PlayerSpeedTrail").active);
		Assert.False(Obj("ButtonPerk").active);
		Do("tick 15");
		Assert.True(Obj("ButtonPerk").active);

		// a death in the slowdown ends it at once
		Do("click ButtonPerk", "tick 1", "touch Player Pit", "tick 1.1", "touch Player Pit", "tick 1.1", "touch Player Pit");
		Assert.False(Player.Alive);
		Assert.Equal(1f, gc.EnemyAnimationSpeed);
		Assert.False(Obj("PlayerSpeedTrail").active);
		// The restart brings the perk button back at once, though far less than its 20 s has
		// passed.
		Do("click ButtonRestart", "tick 1");
		Assert.True(Obj("ButtonPerk").active);
	}
	#endregion

	#region bosses and seasons
	[Fact]
	public void TheLavaBossLaughsTakesTheBallsThatFallAndDiesOfTheThird()
	{
		Start("single", 9);
		// On the boss level, hurting the player makes the boss laugh.
		Do("touch Player " + Spawned<EnemySmall>().name);
		Assert.Contains("sound: DiabloLaugh", Printed);

		EnemyLavaBall ball = Spawned<EnemyLavaBall>();
		Vector3 where = ball.transform.position;
		// The 2.1 s of immunity from the first hit pass before the ball hits, taking the player
		// down to 1 life. The ball is then gone and leaves its fragments where it was.
		Do("tick 2.1", "touch Player " + ball.name);
		Assert.Equal(1, Player.Lives);
		Assert.False(ball.gameObject.active);
		Assert.DoesNotContain(ball, Instantiator.Instance.activeEnemies);
		GameObject fragments = Obj("LavaFragments");
		Assert.True(fragments.active);
		Assert.Equal(where, fragments.transform.position);
		Do("touch Player LavaFragments");
		// Touching the fragments stuns rather than costing a life; they are gone within 2.1 s.
		Assert.True(Stunned);
		Do("tick 2.1");
		Assert.False(fragments.active);

		for (int i = 0; i < 2; i++)
		{
			// Each lava ball thrown into the pit hits the boss once: two here, so no message yet.
			Do("touch " + Spawned<EnemyLavaBall>().name + " Pit");
		}
		// a creature of another kind falls back into play, not on the boss
		Do("touch " + Spawned<EnemySmall>().name + " Pit");
		Assert.Equal(2, Printed.Split('\n').Count(l => l.Trim() == "sound: DiabloHit"));
		Assert.False(gc.popUpSystem.IsShowingMessage);
		// The third ball kills the boss; half a second later the unlock pop-up is printed and the
		// achievement is submitted.
		Do("touch " + Spawned<EnemyLavaBall>().name + " Pit", "tick 0.5");
		Assert.Equal(3, Printed.Split('\n').Count(l => l.Trim() == "sound: DiabloHit"));
		Assert.Contains("PopupCharacterTitle: King Mode unlocked!", Printed);
		// Lord of Destruction
		Assert.Contains("achievement 1196752", OpenFeintController.Instance.Submitted);
	}

	[Fact]
	public void DraculaShowsOnEveryFifthMuffinAndGoesWhenThePlayerDies()
	{
		Start("single", 4);
		Do("tick 2");
		// Four pickups, with 0.6 s for each next muffin to appear, leave Dracula away; the fifth
		// brings him.
		for (int i = 0; i < 4; i++)
		{
			Do("touch Player " + ActiveMuffin().name, "tick 0.6");
		}
		Assert.False(Obj("Dracula").active);
		Do("touch Player " + ActiveMuffin().name);
		Assert.True(Obj("Dracula").active);
		Assert.Contains("sound: DraculaLaugh", Printed);
		// He leaves within 3.1 s and is back on the tenth muffin.
		Do("tick 3.1");
		Assert.False(Obj("Dracula").active);
		for (int i = 0; i < 5; i++)
		{
			Do("touch Player " + ActiveMuffin().name, "tick 0.6");
		}
		Assert.True(Obj("Dracula").active);
		// Three pit falls take the last life, and the death sends Dracula away too.
		Do("touch Player Pit", "tick 1.1", "touch Player Pit", "tick 1.1", "touch Player Pit");
		Assert.False(Player.Alive);
		Assert.False(Obj("Dracula").active);
	}

	[Fact]
	public void AGiftCarriedIntoTheChimneyCountsAndSantaBringsTheNext()
	{
		Start("single", 8);
		// Santa arrives within 1.3 s of the start, and his gift is out two seconds later.
		Do("tick 1.3");
		Assert.True(Obj("Santa").active);
		Assert.Contains("sound: SantaIsComing", Printed);
		Do("tick 2");
		SantaGiftScript gift = (SantaGiftScript)ActiveMuffin();
		// The arrival animation is named after the spawn point: MuffinSpawn_3 gives spawn3.
		Assert.Equal("spawn" + Instantiator.Instance.CurrentMuffinSpawnPoint.name.Split('_')[1], gc.SantaIsComingAnime.playing);
		// The chimney counts nothing while the player carries no gift.
		Do("touch Player Chimney");
		Assert.Equal(0, GamePlayController.Handler.MuffinsGathered);

		// A picked-up gift is not gathered yet: it is hidden and parented to the player, and the
		// sack shows; 2.1 s later the chimney lights up.
		Do("touch Player " + gift.name);
		Assert.Same(Player, gift.Carrier);
		Assert.False(gift.renderer.enabled);
		Assert.Same(Player.transform, gift.transform.parent);
		Assert.True(Obj("PlayerSantaSack").active);
		Do("tick 2.1");
		Assert.True(Obj("ChimneyLights").active);

		// Delivering counts the gift, frees and hides it, teleports the player to the teleport
		// point's x and plays the door. The slam comes a second later, and the next gift 1.1 s
		// after that, uncarried and visible.
		Do("touch Player Chimney", "tick 0.1");
		Assert.Equal(1, GamePlayController.Handler.MuffinsGathered);
		Assert.Contains("MuffinCount: 1", Printed);
		Assert.False(gift.gameObject.active);
		Assert.Null(gift.transform.parent);
		Assert.False(Obj("ChimneyLights").active);
		Assert.Equal(gc.PlayerTeleportPoint.transform.position.x, Player.transform.position.x);
		Assert.Equal("default", gc.DoorAnimation.playing);
		Do("tick 1");
		Assert.Contains("sound: DoorSlam", Printed);
		Do("tick 1.1");
		SantaGiftScript next = (SantaGiftScript)ActiveMuffin();
		Assert.True(next.renderer.enabled);
		Assert.Null(next.Carrier);

		// a carrier who dies drops the gift: it is not out when the run starts again
		Do("touch Player " + next.name, "tick 2.1");
		Do("touch Player Pit", "tick 1.1", "touch Player Pit", "tick 1.1", "touch Player Pit");
		Assert.False(Player.Alive);
		Assert.False(Obj("PlayerSantaSack").active);
		Assert.Null(next.transform.parent);
		Do("click ButtonRestart", "tick 1");
		Assert.DoesNotContain(Instantiator.Instance.muffinPools[0].Items, m => m.gameObject.active);
	}

	[Fact]
	public void APortalTakesThePlayerToTheOtherWhichRestsAMoment()
	{
		Start("single", 7);
		Do("tick 2", "touch Player PortalLeft");
		// Entering one portal puts the player at the other. The arrival portal does nothing at
		// once, but sends the player back after 1.1 s.
		Assert.Equal(Obj("PortalRight").transform.position, Player.transform.position);
		Do("touch Player PortalRight");
		Assert.Equal(Obj("PortalRight").transform.position, Player.transform.position);
		Do("tick 1.1", "touch Player PortalRight");
		Assert.Equal(Obj("PortalLeft").transform.position, Player.transform.position);
	}
	#endregion

	#region the rest
	[Fact]
	public void ThePlayerIsTheCreaturesTargetAndHasNoNetworkSyncAlone()
	{
		Start("single", 3);
		Do("tick 1");
		Assert.Equal(new[] { Player }, GamePlayController.Handler.EnemyTargets);
		Assert.Null(Player.GetComponent<NetworkPlayerSync>());
		Assert.Null(Player.networkView);
	}
	#endregion
}
