/*
 * Drives the two-player modes from one machine's side. The harness plays our machine, 'peer'
 * commands inject the RPCs the other machine would send, and 'rpc:' lines in Printed record what
 * ours sent. Passing false as Start's third argument makes ours the client, player 1, with the
 * muffin colours swapped. The tests cover co-op muffins and revives, and the co-op and versus
 * beanstalk climbs with their height scores and round results. They also cover what happens once
 * the other machine disconnects, and show that each machine simulates hits and falls only for its
 * own player.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Co-op and versus over the local network, seen from one of the two machines: ours is the server
/// (player 0) unless told otherwise; `peer` brings what the other machine sends.
/// </summary>
public class NetworkTests : GameTest
{
	static Color MuffinColor(string muffin)
	{
		// Red or blue marks whose muffin it is. Both turn yellow once play goes solo.
		return Get<Renderer>(muffin).material.color;
	}

	static string At(float x, float y)
	{
		// Invariant culture keeps the decimal separator a dot in the move command whatever the
		// locale. For example, At(-3f, 2.5f) gives "-3 2.5".
		return x.ToString(CultureInfo.InvariantCulture) + " " + y.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>The level loaded, both players ready: the round runs.</summary>
	void StartRound(string mode, int level)
	{
		Start(mode, level);
		// The restart click readies us and the peer's ThisPlayerIsReadyToRestartRPC 1 readies
		// player 1. The last test shows the round waits for both.
		Do("tick 2", "click ButtonRestart", "peer ThisPlayerIsReadyToRestartRPC 1", "tick 1");
		Assert.True(Player.Alive && Remote.Alive);
	}

	/// <summary>Our player climbs to a height in metres (the spawn point stands at 0 m).</summary>
	void Climb(string player, float metres)
	{
		// Our player keeps its x, while RemotePlayer is put at x = -3. The y is metres plus a
		// fixed offset, the same one the revive test adds to a module's y, so 8 m means y = 8 +
		// 0.5915878.
		Do("move " + player + " " + At(player == "Player" ? Player.transform.position.x : -3f, metres + 0.5915878f), "tick 0.1");
	}

	#region co-op
	[Fact]
	public void CoopMuffinsOursRedTheTeammatesBlueSpawnApart()
	{
		StartRound("coop-local", 3);
		// Starting the round as server sends ConfigureMuffinsRPC: silver is ours in red, gold is
		// the teammate's in blue, and each sits at its own spawn point.
		Assert.Contains("rpc: ConfigureMuffinsRPC", Printed);
		Assert.Equal(Color.red, MuffinColor("MuffinSilver0"));
		Assert.Equal(Color.blue, MuffinColor("MuffinGold0"));
		Assert.Equal(Player, Get<MuffinScript>("MuffinSilver0").Owner);
		Assert.True(Shown("MuffinSilver0") && Shown("MuffinGold0"));
		Assert.NotEqual(Get<MuffinScript>("MuffinSilver0").SpawnPoint, Get<MuffinScript>("MuffinGold0").SpawnPoint);
		// The teammate is also marked on the radar by a dot named after the remote player's clone.
		Assert.True(Shown("RadarDotPlayerRemotePlayer(Clone)"));
	}

	[Fact]
	public void OurMuffinChangesOurCharacterCountsForUsAndThePairRespawnsOnTheSecondPickup()
	{
		StartRound("coop-local", 3);
		PlayerType.CharacterType before = Player.CurrentPlayerCharacterType;
		Do("touch Player MuffinSilver0", "tick 0.1");
		// A local pickup is sent with our ID 0 and muffin 0. It counts for us: MuffinCount 1 and
		// +30 on the score, and the silver muffin hides.
		Assert.Contains("rpc: PlayerTouchedMuffinRPC 0 0", Printed);
		Assert.NotEqual(before, Player.CurrentPlayerCharacterType);
		Assert.Contains("MuffinCount: 1", Printed);
		Assert.Contains("ScoreText0: +30", Printed);
		Assert.False(Shown("MuffinSilver0"));
		// the teammate's pickup counts for them, and both muffins come back together
		Do("touch RemotePlayer MuffinGold0", "peer PlayerTouchedMuffinRPC 1 0 2 4 0 0 5 2", "tick 0.1");
		// The teammate's pickup leaves our count at 1.
		Assert.DoesNotContain("MuffinCount: 2", Printed);
		Assert.Equal((PlayerType.CharacterType)5, Remote.CurrentPlayerCharacterType);
		Assert.True(Shown("MuffinSilver0") && Shown("MuffinGold0"));
		Assert.Equal(Obj("MuffinSpawn_3"), Get<MuffinScript>("MuffinGold0").SpawnPoint.gameObject);
	}

	[Fact]
	public void TheTeammatesDeathAsksForTheirMuffinWhichRevivesThemAtTheirSpawnWithGodMode()
	{
		StartRound("coop-local", 3);
		// The teammate dies away from spawn at (5, 3), so the revive below must move them back to
		// PlayerSpawn1.
		Do("move RemotePlayer 5 3", "peer PlayerDiedRPC 1", "tick 0.1");
		Assert.Contains("Notification: Your teammate died! / Pick up his muffin to revive him.", Printed);
		Assert.False(Remote.gameObject.active);
		// Touching the dead teammate's gold muffin sends ReviveDeadPlayerRPC, clears the
		// notification and revives them in god mode. God mode has run out 3.1 s later.
		Do("touch Player MuffinGold0", "tick 0.1");
		Assert.Contains("rpc: ReviveDeadPlayerRPC", Printed);
		Assert.True(Remote.gameObject.active && Remote.Alive && Remote.InGodMode);
		Assert.Equal(Obj("PlayerSpawn1").transform.position, Remote.transform.position);
		Assert.False(Shown("Notification"));
		Assert.True(Shown("MuffinSilver0"));
		Do("tick 3.1");
		Assert.False(Remote.InGodMode);
	}

	[Fact]
	public void WhenBothAreDeadTheDeathScreenShowsTheCoopScoreAndItsBestForTheLevel()
	{
		StartRound("coop-local", 3);
		// One muffin before dying makes the co-op score 1.
		Do("touch Player MuffinSilver0", "tick 0.1");
		Die();
		Assert.Contains("rpc: PlayerDiedRPC 0", Printed);
		// Our death alone only waits. The perk selection menu, which shows the score, opens once
		// the teammate's death arrives too.
		Assert.Contains("Notification: Waiting for your teammate to revive you...", Printed);
		Assert.False(gc.pauseMenuController.perkSelectionMenu.active);
		Do("peer PlayerDiedRPC 1", "tick 0.1");
		Assert.True(gc.pauseMenuController.perkSelectionMenu.active);
		Assert.Contains("CurrentScore: Score: 1   High score: 1", Printed);
		// a poorer second round keeps the best
		Do("click PopupHighScoreButton", "tick 0.5", "click ButtonRestart", "peer ThisPlayerIsReadyToRestartRPC 1", "tick 1");
		Assert.True(Player.Alive);
		Die();
		Do("peer PlayerDiedRPC 1", "tick 0.1");
		Assert.Contains("CurrentScore: Score: 0   High score: 1", Printed);
		Assert.Equal(1, PrefsWriter.GetValue<int>("LocalCoopScore3", 0));
	}

	[Fact]
	public void OnTheChristmasLevelEachCarriesHisGiftToTheChimneyAndTheTeammatesGiftRevivesHim()
	{
		StartRound("coop-local", 8);
		// On level 8 a gift is carried from its pickup to the Chimney. Together with the peer's
		// delivery, our second delivery brings MuffinCount to 2.
		Do("touch Player GiftSilver0", "tick 0.1", "touch Player Chimney", "tick 0.1");
		Assert.Contains("rpc: PlayerTouchedGiftRPC 0 0", Printed);
		Do("peer PlayerTouchedGiftRPC 1 0", "peer PlayerTouchedMuffinRPC 1 0 2 4 0 0 5 2", "tick 0.1");
		Do("touch Player GiftSilver0", "tick 0.1", "touch Player Chimney", "tick 0.1");
		Assert.Contains("MuffinCount: 2", Printed);
		// the teammate dies carrying his: it is set down for us to take
		Do("peer PlayerTouchedGiftRPC 1 0", "peer PlayerDiedRPC 1", "tick 0.1");
		// Taking the dead teammate's gold gift revives them, as the gold muffin does on other
		// levels.
		Do("touch Player GiftGold0", "tick 0.1");
		Assert.True(Remote.Alive);
	}

	[Fact]
	public void OnTheClientTheColoursSwapAndTheServerSpawnsTheMuffinsAndEnemies()
	{
		// As client, ours is player 1 and the peer is player 0.
		Start("coop-local", 3, false);
		Assert.Equal(1, Player.PlayerID);
		Assert.Equal(0, Remote.PlayerID);
		// The server's DeactivatePlayerRPC for both IDs keeps both players inactive until the
		// restart.
		Do("tick 2", "peer ConfigureMuffinsRPC", "peer DeactivatePlayerRPC 0", "peer DeactivatePlayerRPC 1");
		Assert.Equal(Color.blue, MuffinColor("MuffinSilver0"));
		Assert.Equal(Color.red, MuffinColor("MuffinGold0"));
		Assert.Equal(Player, Get<MuffinScript>("MuffinGold0").Owner);
		Assert.False(Player.gameObject.active || Remote.gameObject.active);
		// Here the server is ready first. Our click then sends ThisPlayerIsReadyToRestartRPC 1,
		// and the round starts.
		Do("peer ThisPlayerIsReadyToRestartRPC 0", "click ButtonRestart", "tick 4");
		Assert.Contains("rpc: ThisPlayerIsReadyToRestartRPC 1", Printed);
		Assert.True(Player.Alive);
		// The client spawns neither muffins nor enemies. The gold muffin appears only when the
		// server's SpawnMuffinRPC arrives.
		Assert.DoesNotContain("rpc: SpawnMuffinRPC", Printed);
		Assert.False(Shown("MuffinGold0"));
		Assert.Empty(Instantiator.Instance.activeEnemies);
		Do("peer SpawnMuffinRPC 1 0 2 4 0 2", "tick 0.1");
		Assert.True(Shown("MuffinGold0"));
	}

	[Fact]
	public void EachBullsRageEndsInItsPlayersFormerCharacterAndOnlyOursFillsTheBar()
	{
		StartRound("coop-local", 3);
		PlayerType.CharacterType ours = Player.CurrentPlayerCharacterType;
		Do("peer PlayerTouchedMuffinRPC 1 0 2 4 0 0 14 3", "tick 1");
		Assert.Equal(PlayerType.CharacterType.Bull, Remote.CurrentPlayerCharacterType);
		Assert.False(Shown("RageBar"));
		Do("peer PlayerTouchedMuffinRPC 0 0 2 4 0 0 14 2", "tick 0.1");
		Assert.True(Shown("RageBar"));
		Do("tick 11");
		Assert.NotEqual(PlayerType.CharacterType.Bull, Remote.CurrentPlayerCharacterType);
		Assert.Equal(ours, Player.CurrentPlayerCharacterType);
	}

	[Fact]
	public void TheServersMonstersReachTheClientWhereTheyHurtItsPlayer()
	{
		StartRound("coop-local", 3);
		Do("tick 2");
		EnemyModel enemy = Instantiator.Instance.activeEnemies[0];
		// The server reports each enemy as type, pool index, x, y and direction, in that order,
		// joined by spaces.
		Assert.Contains("rpc: SyncEnemiesRPC " + string.Join(" ", enemy.EnemyType(), enemy.PoolIndex, enemy.XForm.position.x, enemy.XForm.position.y, enemy.direction), Printed);

		Start("versus-beanstalk", 10, false);
		// A second Start in the same test makes ours the client on the versus beanstalk. The
		// synced enemy, in the same argument order as above (type 0, pool index 0, at (-9, 1),
		// direction 1), appears here as Goblin0.
		Do("tick 2", "peer ThisPlayerIsReadyToRestartRPC 0", "click ButtonRestart", "tick 1", "peer SyncEnemiesRPC 0 0 -9 1 1", "tick 0.1");
		Assert.True(Shown("Goblin0"));
		Die();
	}
	#endregion

	#region co-op beanstalk
	[Fact]
	public void CoopBeanstalkCountsEachHeightShowsTheTeamsBestAndEndsOnTheHeightScore()
	{
		StartRound("coop-local-beanstalk", 10);
		Do("click ButtonJump");
		Climb("Player", 8f);
		Climb("RemotePlayer", 12f);
		// Each player's height is shown with one decimal and "m". The team's best, 12 m, later
		// becomes both the score and the high score.
		Assert.Contains("MuffinCount: 8.0 m", Printed);
		Assert.Contains("MuffinCount: 12.0 m", Printed);
		// PlayerDiedBSRPC carries the dead player's ID and height. Falling into the Pit kills
		// ours, which then sends its own with ID 0.
		Do("peer PlayerDiedBSRPC 1 12", "peer PlayerDiedRPC 1", "tick 0.1");
		Assert.Contains("Notification: Your teammate died! / Pick up his muffin to revive him.", Printed);
		Do("touch Player Pit", "tick 0.1");
		Assert.Contains("rpc: PlayerDiedBSRPC 0 ", Printed);
		Assert.True(gc.pauseMenuController.perkSelectionMenu.active);
		Assert.Contains("CurrentScore: Score: 12.0   High score: 12.0", Printed);
		Assert.Contains("PopupHighScoreText: 12.0", Printed);
	}

	[Fact]
	public void ARevivedTeammateComesBackOnTheModuleTheClimbHasReached()
	{
		StartRound("coop-local-beanstalk", 10);
		Do("click ButtonJump");
		// Both players climb in 4 m steps up to 20 m, so the level moves on through its modules.
		// The revived teammate must land on prevModule, at its y plus the Climb offset, to three
		// decimal places.
		for (int metres = 4; metres <= 20; metres += 4)
		{
			Climb("Player", metres);
			Climb("RemotePlayer", metres);
		}
		Do("peer PlayerDiedRPC 1", "tick 0.1", "touch Player MuffinSilver0", "tick 0.1");
		Assert.True(Remote.Alive);
		Assert.Equal(gc.LevelModuleController.prevModule.transform.position.y + 0.5915878f, Remote.transform.position.y, 3);
	}

	[Fact]
	public void OnlyTheServerSpawnsTheModules()
	{
		StartRound("coop-local-beanstalk", 10);
		// The server resets and spawns its two starting platforms, announcing each with
		// SpawnPlatformRPC.
		Assert.Contains("rpc: ResetToInitialStateRPC", Printed);
		Assert.Equal(2, gc.LevelModuleController.PlatformCount);
		Assert.Equal(2, Printed.Split('\n').Count(l => l.StartsWith("rpc: SpawnPlatformRPC")));

		// As client, climbing even to 20 m spawns no platform. The count stays 0 until the
		// server's RPCs arrive, and SpawnPlatformRPC 1 then places Module1 at y = 5.
		Start("coop-local-beanstalk", 10, false);
		Do("tick 2", "peer ConfigureMuffinsRPC", "peer ThisPlayerIsReadyToRestartRPC 0", "click ButtonRestart", "tick 1");
		Do("click ButtonJump");
		Climb("Player", 20f);
		Climb("RemotePlayer", 20f);
		Assert.Equal(0, gc.LevelModuleController.PlatformCount);
		Do("peer ResetToInitialStateRPC", "peer SpawnPlatformRPC 1", "peer SpawnPlatformRPC 2", "tick 0.1");
		Assert.Equal(2, gc.LevelModuleController.PlatformCount);
		Assert.Equal(5f, Get<LevelModule>("Module1").transform.position.y);
	}
	#endregion

	#region versus beanstalk
	[Fact]
	public void DyingBelowTheOpponentsBestEndsTheRoundAtOnceAndTheOpponentWinsIt()
	{
		StartRound("versus-beanstalk", 10);
		Do("click ButtonJump");
		Climb("Player", 4f);
		Climb("RemotePlayer", 9f);
		// In versus, the count reads our height, then the opponent's.
		Assert.Contains("MuffinCount: 4.0 m / 9.0 m", Printed);
		// Dying at 4 m, below the opponent's 9 m, ends the round at once. Both players go inactive
		// and the opponent scores the round.
		Do("touch Player Pit", "tick 0.1");
		Assert.Contains("rpc: PlayerDiedBSRPC 0 ", Printed);
		Assert.False(Player.gameObject.active || Remote.gameObject.active);
		Assert.Contains("PopupSimpleText: You lost this beanstalk round!", Printed);
		Assert.Contains("ScorePlayerRed: Opponent: 1", Printed);
		Assert.Contains("CurrentScore: Round 2   You: 0", Printed);
	}

	[Fact]
	public void AfterTheOpponentDiesTheSurvivorWinsTheRoundByClimbingPastTheirBest()
	{
		StartRound("versus-beanstalk", 10);
		Do("click ButtonJump");
		Climb("Player", 3f);
		Climb("RemotePlayer", 6f);
		// The opponent dies at 6 m and we keep climbing. 5 m does not end the round, but 7 m
		// passes 6 and wins it, which sends SetRemoteHeightRPC and DeactivatePlayerRPC 0.
		Do("peer PlayerDiedBSRPC 1 6", "peer PlayerDiedRPC 1", "tick 0.1");
		Assert.Contains("Notification: Your opponent died! / Go higher than your opponent!", Printed);
		Assert.False(gc.pauseMenuController.perkSelectionMenu.active);
		Climb("Player", 5f);
		Assert.False(gc.pauseMenuController.perkSelectionMenu.active);
		Climb("Player", 7f);
		Assert.Contains("rpc: SetRemoteHeightRPC ", Printed);
		Assert.Contains("rpc: DeactivatePlayerRPC 0", Printed);
		Assert.Contains("PopupSimpleText: You win this beanstalk round!", Printed);
		Assert.Contains("CurrentScore: Round 2   You: 1", Printed);
		// the other machine's end of the same round counts no second win
		Do("peer EnterDeathScreenWithHeightSync 6", "peer SetRemoteHeightRPC 6", "tick 0.1");
		Assert.DoesNotContain("You: 2", Printed);
	}

	[Fact]
	public void EqualHeightsAreADrawThatCountsForNobody()
	{
		StartRound("versus-beanstalk", 10);
		Do("click ButtonJump");
		Climb("Player", 5f);
		// Both end at 5 m, so the draw moves on to round 2 with no point for either side.
		Do("peer PlayerDiedBSRPC 1 5", "peer PlayerDiedRPC 1", "touch Player Pit", "tick 0.1");
		Assert.Contains("PopupSimpleText: It's a draw!", Printed);
		Assert.Contains("CurrentScore: Round 2   You: 0", Printed);
		Assert.DoesNotContain("Opponent: 1", Printed);
	}

	/// <summary>A round we win by climbing past the opponent, who died at 1 m.</summary>
	void WinRound()
	{
		// Each call dismisses the result popup, restarts with both players ready and jumps. We
		// then beat an opponent who died at 1 m by climbing to 2 m.
		Do("click PopupSimpleButton", "tick 0.5", "click ButtonRestart", "peer ThisPlayerIsReadyToRestartRPC 1", "tick 1", "click ButtonJump");
		Do("peer PlayerDiedBSRPC 1 1", "peer PlayerDiedRPC 1");
		Climb("Player", 2f);
	}

	[Fact]
	public void TheMatchWonOffersRematchNewStageAndQuit()
	{
		// no height record to announce between the rounds
		PrefsWriter.SetValueCSPM<int>("LevelHighScore_8", 100);
		StartRound("versus-beanstalk", 10);
		Do("click ButtonJump", "peer PlayerDiedBSRPC 1 1", "peer PlayerDiedRPC 1");
		Climb("Player", 2f);
		// The first win came above; two more end the match. The three-button popup follows only
		// the third result's dismissal, and the score then starts over at Round 1, You: 0.
		WinRound();
		Assert.DoesNotContain("PopupThreeButtonsText", Printed);
		WinRound();
		Do("click PopupSimpleButton", "tick 1");
		Assert.Contains("PopupThreeButtonsText: You win!", Printed);
		Assert.Contains("CurrentScore: Round 1   You: 0", Printed);
		Do("click PopupThreeButtons0", "tick 0.5");
		// Rematch (button 0) sends our ready RPC. The search starts at the "You win!" log, so
		// ready calls from earlier rounds don't count.
		Assert.Contains("rpc: ThisPlayerIsReadyToRestartRPC 0", Printed.Substring(Printed.IndexOf("You win!")));
		Do("peer ThisPlayerIsReadyToRestartRPC 1", "tick 1");
		Assert.True(Player.Alive);
		// a match lost: new stage goes to the menu's stage select
		for (int i = 0; i < 3; i++)
		{
			// Three lost rounds follow, with the opponent at 3 m and us in the pit. The third gets
			// no restart, because the "You lose!" popup appears there.
			Do("click ButtonJump");
			Climb("RemotePlayer", 3f);
			Do("touch Player Pit", "tick 0.1", "click PopupSimpleButton", "tick 1");
			if (i < 2)
			{
				Do("click ButtonRestart", "peer ThisPlayerIsReadyToRestartRPC 1", "tick 1");
			}
		}
		Assert.Contains("PopupThreeButtonsText: You lose!", Printed);
		// New stage (button 1) loads MainMenu, sets MainMenuAtLevelSelect and ends the session.
		Do("click PopupThreeButtons1");
		Assert.Contains("LoadLevel: MainMenu", Printed);
		Assert.True(PrefsWriter.GetValue<bool>("MainMenuAtLevelSelect", false));
		Assert.True(session.Ended);
	}

	[Fact]
	public void TheSuddenDeathAlertShowsWhenFarBelowTheOpponent()
	{
		StartRound("versus-beanstalk", 10);
		// as high as the stalk grows, a step at a time
		for (int metres = 5; metres <= 20; metres += 5)
		{
			Climb("RemotePlayer", metres);
		}
		// The opponent's climb counts as their first jump and has grown the stalk past its two
		// starting platforms. No alert shows yet at 20 m.
		Assert.True(Remote.HadFirstJumped);
		Assert.True(gc.LevelModuleController.PlatformCount > 2);
		Assert.DoesNotContain("SuddenDeathText", Printed);
		// At 60 m for them, with ours still at spawn, the sudden death text appears. Our jump and
		// climb to 50 m hide the alert again.
		Climb("RemotePlayer", 60f);
		Assert.Contains("SuddenDeathText: Sudden death! Climb or lose the round!", Printed);
		Do("click ButtonJump");
		Climb("Player", 50f);
		Assert.False(Shown("SuddenDeathAlert"));
	}

	[Fact]
	public void TheClientsPickupMovesTheMuffinOnFromThePointTheServerSpawnedItAt()
	{
		Start("versus-beanstalk", 10, false);
		// As client, the muffin exists only once the server's SpawnMuffinRPC puts Muffin0 at (-6,
		// 42).
		Do("tick 2", "peer ThisPlayerIsReadyToRestartRPC 0", "click ButtonRestart", "tick 1", "peer SpawnMuffinRPC 0 0 -6 42 0 0", "tick 0.1");
		Do("touch Player Muffin0", "tick 0.1");
		// from MuffinSpawn_1 on to its nearest
		Assert.Contains("rpc: PlayerTouchedMuffinRPC 1 0 -2 44 0 ", Printed);
		// the server's pickup moves it on from there too, and ours from where the server put it
		Do("peer PlayerTouchedMuffinRPC 0 0 -6 42 0 0 3", "tick 0.1", "touch Player Muffin0", "tick 0.1");
		Assert.Contains("rpc: PlayerTouchedMuffinRPC 1 0 -2 44 0 ", Printed.Substring(Printed.LastIndexOf("rpc: PlayerTouchedMuffinRPC")));
	}

	[Fact]
	public void FallingIntoThePitKillsThroughStartKillPlayerRPC()
	{
		StartRound("versus-beanstalk", 10);
		// A pit fall sends StartKillPlayerRPC and leaves us dead, waiting for the opponent.
		Do("touch Player Pit", "tick 0.1");
		Assert.Contains("rpc: StartKillPlayerRPC", Printed);
		Assert.False(Player.Alive);
		Assert.Contains("Notification: Waiting for your opponent to finish the round...", Printed);
		// the other machine's player killed the same way, when its pit kill arrives
		Do("peer StartKillPlayerRPC", "tick 0.1");
		Assert.False(Remote.Alive);
		// The peer's kill ends Remote here without ours sending a PlayerDiedBSRPC for player 1.
		Assert.DoesNotContain("rpc: PlayerDiedBSRPC 1", Printed);
	}
	#endregion

	#region the other machine gone
	[Fact]
	public void TheOtherMachineGoneTheStatusMessageAndItsButtonGoSolo()
	{
		StartRound("coop-local", 3);
		// After the disconnect the status popup appears. Its disconnect button stays hidden until
		// the extra 15 s have passed.
		Do("peer disconnect", "tick 1");
		Assert.Contains("PopupStatusText: The other player has left the game.", Printed);
		Assert.False(Shown("PopupStatusDisconnect"));
		Do("tick 15");
		Do("click PopupStatusDisconnect", "tick 0.5");
		Assert.False(Shown("PopupStatus"));
		Assert.Contains("PopupSimpleText: You play on alone.", Printed);
		// Going solo turns both muffins yellow and hides the gold one, the teammate and their
		// radar dot. Once the message is dismissed, time runs at normal speed again.
		Assert.Equal(Color.yellow, MuffinColor("MuffinSilver0"));
		Assert.Equal(Color.yellow, MuffinColor("MuffinGold0"));
		Assert.False(Shown("MuffinGold0"));
		Assert.True(Shown("MuffinSilver0"));
		Assert.False(Remote.gameObject.active);
		Assert.False(Shown("RadarDotPlayerRemotePlayer(Clone)"));
		Do("click PopupSimpleButton", "tick 0.5");
		Assert.False(Shown("PopupSimple"));
		Assert.Equal(1f, Time.timeScale);
		// alone, our death ends the round and we restart without waiting, round after round
		Die();
		Assert.True(gc.pauseMenuController.perkSelectionMenu.active);
		Do("click ButtonRestart", "tick 1");
		Assert.True(Player.Alive);
		Assert.False(Remote.gameObject.active);
		// his muffin stays out of play and brings him back no more
		Assert.True(Shown("MuffinSilver0"));
		Assert.False(Shown("MuffinGold0"));
		// Touching the gold muffin no longer revives the teammate.
		Do("touch Player MuffinGold0", "tick 0.1");
		Assert.False(Remote.Alive);
		Die();
		Assert.True(gc.pauseMenuController.perkSelectionMenu.active);
	}

	[Fact]
	public void AloneOnTheBeanstalkTheGonePlayersClimbCountsNoMore()
	{
		StartRound("coop-local-beanstalk", 10);
		Climb("RemotePlayer", 10f);
		// The teammate climbed 10 m before leaving. After going solo, the next round's score is
		// only our own 3 m.
		Do("peer disconnect", "tick 16", "click PopupStatusDisconnect", "tick 0.5", "click PopupSimpleButton", "tick 0.5", "touch Player Pit", "tick 1");
		Dismiss();
		Do("click ButtonRestart", "tick 2", "click ButtonJump");
		Climb("Player", 3f);
		Do("touch Player Pit", "tick 1");
		Assert.Contains("CurrentScore: Score: 3.0", Printed);
	}

	[Fact]
	public void AClientLeftAloneHostsItsRoundsItself()
	{
		Start("coop-local", 7, false);
		Do("tick 2", "peer ConfigureMuffinsRPC", "peer ThisPlayerIsReadyToRestartRPC 0", "click ButtonRestart", "tick 1");
		// Left alone, the client runs its rounds itself. After a restart it sends SpawnMuffinRPC
		// as player 1 and counts its own pickups.
		Do("peer disconnect", "tick 16", "click PopupStatusDisconnect", "tick 0.5", "click PopupSimpleButton", "tick 3");
		Die();
		Do("click ButtonRestart", "tick 3");
		Assert.Contains("rpc: SpawnMuffinRPC 1 ", Printed);
		Do("touch Player MuffinGold0", "tick 0.1");
		Assert.Contains("MuffinCount: 1", Printed);
		Die();
		Assert.True(gc.pauseMenuController.perkSelectionMenu.active);
	}

	[Fact]
	public void TheClientToldTheServerIsGoneGoesSoloAndWaitingDeadEndsTheRound()
	{
		Start("versus-beanstalk", 10, false);
		Do("tick 2", "peer ThisPlayerIsReadyToRestartRPC 0", "click ButtonRestart", "tick 1");
		// We are dead in the pit and waiting for the server. Going solo after the disconnect ends
		// that round and opens the perk menu.
		Do("touch Player Pit", "tick 0.1");
		Assert.Contains("Notification: Waiting for your opponent to finish the round...", Printed);
		Do("peer disconnect", "tick 16", "click PopupStatusDisconnect", "tick 0.5");
		Assert.Contains("PopupSimpleText: You play on alone.", Printed);
		Assert.True(gc.pauseMenuController.perkSelectionMenu.active);
	}
	#endregion

	[Fact]
	public void OnlyThisMachinesPlayerTakesHitsAndFallsHereAndTheRestartWaitsForBoth()
	{
		StartRound("coop-local", 3);
		Do("tick 2");
		string enemy = Instantiator.Instance.activeEnemies.First(e => e.gameObject.active).name;
		// Three enemy touches and pit touches on Remote, 2.1 s apart, leave it alive with 3 lives.
		// This machine simulates hits only for its own player.
		for (int i = 0; i < 3; i++)
		{
			Do("touch RemotePlayer " + enemy, "tick 2.1", "touch RemotePlayer Pit");
		}
		Assert.True(Remote.Alive);
		Assert.Equal(3, Remote.Lives);
		Die();
		Do("peer PlayerDiedRPC 1", "tick 0.1");
		// the other machine ready first, then us
		Do("peer ThisPlayerIsReadyToRestartRPC 1", "tick 0.1");
		// The peer's readiness alone does not restart. Our click completes it, and both respawn,
		// ours at PlayerSpawn0.
		Assert.False(Player.Alive);
		Do("click ButtonRestart", "tick 0.1");
		Assert.True(Player.Alive && Remote.Alive);
		Assert.Equal(Obj("PlayerSpawn0").transform.position, Player.transform.position);
	}
}
