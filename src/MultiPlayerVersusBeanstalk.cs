/*
 * Runs a two-player online round in which both players climb and the higher one wins. A per-frame
 * coroutine records each player's best height above a fixed start offset. RPCs carry heights and
 * deaths between server and client, and only the server chooses level modules, telling clients
 * which index to spawn. Deaths arrive through PlayerDiedBSRPC, which carries the dead player's
 * height and flags that player so the plain PlayerDiedRPC then does nothing for them. ComputeScore
 * awards the round to whoever holds the best height, and RestartLevel clears per-player state and
 * restarts the coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class MultiPlayerVersusBeanstalk : MultiPlayerVersus
{
	protected override void Awake()
	{
		base.Awake();
		// Replaces the map with an empty one. OnPlayerHasAwaken then adds one entry per player.
		this.heightReachedPerPlayer = new Dictionary<PlayerController, float>();
	}

	public override void OnPlayerHasAwaken(PlayerController pc)
	{
		base.OnPlayerHasAwaken(pc);
		// Both maps need an entry for a player before any lookup by that player. Dictionary.Add
		// throws if the same controller awakens twice.
		this.heightReachedPerPlayer.Add(pc, 0f);
		this.newDiedMethodCalled.Add(pc, false);
	}

	public override void OnPlayerFallThroughHole(PlayerController aPlayerController, Vector3 respawnPosition)
	{
		AchievementManager.AchFeltInFireCheck(1);
		// Falling through a hole kills the player on every peer instead of respawning them.
		aPlayerController.NView.RPC("StartKillPlayerRPC", RPCMode.All, new object[0]);
	}

	protected virtual IEnumerator SetHeights()
	{
		// Later steps look up RemotePlayerController, so nothing runs until two controllers exist.
		while (this.playerControllers.Count < 2)
		{
			yield return null;
		}

		// Heights stay pinned at zero each frame until either the local or the remote player has
		// made a first jump.
		while (!this.gc.playerController.HadFirstJumped && !this.RemotePlayerController.HadFirstJumped)
		{
			foreach (PlayerController playerController in this.playerControllers)
			{
				this.heightReachedPerPlayer[playerController] = 0f;
				DebugMuffin.LogSelneren("Resetting height");
			}
			yield return null;
		}

		this.UpdateInGameMuffinCount();
		while (base.gameObject.active)
		{
			foreach (PlayerController playerController in this.playerControllers)
			{
				if (playerController.HadFirstJumped)
				{
					// Height is measured from initialHeight. For example, a y of 10.5915878 gives
					// 10.
					float height = playerController.XForm.position.y - initialHeight;
					if (height > this.heightReachedPerPlayer[playerController])
					{
						this.heightReachedPerPlayer[playerController] = height;
						if (this.maxHeightReached < height)
						{
							this.maxHeightReached = height;
							// Once a player has died, the survivor rising above the overall best
							// settles the round. For example, if the remote player died at 20 and
							// the local player reaches 20.1, the round ends here.
							if (this.deadPlayers > 0)
							{
								// Only the peer that owns this player sends its height. A server
								// sends it to its clients, and a client sends it to the server.
								if (!playerController.IsRemote)
								{
									if (Network.isServer)
									{
										this.NView.RPC("SetRemoteHeightRPC", RPCMode.Others, new object[]
										{
											this.heightReachedPerPlayer[playerController]
										});
									}
									else
									{
										this.NView.RPC("SetRemoteHeightRPC", RPCMode.Server, new object[]
										{
											this.heightReachedPerPlayer[playerController]
										});
									}
								}
								// Stops the surviving player on every peer before the death screen
								// opens.
								this.NView.RPC("DeactivatePlayerRPC", RPCMode.All, new object[]
								{
									playerController.PlayerID
								});
								this.ShowDeathScreen();
							}
						}
					}
				}
			}
			// The sudden-death alert is re-evaluated every frame, so it stops as soon as the
			// condition no longer holds.
			if (this.IsPlayerInSuddenDeathZone())
			{
				this.gc.LevelModuleController.StartSuddenDeathAlert();
			}
			else
			{
				this.gc.LevelModuleController.StopSuddenDeathAlert();
			}
			this.UpdateInGameMuffinCount();
			yield return null;
		}
		yield break;
	}

	public override void SpawnLevelModule()
	{
		if (Network.isServer)
		{
			// The index returned by SpawnModule is sent on, so each client spawns the same module
			// through SpawnPlatformRPC.
			int index = this.gc.LevelModuleController.SpawnModule(-1);
			this.NView.RPC("SpawnPlatformRPC", RPCMode.Others, new object[]
			{
				index
			});
		}
	}

	[RPC]
	public void SpawnPlatformRPC(int moduleIndex)
	{
		this.gc.LevelModuleController.SpawnModule(moduleIndex);
	}

	[RPC]
	public void SetRemoteHeightRPC(float height)
	{
		// As in the death sync, the remote height can only be raised here.
		this.heightReachedPerPlayer[this.RemotePlayerController] = Mathf.Max(this.heightReachedPerPlayer[this.RemotePlayerController], height);
		this.UpdateInGameMuffinCount();
		// If the remote player passes the best height after a death, the round also ends on this
		// side. The ShowDeathScreen override then sends the local height back.
		if (this.maxHeightReached < height)
		{
			this.maxHeightReached = height;
			if (this.deadPlayers > 0)
			{
				this.ShowDeathScreen();
			}
		}
	}

	protected override void ShowDeathScreen()
	{
		// Sends the local best height to the other peer before opening the screen, so both sides
		// end with the same heights. The receiver calls base.ShowDeathScreen rather than this
		// override, so the sync does not bounce back.
		if (Network.isServer)
		{
			this.NView.RPC("EnterDeathScreenWithHeightSync", RPCMode.Others, new object[]
			{
				this.heightReachedPerPlayer[this.gc.playerController]
			});
		}
		else
		{
			this.NView.RPC("EnterDeathScreenWithHeightSync", RPCMode.Server, new object[]
			{
				this.heightReachedPerPlayer[this.gc.playerController]
			});
		}
		base.ShowDeathScreen();
	}

	[RPC]
	public void EnterDeathScreenWithHeightSync(float height)
	{
		// A height lower than the one already recorded is ignored, and maxHeightReached only rises
		// with it.
		if (this.heightReachedPerPlayer[this.RemotePlayerController] < height)
		{
			this.heightReachedPerPlayer[this.RemotePlayerController] = height;
			if (this.maxHeightReached < height)
			{
				this.maxHeightReached = height;
			}
		}
		base.ShowDeathScreen();
	}

	public override void OnPlayerDied(PlayerController aPC)
	{
		// Only the peer that controls the dying player broadcasts, with its own tracked height.
		// PlayerDiedBSRPC is sent first and sets the flag that makes the following PlayerDiedRPC
		// skip this player.
		if (!aPC.IsRemote)
		{
			this.NView.RPC("PlayerDiedBSRPC", RPCMode.All, new object[]
			{
				aPC.PlayerID,
				this.heightReachedPerPlayer[aPC]
			});
			this.NView.RPC("PlayerDiedRPC", RPCMode.All, new object[]
			{
				aPC.PlayerID
			});
		}
		if (Network.isServer)
		{
			// Only the server flags the enemy spawner for reset.
			Instantiator.Instance.ResetEnemySpawner = true;
		}
	}

	[RPC]
	protected virtual void PlayerDiedBSRPC(int aPlayerID, float heightReached)
	{
		PlayerController playerController = this.playerControllers[aPlayerID];
		// Marks this death as handled, so PlayerDiedRPC ignores it for this player until
		// RestartLevel clears the flag.
		this.newDiedMethodCalled[playerController] = true;
		if (!playerController.IsRemote)
		{
			this.gc.StopCoroutine("DisplayPerkButtonWhenSlowdownIsAvailableAgain");
			this.MuffinsGatheredWithoutEnemyKill = 0;
			base.StartCoroutine("SendAchievements");
		}
		this.loadedPlayers.Remove(playerController);
		if (this.heightReachedPerPlayer[playerController] < heightReached)
		{
			this.heightReachedPerPlayer[playerController] = heightReached;
			if (this.maxHeightReached < heightReached)
			{
				this.maxHeightReached = heightReached;
			}
		}
		// A dying player below the best height has lost, so everyone is stopped. For example, a
		// player dying at 10 while the other has 15 ends the round. A second death also ends it. A
		// first death by the leader, say at 20 against 15, falls to the last branch, and the
		// survivor keeps climbing to beat 20.
		if (this.heightReachedPerPlayer[playerController] < this.maxHeightReached)
		{
			foreach (PlayerController p in this.playerControllers)
			{
				this.DeactivatePlayerRPC(p.PlayerID);
				p.DetonateEggsAndMines();
				DebugMuffin.LogSelneren("deactivating: " + p.name);
			}
			this.ShowDeathScreen();
		}
		else if (this.deadPlayers > 0)
		{
			this.ShowDeathScreen();
		}
		else
		{
			// The surviving side is told to go higher. The dead local player gets the pause menu
			// and a waiting message.
			this.gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(true);
			if (playerController.IsRemote)
			{
				GeneralPurposeVariables.OtherPlayerDied = true;
				this.gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("OPPONENT_DIED") + "\n" + Language.Instance.GetText("GO_HIGHER_THAN_YOUR_OPPONENT"), true);
			}
			else
			{
				this.gc.currCamera.EnterPauseMenu(true);
				this.gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("WAITING_FOR_OPPONENT_TO_FINISH_ROUND"), true);
			}
		}
		// The count rises only after the branches, so the first death still sees zero dead players
		// above.
		this.deadPlayers++;
		playerController.Deactivate();
		playerController.DetonateEggsAndMines();
	}

	[RPC]
	protected override void PlayerDiedRPC(int aPlayerID)
	{
		PlayerController playerController = this.playerControllers[aPlayerID];
		// Handles a death that PlayerDiedBSRPC has not already handled for this player. It follows
		// the same decisions but uses only the locally tracked height.
		if (!this.newDiedMethodCalled[playerController])
		{
			if (!playerController.IsRemote)
			{
				this.gc.StopCoroutine("DisplayPerkButtonWhenSlowdownIsAvailableAgain");
				this.MuffinsGatheredWithoutEnemyKill = 0;
				base.StartCoroutine("SendAchievements");
			}
			this.loadedPlayers.Remove(playerController);
			if (this.heightReachedPerPlayer[playerController] < this.maxHeightReached)
			{
				foreach (PlayerController p in this.playerControllers)
				{
					this.DeactivatePlayerRPC(p.PlayerID);
					p.DetonateEggsAndMines();
					DebugMuffin.LogSelneren("deactivating: " + p.name);
				}
				this.ShowDeathScreen();
			}
			else if (this.deadPlayers > 0)
			{
				this.ShowDeathScreen();
			}
			else
			{
				this.gc.textMultiplayerNotifications.gameObject.SetActiveRecursively(true);
				if (playerController.IsRemote)
				{
					GeneralPurposeVariables.OtherPlayerDied = true;
					this.gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("OPPONENT_DIED") + "\n" + Language.Instance.GetText("GO_HIGHER_THAN_YOUR_OPPONENT"), true);
				}
				else
				{
					this.gc.currCamera.EnterPauseMenu(true);
					this.gc.textMultiplayerNotifications.SetText(Language.Instance.GetText("WAITING_FOR_OPPONENT_TO_FINISH_ROUND"), true);
				}
			}
			this.deadPlayers++;
			playerController.Deactivate();
			playerController.DetonateEggsAndMines();
		}
	}

	public override void UpdateInGameMuffinCount()
	{
		if (this.playerControllers.Count < 2)
		{
			// Until both players exist, both lines show zero.
			this.gc.inGameMuffinCount.SetText("0 m\n0 m", true);
		}
		else
		{
			// Shows the local height above the remote height, each with one decimal. For example,
			// 12.34 is shown as "12.3 m".
			this.gc.inGameMuffinCount.SetText(this.heightReachedPerPlayer[this.gc.playerController].ToString("0.0") + " m\n" + this.heightReachedPerPlayer[this.RemotePlayerController].ToString("0.0") + " m", true);
		}
	}

	protected override void ComputeScore()
	{
		bool isDraw = false;
		// On an exact tie, isDraw stops either player from being credited, even though both heights
		// equal maxHeightReached.
		if (this.heightReachedPerPlayer[this.gc.playerController] == this.heightReachedPerPlayer[this.RemotePlayerController])
		{
			this.gc.popUpSystem.AddSimpleMessage(Language.Instance.GetText("DRAW"), new EventHandler(this.OnGoingSoloDismiss), this.gc.popUpSystem.popupSimple, false);
			this.gc.popUpSystem.ShowAllMessages();
			isDraw = true;
		}
		else if (this.heightReachedPerPlayer[this.gc.playerController] > this.heightReachedPerPlayer[this.RemotePlayerController])
		{
			this.gc.popUpSystem.AddSimpleMessage(Language.Instance.GetText("YOU_WIN_THIS_BEANSTALK_ROUND"), new EventHandler(this.OnGoingSoloDismiss), this.gc.popUpSystem.popupSimple, false);
			this.gc.popUpSystem.ShowAllMessages();
		}
		else
		{
			this.gc.popUpSystem.AddSimpleMessage(Language.Instance.GetText("YOU_LOST_THIS_BEANSTALK_ROUND"), new EventHandler(this.OnGoingSoloDismiss), this.gc.popUpSystem.popupSimple, false);
			this.gc.popUpSystem.ShowAllMessages();
		}
		Instantiator.Instance.ResetEnemySpawner = true;
		// Every player whose height equals maxHeightReached gets the round, unless the round is a
		// draw.
		foreach (PlayerController playerController in this.playerControllers)
		{
			if (!isDraw && this.heightReachedPerPlayer[playerController] == this.maxHeightReached)
			{
				this.versusWins[playerController]++;
				// Reaching matchesNeededToWin ends the match. The peer whose local player won sees
				// YOU_WIN, the other peer sees YOU_LOSE, and all win counts and the round number
				// start over.
				if (this.versusWins[playerController] >= this.matchesNeededToWin)
				{
					string title = (!playerController.IsRemote) ? Language.Instance.GetText("YOU_WIN") : Language.Instance.GetText("YOU_LOSE");
					this.gc.popUpSystem.AddPopupWithButtonsMessage(title, new EventHandler[]
					{
						new EventHandler(this.OnRematchClicked),
						new EventHandler(this.OnNewStageClicked),
						new EventHandler(this.OnbuttonQuitYesPressed)
					}, this.gc.popUpSystem.popupWithThreeButtons, this.gc.soundPop);
					this.gc.popUpSystem.ShowAllMessages();
					foreach (PlayerController pp in this.playerControllers)
					{
						this.versusWins[pp] = 0;
					}
					this.roundNumber = 1;
				}
			}
			// Muffins and heights are cleared for every player after the award check, ready for
			// the next round.
			this.muffinsPerPlayer[playerController] = 0;
			this.heightReachedPerPlayer[playerController] = 0f;
		}
	}

	protected override void LocalPlayerWithIDCollectedMuffin(int muffinType, int muffinIndex, float x, float y, float z, int muffinToDeactivate, int aPlayerID)
	{
		// Deactivates the collected muffin and spawns the given muffin type and index at the given
		// position.
		this.inst.DeactivateMuffin(muffinToDeactivate);
		this.inst.SpawnMuffin(muffinType, muffinIndex, x, y, z);
	}

	protected override void RestartLevel()
	{
		base.RestartLevel();
		// Clears the round's best height and the inherited counters, then clears each player's
		// height, muffins and death flag.
		this.maxHeightReached = 0f;
		this.heightReached = 0f;
		this.maxCollectedMuffins = 0;
		foreach (PlayerController pc in this.playerControllers)
		{
			this.heightReachedPerPlayer[pc] = 0f;
			this.muffinsPerPlayer[pc] = 0;
			this.newDiedMethodCalled[pc] = false;
		}
		this.UpdateInGameMuffinCount();
		// Only the server resets the module layout, on itself and on its clients, and restarts
		// module spawning.
		if (Network.isServer)
		{
			LevelModuleController.Instance.ResetToInitialState();
			this.NView.RPC("ResetToInitialStateRPC", RPCMode.Others, new object[0]);
			base.StopCoroutine("ModuleSpawner");
			base.StartCoroutine("ModuleSpawner");
		}
		// Stopping the coroutine by name before starting it keeps a single SetHeights running
		// after repeated restarts.
		base.StopCoroutine("SetHeights");
		base.StartCoroutine("SetHeights");
	}

	protected virtual IEnumerator ModuleSpawner()
	{
		// Two modules are placed before anyone climbs.
		this.SpawnLevelModule();
		this.SpawnLevelModule();
		while (base.gameObject.active)
		{
			foreach (PlayerController pc in this.playerControllers)
			{
				// A module is spawned for each player who has jumped and is between SpawnHeight
				// and the active muffin's height. SpawnLevelModule does nothing on a client.
				if (pc.HadFirstJumped && pc.XForm.position.y > this.gc.LevelModuleController.SpawnHeight && pc.XForm.position.y < this.GetActiveMuffinPos().y)
				{
					this.SpawnLevelModule();
				}
			}
			yield return null;
		}
		yield break;
	}

	protected virtual Vector3 GetActiveMuffinPos()
	{
		// Returns the first active normal muffin's position. If none is active, it returns
		// Vector3.zero, so the spawn check then needs a y below zero.
		foreach (MuffinScript muffinScript in Instantiator.Instance.normalMuffins.Items)
		{
			if (muffinScript.gameObject.active)
			{
				return muffinScript.transform.position;
			}
		}
		return Vector3.zero;
	}

	protected override void ShowHighScoreIfNecessary(bool newHighScore)
	{
		if (newHighScore)
		{
			// Reads the stored value after IsAnewHighScore may have just written it, so the stars
			// and the shown score reflect the new record.
			int newStars = DifficultyManager.StarsToShowBasedOnLevelHighscore(GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2, PrefsWriter.GetValueCSPM<int>("LevelHighScore_" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2), 0));
			this.gc.popUpSystem.AddHighScoreMessage(newStars, Language.Instance.GetText("LEVEL_NAME_" + (this.gc.LEVEL_ACTUALLY_LOADED - 2)) + " " + Language.Instance.GetText("LEVEL") + ":", PrefsWriter.GetValueCSPM<int>("LevelHighScore_" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2), 0).ToString("0.0"), new EventHandler(this.OnPopUpHideOnClickClicked), GamePlayController.Instance.popUpSystem.popupHighScore, this.gc.popUpSystem.soundAchivement);
			this.gc.popUpSystem.ShowAllMessages();
		}
	}

	[RPC]
	private void ResetToInitialStateRPC()
	{
		this.gc.LevelModuleController.ResetToInitialState();
	}

	protected override bool PrepareToEnterDeathScreen()
	{
		// Besides answering, this stores the local height as the new high score and posts it to
		// the leaderboard when it is a record.
		return this.IsAnewHighScore(this.heightReachedPerPlayer[this.gc.playerController]);
	}

	protected bool IsAnewHighScore(float height)
	{
		// The high score is stored as an int, so the height is floored before it is compared. For
		// example, 12.7 does not beat a stored 12.
		float currentHighScore = PrefsWriter.GetValueCSPM<int>("LevelHighScore_" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2), 0);
		if (Mathf.FloorToInt(height) > currentHighScore)
		{
			currentHighScore = height;
			// On a record, both the leaderboard and the stored value receive the floored height.
			Achievements.PostLeaderboardResult(Achievements.Leaderboard.TotalMuffinsOnLevelBeanstalk, Mathf.FloorToInt(height));
			PrefsWriter.SetValueCSPM<int>("LevelHighScore_" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2), Mathf.FloorToInt(height));
			return true;
		}
		return false;
	}

	public override bool IsPlayerInSuddenDeathZone()
	{
		if (this.gc.playerController.Alive && !GeneralPurposeVariables.OtherPlayerDied)
		{
			LevelModule prevModule = this.gc.LevelModuleController.prevModule;
			LevelModule currentModule = this.gc.LevelModuleController.currentModule;
			// True when the remote player is above the current module and the local player is
			// below the previous one, with more than two platforms spawned. It applies only while
			// the local player is alive and the opponent has not died.
			if (this.RemotePlayerController.transform.position.y > currentModule.transform.position.y && this.gc.playerController.XForm.position.y < prevModule.transform.position.y && this.gc.LevelModuleController.PlatformCount > 2)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Subtracted from each player's y position, so heights start from this offset.
	/// </summary>
	protected const float initialHeight = 0.5915878f;

	private const float DIST_THRESHOLD = 3f;

	private const float DIST_THRESHOLD_SQR = 450f;

	/// <summary>
	/// Best height reached by either player in the current round. It only rises during a round and
	/// is reset by RestartLevel.
	/// </summary>
	protected float maxHeightReached;

	protected Dictionary<PlayerController, float> heightReachedPerPlayer = new Dictionary<PlayerController, float>();

	protected Dictionary<PlayerController, bool> newDiedMethodCalled = new Dictionary<PlayerController, bool>();
}
