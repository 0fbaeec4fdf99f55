/*
 * Plays the Game Center co-op and versus modes from one device. Peer commands inject the other
 * device's messages, and the peer: lines our device prints are checked as what it sends. Every
 * round rests on a fixed handshake that the helpers replay in order. First both devices load and
 * acknowledge (Load). Then come ready-to-restart and its acknowledgement, in beanstalk modes the
 * reset acknowledgement, then loaded again and ready to spawn enemies (NextRound). Heights pass
 * through Climb, which moves ours directly and the other player through its position stream.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Co-op and versus over Game Center, seen from one of the two devices: ours is the server (player
/// 0) unless told otherwise; `peer` brings what the other device sends, `peer:` lines are what ours
/// sends.
/// </summary>
public class GameCenterTests : GameTest
{
	/// <summary>How many printed lines begin so, since the given text was last printed.</summary>
	int Count(string line, string since = null)
	{
		// With since, counting starts at its last occurrence, so only lines printed after it
		// count. The since text must have been printed, or LastIndexOf gives -1 and Substring
		// throws.
		string printed = since == null ? Printed : Printed.Substring(Printed.LastIndexOf(since));
		return printed.Split('\n').Count(l => l.StartsWith(line));
	}

	/// <summary>The other device has the level too: the perk menu waits for the round.</summary>
	void Load(string mode, int level, bool server = true)
	{
		Start(mode, level, server);
		// Our loaded message is answered by the other's loaded message and its acknowledgement,
		// after which the loading screen goes.
		Do("peer OtherPlayerHasLoadedGC", "peer OtherPlayerHasLoadedAckGC", "tick 2");
	}

	/// <summary>Both ready to restart: the server's round starts once the client has its players loaded.</summary>
	void NextRound(string mode)
	{
		Do("click ButtonRestart", "peer ReadyToRestartForRemotePlayerGC", "peer ReadyToRestartForRemotePlayerAckGC", "tick 0.1");
		// Only beanstalk modes wait for the acknowledgement of the module reset before the round.
		if (mode.Contains("beanstalk"))
		{
			Do("peer ResetToInitialStateAckGC", "tick 0.1");
		}
		Do("peer OtherPlayerHasLoadedGC", "peer OtherPlayerHasLoadedAckGC", "peer OtherPlayerReadyToSpawnEnemiesGC", "tick 2");
	}

	void StartRound(string mode, int level)
	{
		Load(mode, level);
		NextRound(mode);
		Assert.True(Player.Alive && Remote.Alive);
	}

	/// <summary>A player climbs to a height in metres (the spawn points stand at 0 m); the other device's by its stream.</summary>
	void Climb(string player, float metres)
	{
		// Adds the offset the game subtracts from y: 8 m becomes y 8.5915878, shown as 8.0 m. The
		// other player is moved through a SyncPlayersGC at x -3.
		string y = (metres + 0.5915878f).ToString(CultureInfo.InvariantCulture);
		Do(player == "Player" ? "move Player 0 " + y : "peer SyncPlayersGC -3 " + y + " 0", "tick 0.1");
	}

	#region the load
	[Fact]
	public void BothDevicesLoadThenTheServersMessagesSetUpModulesAndPlayersAndPlayStarts()
	{
		// Ours is the client here, so it is player 1 and waits for the server's messages to set up
		// the level.
		Start("coop-gc-beanstalk", 10, false);
		Do("tick 1");
		Assert.Contains("peer: OtherPlayerHasLoadedGC", Printed);
		Assert.Contains("LoadingText: Waiting for the other player...", Printed);
		Do("peer OtherPlayerHasLoadedGC", "tick 1");
		Assert.Contains("peer: OtherPlayerHasLoadedAckGC", Printed);
		// ours not yet heard: no players
		Assert.Null(Obj("Player"));
		Do("peer OtherPlayerHasLoadedAckGC", "tick 2");
		Assert.False(Shown("LoadingScreen"));
		Assert.True(gc.pauseMenuController.perkSelectionMenu.active);
		Assert.Equal(1, Player.PlayerID);
		Assert.Equal(Color.red, Get<Renderer>("PlayerAura").material.color);
		Assert.Equal(Color.blue, Get<Renderer>("RemotePlayerAura").material.color);
		// The server deactivates both players and configures the muffins; the gold one then
		// belongs to ours.
		Do("peer DeactivatePlayerGC 0", "peer DeactivatePlayerGC 1", "peer ConfigureMuffinsGC");
		Assert.Equal(Player, Get<MuffinScript>("MuffinGold0").Owner);

		Do("click ButtonRestart", "peer ReadyToRestartForRemotePlayerGC", "peer ReadyToRestartForRemotePlayerAckGC", "tick 0.5");
		// Restarting clears the modules until the server's reset arrives. ResetToInitialStateGC 2
		// 0 then sets them up so that the second stands at y 6.
		Assert.Equal(0, gc.LevelModuleController.PlatformCount);
		Do("peer ResetToInitialStateGC 2 0", "peer ResetToInitialStateAckGC");
		Assert.Contains("peer: ResetToInitialStateAckGC", Printed);
		Assert.Equal(6f, Get<LevelModule>("Module1").transform.position.y);
		Assert.False(Player.gameObject.active);
		Do("peer ActivatePlayerGC 0", "peer ActivatePlayerGC 1", "tick 0.1");
		// Activated players are placed at their spawns but are not alive until InitPlayerGC.
		Assert.True(Player.gameObject.active && !Player.Alive);
		Assert.Equal(Obj("PlayerSpawn1").transform.position, Player.transform.position);
		// the other device's stream waits for the round
		Do("peer SyncPlayersGC 5 5 0", "peer InitPlayerGC 0", "peer InitPlayerGC 1", "tick 0.1");
		Assert.True(Player.Alive && Remote.Alive);
		Assert.Equal(Obj("PlayerSpawn0").transform.position, Remote.transform.position);
		// Our device has announced loading twice, the second time after the restart, but readiness
		// for enemies only once; the second comes after the handshake below.
		Assert.Equal(2, Count("peer: OtherPlayerHasLoadedGC"));
		Assert.Equal(1, Count("peer: OtherPlayerReadyToSpawnEnemiesGC"));
		Do("peer OtherPlayerHasLoadedGC", "peer OtherPlayerHasLoadedAckGC", "tick 2");
		Assert.Equal(2, Count("peer: OtherPlayerReadyToSpawnEnemiesGC"));
		Assert.Equal(0, Count("peer: SpawnMuffinGC"));
		// With the round running, the stream now moves the other player, and its move counts as
		// its first jump.
		Do("peer SpawnMuffinGC 1 0 -2.5 40.25 0 1", "peer SyncPlayersGC 5 5 0", "tick 0.1");
		Assert.Equal(new Vector3(-2.5f, 40.25f, 0), Obj("MuffinGold0").transform.position);
		Assert.Equal(new Vector3(5, 5, 0), Remote.transform.position);
		Assert.True(Remote.HadFirstJumped);
	}

	[Fact]
	public void APeerThatNeverAnswersLeavesTheForceDisconnectButtonAndTheClientPlaysAloneAsTheServer()
	{
		Start("coop-gc", 3, false);
		// With no answer, the force-disconnect button appears between 9 and 10.5 s.
		Do("tick 9");
		Assert.False(Shown("ButtonForceDisconnect"));
		Do("tick 1.5");
		Assert.True(Shown("ButtonForceDisconnect"));
		Do("click ButtonForceDisconnect", "tick 3");
		Assert.Contains("PopupSimpleText: You play on alone.", Printed);
		Assert.False(Shown("LoadingScreen"));
		// Playing alone, the client takes player 0 and the server's part: the silver muffin turns
		// yellow, restarts send no handshake and creatures spawn locally.
		Assert.Equal(0, Player.PlayerID);
		Assert.False(Remote.gameObject.active);
		Assert.Equal(Color.yellow, Get<Renderer>("MuffinSilver0").material.color);
		Do("click PopupSimpleButton", "tick 0.5", "click ButtonRestart", "tick 4");
		Assert.DoesNotContain("ReadyToRestartForRemotePlayerGC", Printed);
		Assert.True(Player.Alive);
		Assert.False(Remote.gameObject.active);
		Assert.True(Shown("MuffinSilver0"));
		Assert.NotEmpty(Instantiator.Instance.activeEnemies);
	}
	#endregion

	#region online co-op
	[Fact]
	public void OurMuffinCountsForUsAndTheServerRespawnsThePairAfterTheSecondPickup()
	{
		StartRound("coop-gc", 3);
		// In co-op ours is red and the teammate's blue; touching ours sends PlayerTouchedMuffinGC,
		// changes our character and counts 1.
		Assert.Equal(Color.red, Get<Renderer>("MuffinSilver0").material.color);
		Assert.Equal(Color.blue, Get<Renderer>("MuffinGold0").material.color);
		PlayerType.CharacterType before = Player.CurrentPlayerCharacterType;
		Do("touch Player MuffinSilver0", "tick 0.1");
		Assert.Contains("peer: PlayerTouchedMuffinGC 0 0 ", Printed);
		Assert.NotEqual(before, Player.CurrentPlayerCharacterType);
		Assert.Contains("MuffinCount: 1", Printed);
		Assert.False(Shown("MuffinSilver0"));
		// the teammate's pickup: both come back together, sent by the server
		Do("peer PlayerTouchedMuffinGC 1 0 2 4 0 0 5 2", "tick 0.5");
		// Counted since the teammate's pickup message: the server sends one SpawnMuffinGC for each
		// muffin of the pair.
		Assert.Equal(2, Count("peer: SpawnMuffinGC", "PlayerTouchedMuffinGC"));
		Assert.Contains("peer: SpawnMuffinGC 1 0 2 4 0 2", Printed);
		Assert.Equal((PlayerType.CharacterType)5, Remote.CurrentPlayerCharacterType);
		Assert.True(Shown("MuffinSilver0") && Shown("MuffinGold0"));
		Assert.Equal(Obj("MuffinSpawn_3"), Get<MuffinScript>("MuffinGold0").SpawnPoint.gameObject);
		// The teammate's pickup sets their character from the message but leaves our count at 1.
		Assert.DoesNotContain("MuffinCount: 2", Printed);
	}

	[Fact]
	public void TheTeammatesDeathAsksForTheirMuffinWhichRevivesThemAtTheirSpawnWithGodMode()
	{
		StartRound("coop-gc", 3);
		// The teammate dies at a known spot, and their player is taken out of play until revived.
		Do("peer SyncPlayersGC 5 3 0", "peer PlayerDiedGC 1", "tick 0.1");
		Assert.Contains("Notification: Your teammate died! / Pick up his muffin to revive him.", Printed);
		Assert.False(Remote.gameObject.active);
		// As the server we revive them: the message goes out, they return at PlayerSpawn1 in god
		// mode, and the notice clears.
		Do("touch Player MuffinGold0", "tick 0.1");
		Assert.Contains("peer: ReviveDeadPlayerGC", Printed);
		Assert.True(Remote.gameObject.active && Remote.Alive && Remote.InGodMode);
		Assert.Equal(Obj("PlayerSpawn1").transform.position, Remote.transform.position);
		Assert.False(Shown("Notification"));
	}

	[Fact]
	public void TheCoopScoreAndItsBestThenTheRestartWaitsForTheOthersReadyAndItsAck()
	{
		StartRound("coop-gc", 3);
		Do("touch Player MuffinSilver0", "tick 0.1");
		// Our death alone only waits; the round ends when the teammate's death arrives too.
		Die();
		Assert.Contains("peer: PlayerDiedGC 0", Printed);
		Assert.Contains("Notification: Waiting for your teammate to revive you...", Printed);
		Do("peer PlayerDiedGC 1", "tick 0.1");
		Assert.True(gc.pauseMenuController.perkSelectionMenu.active);
		Assert.Contains("CurrentScore: Score: 1   High score: 1", Printed);
		// The best is saved per level, here under OnlineCoopScore3 for level 3.
		Assert.Equal(1, PrefsWriter.GetValue<int>("OnlineCoopScore3", 0));

		// Restart is clicked twice, yet the score and the ready message go out only once.
		Do("click PopupHighScoreButton", "tick 0.5", "click ButtonRestart", "click ButtonRestart", "tick 0.5");
		Assert.Equal(1, Count("peer: SetScoreGC 0 1"));
		Assert.Equal(1, Count("peer: ReadyToRestartForRemotePlayerGC", "SetScoreGC"));
		Assert.Contains("Notification: Waiting for the other player...", Printed);
		// The acknowledgement alone leaves us out of play. The other's ready message is what makes
		// us acknowledge it and init our player.
		Do("peer ReadyToRestartForRemotePlayerAckGC", "tick 1");
		Assert.False(Player.gameObject.active);
		Do("peer ReadyToRestartForRemotePlayerGC", "tick 0.1");
		Assert.Contains("peer: ReadyToRestartForRemotePlayerAckGC", Printed);
		Assert.Contains("peer: InitPlayerGC 1", Printed);
		Assert.True(Player.Alive);
		// a poorer round keeps the best
		Do("peer OtherPlayerHasLoadedGC", "peer OtherPlayerHasLoadedAckGC", "peer OtherPlayerReadyToSpawnEnemiesGC", "tick 2");
		Die();
		Do("peer PlayerDiedGC 1", "tick 0.1");
		// Dying with no muffin scores 0 and leaves the best at 1.
		Assert.Contains("CurrentScore: Score: 0   High score: 1", Printed);
	}
	#endregion

	#region online co-op beanstalk
	[Fact]
	public void CoopBeanstalkGrowsWithTheClimbCountsBothHeightsAndEndsOnTheTeamsBest()
	{
		StartRound("coop-gc-beanstalk", 10);
		// the server chose them and sent their indices
		Assert.Equal(1, Count("peer: ResetToInitialStateGC "));
		// Two modules stand when the round starts; the server then spawns more as the players
		// climb.
		Assert.Equal(2, gc.LevelModuleController.PlatformCount);
		Do("click ButtonJump");
		Climb("Player", 8f);
		Climb("RemotePlayer", 12f);
		// the server's module spawner runs with the round, once the first modules stand
		Assert.Contains("peer: SpawnPlatformGC", Printed);
		Assert.Contains("MuffinCount: 8.0 m", Printed);
		Assert.Contains("MuffinCount: 12.0 m", Printed);
		// The teammate dies at 12 m. Ours then falls at 8 m, which sends the kill, our death with
		// its height and the end of the round, and the screen shows the team's best of 12.0.
		Do("peer PlayerDiedBSGC 1 12", "tick 0.1");
		Assert.Contains("Notification: Your teammate died! / Pick up his muffin to revive him.", Printed);
		Do("touch Player Pit", "tick 0.1");
		Assert.Contains("peer: StartKillPlayerGC", Printed);
		Assert.Contains("peer: PlayerDiedBSGC 0 8", Printed);
		Assert.Contains("peer: ForceEnterDeathScreenGC", Printed);
		Assert.Contains("CurrentScore: Score: 12.0   High score: 12.0", Printed);
	}
	#endregion

	#region online versus beanstalk
	[Fact]
	public void DyingBelowTheOpponentsBestEndsTheRoundAndTheOpponentWinsIt()
	{
		StartRound("versus-gc-beanstalk", 10);
		Do("click ButtonJump");
		Climb("Player", 4f);
		Climb("RemotePlayer", 9f);
		// Versus shows our height and the opponent's.
		Assert.Contains("MuffinCount: 4.0 m / 9.0 m", Printed);
		// Dying at 4 m, below the opponent's 9 m, ends the round at once for both: the opponent
		// takes it, and round 2 follows.
		Do("touch Player Pit", "tick 0.1");
		Assert.Contains("peer: PlayerDiedBSGC 0 4", Printed);
		Assert.Contains("peer: ForceEnterDeathScreenGC", Printed);
		Assert.False(Player.gameObject.active || Remote.gameObject.active);
		Assert.Contains("PopupSimpleText: You lost this beanstalk round!", Printed);
		Assert.Contains("ScorePlayerRed: Opponent: 1", Printed);
		Assert.Contains("CurrentScore: Round 2   You: 0", Printed);
	}

	[Fact]
	public void DeadAtTheBestWeWaitUntilForceEnterDeathScreenGCReleasesUs()
	{
		StartRound("versus-gc-beanstalk", 10);
		// still playing, we take no notice
		Do("peer ForceEnterDeathScreenGC", "tick 0.1");
		Assert.True(Player.Alive && Remote.gameObject.active);
		Do("click ButtonJump");
		Climb("Player", 6f);
		// Dead at 6 m, above the opponent still at 0, we wait rather than lose; the other device's
		// ForceEnterDeathScreenGC then ends the round in our favour.
		Do("touch Player Pit", "tick 0.1");
		Assert.Contains("Notification: Waiting for your opponent to finish the round...", Printed);
		Assert.False(gc.pauseMenuController.perkSelectionMenu.active);
		Do("peer ForceEnterDeathScreenGC", "tick 0.1");
		Assert.False(Remote.gameObject.active);
		Assert.True(gc.pauseMenuController.perkSelectionMenu.active);
		Assert.Contains("PopupSimpleText: You win this beanstalk round!", Printed);
	}

	[Fact]
	public void AfterTheOpponentDiesClimbingPastTheirBestWinsTheRoundOnBothDevices()
	{
		// a device that writes decimals with a comma sends them with a point
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		StartRound("versus-gc-beanstalk", 10);
		Do("click ButtonJump");
		Climb("Player", 3f);
		// The opponent dies at 6 m; 5 m is not yet past it, 7.5 m is.
		Do("peer PlayerDiedBSGC 1 6", "tick 0.1");
		Assert.Contains("Notification: Your opponent died! / Go higher than your opponent!", Printed);
		Climb("Player", 5f);
		Assert.False(gc.pauseMenuController.perkSelectionMenu.active);
		Climb("Player", 7.5f);
		// Sent with a point under the de-DE culture set above; reaching this height also takes our
		// player out and scores the round for us.
		Assert.Contains("peer: SetRemoteHeightGC 7.5", Printed);
		Assert.Contains("peer: DeactivatePlayerGC 0", Printed);
		Assert.Contains("CurrentScore: Round 2   You: 1", Printed);
	}

	/// <summary>The opponent dies at 1 m; we climb past it.</summary>
	void WinRound()
	{
		// The opponent's death comes right after our jump; 2 m is past its 1 m and wins the round.
		Do("click ButtonJump", "peer PlayerDiedBSGC 1 1", "tick 0.1");
		Climb("Player", 2f);
	}

	[Fact]
	public void TheMatchWonOffersRematchWhichRestartsThroughTheHandshake()
	{
		// no height record to announce between the rounds
		PrefsWriter.SetValueCSPM<int>("LevelHighScore_8", 100);
		StartRound("versus-gc-beanstalk", 10);
		WinRound();
		// The first win and two more in the loop make three rounds won before the match result.
		for (int i = 0; i < 2; i++)
		{
			Do("click PopupSimpleButton", "tick 0.5");
			NextRound("versus-gc-beanstalk");
			WinRound();
		}
		Do("click PopupSimpleButton", "tick 1");
		Assert.Contains("PopupThreeButtonsText: You win!", Printed);
		// With the match won, the round counter starts over. The first button is the rematch,
		// which sends one ready message and runs the usual handshake.
		Assert.Contains("CurrentScore: Round 1   You: 0", Printed);
		Do("click PopupThreeButtons0", "tick 0.5");
		Assert.Equal(1, Count("peer: ReadyToRestartForRemotePlayerGC", "You win!"));
		NextRound("versus-gc-beanstalk");
		Assert.True(Player.Alive);
		Assert.Contains("Notification: Round 1", Printed.Substring(Printed.LastIndexOf("You win!")));
	}

	[Theory]
	[InlineData("PopupThreeButtons1", true)]
	[InlineData("PopupThreeButtons2", false)]
	public void TheMatchLostOffersNewStageAndQuitToTheMenu(string button, bool levelSelect)
	{
		Load("versus-gc-beanstalk", 10);
		((MultiPlayerVersus)GamePlayController.Handler).matchesNeededToWin = 1;
		NextRound("versus-gc-beanstalk");
		// The opponent stands at 3 m and we fall at 0 m, so the match is lost.
		Climb("RemotePlayer", 3f);
		Do("touch Player Pit", "tick 0.1", "click PopupSimpleButton", "tick 1");
		Assert.Contains("PopupThreeButtonsText: You lose!", Printed);
		Do("click " + button);
		Assert.Contains("LoadLevel: MainMenu", Printed);
		// Both buttons go to the main menu and end the session; only PopupThreeButtons1 sets
		// MainMenuAtLevelSelect.
		Assert.Equal(levelSelect, PrefsWriter.GetValue<bool>("MainMenuAtLevelSelect", false));
		Assert.True(session.Ended);
	}

	[Fact]
	public void TheSuddenDeathAlertShowsWhenFarBelowTheOpponent()
	{
		StartRound("versus-gc-beanstalk", 10);
		for (int metres = 5; metres <= 20; metres += 5)
		{
			// The opponent climbs in 5 m steps to 20 m. The server spawns modules for it, and a 20
			// m lead brings no alert.
			Climb("RemotePlayer", metres);
		}
		Assert.True(gc.LevelModuleController.PlatformCount > 2);
		Assert.Contains("peer: SpawnPlatformGC", Printed);
		Assert.DoesNotContain("SuddenDeathText", Printed);
		// At 60 m above our 0 m the alert shows; climbing to 50 m takes it away.
		Climb("RemotePlayer", 60f);
		Assert.Contains("SuddenDeathText: Sudden death! Climb or lose the round!", Printed);
		Do("click ButtonJump");
		Climb("Player", 50f);
		Assert.False(Shown("SuddenDeathAlert"));
	}

	[Fact]
	public void FallingIntoThePitKillsThroughStartKillPlayerGC()
	{
		StartRound("versus-gc-beanstalk", 10);
		Do("touch Player Pit", "tick 0.1");
		Assert.Contains("peer: StartKillPlayerGC", Printed);
		Assert.False(Player.Alive);
		// The other device's kill message kills the other player without ours reporting a death
		// for it.
		Do("peer StartKillPlayerGC", "tick 0.1");
		Assert.False(Remote.Alive);
		Assert.DoesNotContain("peer: PlayerDiedBSGC 1", Printed);
	}
	#endregion

	#region the other device gone
	[Fact]
	public void TheOtherDeviceLeavingMidGameLeavesTheClientPlayingAloneAsTheServer()
	{
		Load("coop-gc", 3, false);
		// Ours is the client, so the handshake is played with the server's activation and init
		// messages, letting a round run before the peer leaves.
		Do("click ButtonRestart", "peer ReadyToRestartForRemotePlayerGC", "peer ReadyToRestartForRemotePlayerAckGC", "tick 0.5", "peer ActivatePlayerGC 0", "peer ActivatePlayerGC 1", "tick 0.1");
		Do("peer InitPlayerGC 0", "peer InitPlayerGC 1", "peer OtherPlayerHasLoadedGC", "peer OtherPlayerHasLoadedAckGC", "tick 2");
		Do("peer disconnect", "tick 1");
		Assert.Contains("PopupStatusText: The other player has left the game.", Printed);
		// After 15 s the pop-up's disconnect button is clicked, and we play on alone.
		Do("tick 15", "click PopupStatusDisconnect", "tick 0.5");
		Assert.Contains("PopupSimpleText: You play on alone.", Printed);
		Assert.False(Remote.gameObject.active);
		// our own monsters now, and a lone death ends the round
		Do("click PopupSimpleButton", "tick 3");
		Die();
		Assert.True(gc.pauseMenuController.perkSelectionMenu.active);
	}
	#endregion

	#region what the rounds rest on
	[Fact]
	public void TheServerSpawnsMonstersOnceTheClientStartedTheRoundAndTheClientShowsWhatItSends()
	{
		Load("coop-gc", 3);
		// Everything but ReadyToSpawnEnemies is sent, and five seconds pass with no creature: the
		// server spawns only once the client's round has started.
		Do("click ButtonRestart", "peer ReadyToRestartForRemotePlayerGC", "peer ReadyToRestartForRemotePlayerAckGC", "tick 0.1", "peer OtherPlayerHasLoadedGC", "peer OtherPlayerHasLoadedAckGC", "tick 5");
		Assert.Empty(Instantiator.Instance.activeEnemies);
		Do("peer OtherPlayerReadyToSpawnEnemiesGC", "tick 2");
		EnemyModel enemy = Instantiator.Instance.activeEnemies[0];
		// Each creature is sent as five fields: kind, pool index, x, y and direction.
		Assert.Contains("peer: SyncEnemiesGC " + string.Join(" ", enemy.EnemyType(), enemy.PoolIndex, enemy.XForm.position.x, enemy.XForm.position.y, enemy.direction), Printed);

		Load("coop-gc", 3, false);
		// Read in fives: kind 0 pool 0 at (-9, 1) facing 1, and kind 1 pool 0 at (9, 1) facing -1.
		Do("peer SyncEnemiesGC 0 0 -9 1 1 1 0 9 1 -1", "tick 0.1");
		Assert.True(Shown("Goblin0") && Shown("Troll0"));
		Assert.Equal(-1, Get<EnemyModel>("Troll0").direction);
		// A sync lists every creature out, so one left out of it is taken away.
		Do("peer SyncEnemiesGC 1 0 9 1 -1", "tick 0.1");
		Assert.False(Shown("Goblin0"));
		Assert.Equal(new[] { Get<EnemyModel>("Troll0") }, Instantiator.Instance.activeEnemies);
	}

	[Fact]
	public void TheServerSpawnsItsOwnMuffinsTheOneWayLagAfterSendingThem()
	{
		Load("coop-gc", 3);
		Do("click ButtonRestart", "peer ReadyToRestartForRemotePlayerGC", "peer ReadyToRestartForRemotePlayerAckGC", "tick 0.1", "peer OtherPlayerHasLoadedGC", "tick 1", "peer OtherPlayerHasLoadedAckGC");
		// Ticks in 0.02 s steps until the first SpawnMuffinGC after the init goes out.
		while (Count("peer: SpawnMuffinGC", "InitPlayerGC") == 0)
		{
			Do("tick 0.02");
		}
		Assert.False(Shown("MuffinSilver0"));
		// The server's own muffins appear between 0.4 and 0.6 s after it has sent them.
		Do("tick 0.4");
		Assert.False(Shown("MuffinSilver0"));
		Do("tick 0.2");
		Assert.True(Shown("MuffinSilver0") && Shown("MuffinGold0"));
	}
	#endregion
}
