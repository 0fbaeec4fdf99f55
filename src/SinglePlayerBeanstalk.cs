/*
 * Runs the beanstalk single-player mode, where the score is the highest height climbed. On restart
 * it zeroes the height and restarts two per-frame coroutines: one spawns level modules as the
 * player climbs, the other tracks the peak height and refreshes the on-screen readout. On death it
 * ends any perk slowdown, records stats and achievements, and shows the perk menu. If the floored
 * height beats the stored record, it saves that record, posts it to a leaderboard and queues
 * high-score popups.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class SinglePlayerBeanstalk : SinglePlayer
{
    /// <summary>
    /// Player y-position counted as zero metres; it is subtracted from the current y to get the
    /// displayed and scored height.
    /// </summary>
    private const float initialHeight = 0.5915878f;

    private float heightReached;

    public override float HeightReached
    {
        get { return heightReached; }
        set { heightReached = value; }
    }

    public override void SpawnLevelModule()
    {        
        gc.LevelModuleController.SpawnModule(-1);
    }

    protected override void RestartLevel()
    {
        base.RestartLevel();
        heightReached = 0.0f;
        // Each coroutine is stopped by name before being started again, so a second restart never
        // leaves two copies running side by side.
        StopCoroutine("ModuleSpawner");
        StartCoroutine("ModuleSpawner");
        StopCoroutine("SetHeights");
        StartCoroutine("SetHeights");
    }

    private IEnumerator ModuleSpawner()
    {
        PlayerController pc = gc.playerController;

        // spawn first one manually
        SpawnLevelModule();

        while (gameObject.active)
        {
            // A module spawns only while the player is above the controller's spawn height and
            // below the first active muffin. With no active muffin the target is Vector3.zero, so
            // spawning then needs a y below zero.
            if (pc.XForm.position.y > gc.LevelModuleController.SpawnHeight)
            {
                if (pc.XForm.position.y < GetActiveMuffinPos().y)
                {
                    SpawnLevelModule();
                }
            }

            yield return null;
        }
    }

    private IEnumerator SetHeights()
    {
        heightReached = 0.0f;
        UpdateInGameMuffinCount();
        PlayerController pc = gc.playerController;
        while (gameObject.active)
        {
            // Until the first jump the height stays at the zero set above. After that it only
            // ratchets up: y = 3.0 gives about 2.41 m, and falling back never lowers it.
            if (pc.HadFirstJumped)
            {
                float height = (pc.XForm.position.y - initialHeight);
                if (height > heightReached)
                {
                    heightReached = height;
                }
            }
            UpdateInGameMuffinCount();
            yield return null;
        }
    }

    /// <summary>
    /// Scans the normal-muffin pool in order and returns the first active one, or Vector3.zero when
    /// none is active.
    /// </summary>
    private Vector3 GetActiveMuffinPos()
    {
        foreach (MuffinScript m in Instantiator.Instance.normalMuffins.Items)
        {
            if (m.gameObject.active)
                return m.transform.position;
        }
        return Vector3.zero;
    }

    public override void UpdateInGameMuffinCount()
    {        
        // One decimal place, e.g. 12.34 becomes "12.3 m".
        gc.inGameMuffinCount.SetText(heightReached.ToString("0.0") + " m", true);
    }

	public override void OnPlayerDied(PlayerController aPC)
	{
        gc.StopCoroutine("DisplayPerkButtonWhenSlowdownIsAvailableAgain");
        // Ends a running perk slowdown first, restoring enemy speed, music pitch and the speed
        // trail, so the death screen runs at normal speed.
        if (slowdownCoroutine != null)
        {
            StopCoroutine(slowdownCoroutine);
        }
		if (inSlowDownByPerk)
		{
			// reset the speed to normal
            gc.SetGlobalEnemyAnimationSpeed(1f, inSlowDownByPerk);
			gc.musicManager.FadePitch( 1.0f, 0.1f );
            gc.playerController.SetPlayerSpeedTrailEnabled(false);
            inSlowDownByPerk = false;
		}

        DifficultyManager.LastRunMuffinsCollected = MuffinsGathered;
        gc.pauseMenuController.MuffinCountSet(MuffinsGathered);

        // Checked here because ItsAnewHighScore writes the new record, which the popups below read
        // back from prefs.
        bool newHighScore = ItsAnewHighScore(heightReached);

        MuffinsGatheredWithoutEnemyKill = 0;
        AchievementManager.EnemyLoadingTipsUpdate();
        AchievementManager.PlayerDeadLoadingTipsUpdate(aPC.CurrentPlayerType);
        AchievementManager.PlayerKillLoadingTipsUpdate(aPC.CurrentPlayerType);        
        AchievementsCheck();

        StartCoroutine("SendAchievements");

        if (DebugMuffin.StatsDebugEnabled())
        {
            // Debug-only XP total, keyed by the loaded level minus one, while high scores use
            // minus two.
            float xp = PrefsWriter.GetValue<float>("simpleXp" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1), 0);
            PrefsWriter.SetValue<float>("simpleXp" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1), xp + XpGathered);
        }            

        ShowPerkSelectionMenu();


        // Scoring
        if (newHighScore)
        {
            // Stars come from the record just saved, and it is shown in two popups: a scene line
            // and a level line with metres.
            int starsFromHeight = DifficultyManager.StarsToShowBasedOnLevelHighscore(GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2, PrefsWriter.GetValueCSPM<int>("LevelHighScore_" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2), 0) );
            gc.popUpSystem.AddHighScoreMessage(starsFromHeight, Language.LevelNumberLanguageOrder(Language.Instance.GetText("LEVEL_NAME_" + (gc.LEVEL_ACTUALLY_LOADED - 2)), " ", Language.Instance.GetText("SCENE")) + ":", PrefsWriter.GetValueCSPM<int>("LevelHighScore_" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2), 0).ToString(), new EventHandler(OnPopUpHideOnClickClicked), GamePlayController.Instance.popUpSystem.popupHighScore, gc.popUpSystem.soundAchivement);
            gc.popUpSystem.AddHighScoreMessage(starsFromHeight, Language.Instance.GetText("LEVEL_NAME_" + (gc.LEVEL_ACTUALLY_LOADED - 2)) + " " + Language.Instance.GetText("LEVEL") + ":", PrefsWriter.GetValueCSPM<int>("LevelHighScore_" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2), 0).ToString() + " m", new EventHandler(OnPopUpHideOnClickClicked), GamePlayController.Instance.popUpSystem.popupHighScore, gc.popUpSystem.soundAchivement);
            gc.popUpSystem.ShowAllMessages();
        }
	}

    private bool ItsAnewHighScore(float height)
    {
        // The stored record is an int (whole metres), so the height is floored before it is
        // compared: 12.4 m does not beat a stored 12.
        float highScore = PrefsWriter.GetValueCSPM<int>("LevelHighScore_" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2), 0);
        if (Mathf.FloorToInt(height) > highScore)
        {
            // The floored height is posted to the leaderboard and then stored as the new record.
            Achievements.PostLeaderboardResult(Achievements.Leaderboard.TotalMuffinsOnLevelBeanstalk, Mathf.FloorToInt(height));
            PrefsWriter.SetValueCSPM<int>("LevelHighScore_" + (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 2), Mathf.FloorToInt(height));
            return true;
        }
        return false;
    }
}
