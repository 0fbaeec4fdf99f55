using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static tracker for achievement progress. The persisted "&lt;id&gt;_POSTED" flag in PrefsWriter
/// stops any achievement from being posted twice, and progress that is not yet complete waits in
/// cachedAchivements until SendCachedAchivements runs.
/// </summary>
public class AchievementManager
{
    /// <summary>
    /// Per-session counters filled by gameplay code. WriteTipsToPrefs resets the angry and kill
    /// counters after adding them into prefs, but not the three plain dead counters.
    /// </summary>
    public static int STATS_DEAD_COUNT_ENEMY_SMALL = 0;

    public static int STATS_DEAD_COUNT_ENEMY_LARGE = 0;

    public static int STATS_DEAD_COUNT_ENEMY_FLYING = 0;

    public static int STATS_DEAD_COUNT_ENEMY_SMALL_ANGRY = 0;

    public static int STATS_DEAD_COUNT_ENEMY_LARGE_ANGRY = 0;

    public static int STATS_DEAD_COUNT_ENEMY_FLYING_ANGRY = 0;

    public static int STATS_KILL_COUNT_ENEMY_SMALL = 0;

    public static int STATS_KILL_COUNT_ENEMY_LARGE = 0;

    public static int STATS_KILL_COUNT_ENEMY_FlYING = 0;

    /// <summary>
    /// Display names of achievements posted since the last pop-up. PopUpPostedAchivements empties
    /// it, and so does ForceRepostAllAchievemnts.
    /// </summary>
    private static List<string> postedArchivementsNames = new List<string>();

    /// <summary>
    /// Progress that has been handed to Achievements.PostAchievement and is waiting for a reply,
    /// keyed by achievement id. The value pair is (percent 0-100, raw counter).
    /// </summary>
    private static Dictionary<string, KeyValuePair<float, int>> sentAchivements = new Dictionary<string, KeyValuePair<float, int>>();

    /// <summary>
    /// Progress waiting to be sent, keyed by id with the same (percent, counter) pair. Each new
    /// update for an id overwrites the older one.
    /// </summary>
    private static Dictionary<string, KeyValuePair<float, int>> cachedAchivements = new Dictionary<string, KeyValuePair<float, int>>();

    private static bool initialized = false;

    /// <summary>
    /// The callbacks are subscribed only once, so repeated calls do not fire OnSendSuccessfull or
    /// OnSendFailed more than once per reply. LoadAchFromPrefs still runs on every call.
    /// </summary>
    public static void InitAchManager()
    {
        if (!initialized)
        {
            // The message passed to these callbacks is used as the achievement id for looking up
            // sentAchivements and cachedAchivements.
            GameCenterManager.reportAchievementFailed += OnSendFailed;
            GameCenterManager.reportAchievementFinished += OnSendSuccessfull;
            sentAchivements = new Dictionary<string, KeyValuePair<float, int>>();
            cachedAchivements = new Dictionary<string, KeyValuePair<float, int>>();
            postedArchivementsNames = new List<string>();
            initialized = true;
        }

        LoadAchFromPrefs();
    }

    /// <summary>
    /// A confirmed send drops the id from both maps. Any newer cached progress for that id is
    /// discarded too.
    /// </summary>
    private static void OnSendSuccessfull(string message)
    {
        DebugMuffin.LogSelneren("SUCCESSFULL: " + message);
        if (sentAchivements.ContainsKey(message))
        {
            sentAchivements.Remove(message);
        }

        if (cachedAchivements.ContainsKey(message))
        {
            cachedAchivements.Remove(message);
        }
    }

    /// <summary>
    /// On failure, the sent progress goes back into the cache so the next SendCachedAchivements
    /// retries it. A newer cached value that already exists for the id wins over the failed one.
    /// </summary>
    private static void OnSendFailed(string message)
    {
        DebugMuffin.LogSelneren("FAILED: " + message);
        if (sentAchivements != null && sentAchivements.ContainsKey(message))
        {
            if (!cachedAchivements.ContainsKey(message))
            {
                cachedAchivements.Add(message, sentAchivements[message]);
            }

            sentAchivements.Remove(message);
        }
    }

    /// <summary>
    /// Runs the per-character and total kill checks for every character the controller holds.
    /// </summary>
    public static void UpdateCharacterStats(PlayerController aPc)
    {
        foreach (PlayerType character in aPc.characters)
        {
            AchCharacterKillCheck(character);
        }
    }

    /// <summary>
    /// Adds this run's kills for the character to a counter persisted under the achievement id. The
    /// achievement posts once the stored total reaches 100. Character types not listed in the
    /// switch leave both strings empty and are skipped.
    /// </summary>
    public static void AchCharacterKillCheck(PlayerType pt)
    {
        // The total-kill tiers are updated first, using the same partial count.
        AchTotalKillCount(pt.STATS_KILL_COUNT);
        int num = 0;
        string text = string.Empty;
        string text2 = string.Empty;
        switch (pt.PlayerCharacterType)
        {
            case PlayerType.CharacterType.Knight:
                text = "1196512";
                text2 = "Champion";
                break;
            case PlayerType.CharacterType.Mage:
                text = "1196522";
                text2 = "BattleMage";
                break;
            case PlayerType.CharacterType.Gnome:
                text = "1196532";
                text2 = "Home-made Shotgun";
                break;
            case PlayerType.CharacterType.Archer:
                text = "1196542";
                text2 = "Robbing Hood";
                break;
            case PlayerType.CharacterType.Cyclops:
                text = "1196552";
                text2 = "Killer Look";
                break;
            case PlayerType.CharacterType.NinjaKitty:
                text = "1196562";
                text2 = "NinjaStyle";
                break;
            case PlayerType.CharacterType.Dragon:
                text = "1196572";
                text2 = "Barbeque";
                break;
            case PlayerType.CharacterType.Monkey:
                text = "1196582";
                text2 = "Mad in the Jungle";
                break;
            case PlayerType.CharacterType.Unicorn:
                text = "1196592";
                text2 = "Candy Mountains";
                break;
            case PlayerType.CharacterType.Zombie:
                text = "1196602";
                text2 = "Candy Rivers";
                break;
            case PlayerType.CharacterType.Grizzly:
                text = "1196612";
                text2 = "The Chopper";
                break;
            case PlayerType.CharacterType.Bird:
                text = "1196622";
                text2 = "Mighty Eggs";
                break;
            case PlayerType.CharacterType.Frog:
                text = "1196632";
                text2 = "Swamp Thing";
                break;
            case PlayerType.CharacterType.RainbowMan:
                text = "1196642";
                text2 = "HappyLand";
                break;
            case PlayerType.CharacterType.Bull:
                text = "1196652";
                text2 = "El Toro";
                break;
            case PlayerType.CharacterType.PumpKing:
                text = "1290802";
                text2 = "Bowler";
                break;
            case PlayerType.CharacterType.Panda:
                text = "1322332";
                text2 = "Wrestlemania";
                break;
            case PlayerType.CharacterType.Yeti:
                text = "1397872";
                text2 = "Frosty";
                break;
        }

        // The counter only grows while the achievement is unposted. After posting, later kills no
        // longer reach this counter.
        if (text.Length > 0 && text2.Length > 0 && pt.STATS_KILL_COUNT > 0 && !PrefsWriter.GetValue(text + "_POSTED", false))
        {
            // The stored counter plus this run's kills. For example, 60 stored plus 45 new gives
            // 105, so the achievement posts.
            num = PrefsWriter.GetValue(text, 0) + pt.STATS_KILL_COUNT;
            if (num >= 100)
            {
                PostAchivement(text, text2, 100f, num);
                PrefsWriter.SetValue(text, num);
                PopUpPostedAchivements();
            }
            else
            {
                PrefsWriter.SetValue(text, num);
                // Percent is the counter scaled to 0-100. For example, 37 kills gives 37.
                CacheAchivement(text, Mathf.Clamp01((float)num / 100f) * 100f, num);
            }
        }
    }

    /// <summary>
    /// muffinCount is a running total, not a delta. Only the highest tier reached is posted by this
    /// call, and each lower unposted tier is cached at 100 percent. For example, 3500 posts Master
    /// Chef, caches Kitchen Helper at 100 and Hardcore Cook at 70.
    /// </summary>
    public static void AchTotalMuffinsCollected(int muffinCount)
    {
        string text = string.Empty;
        string text2 = string.Empty;
        if (muffinCount >= 1000 && muffinCount < 3000)
        {
            text = "1196762";
            text2 = "Kitchen Helper";
        }
        else if (muffinCount >= 3000 && muffinCount < 5000)
        {
            text = "1196772";
            text2 = "Master Chef";
        }
        else if (muffinCount >= 5000)
        {
            text = "1196782";
            text2 = "Hardcore Cook";
        }

        // Progress is cached for every unposted tier before posting. Posting then removes the
        // posted tier's own cache entry.
        if (!PrefsWriter.GetValue("1196762_POSTED", false))
        {
            CacheAchivement("1196762", Mathf.Clamp01((float)muffinCount / 1000f) * 100f, muffinCount);
        }

        if (!PrefsWriter.GetValue("1196772_POSTED", false))
        {
            CacheAchivement("1196772", Mathf.Clamp01((float)muffinCount / 3000f) * 100f, muffinCount);
        }

        if (!PrefsWriter.GetValue("1196782_POSTED", false))
        {
            CacheAchivement("1196782", Mathf.Clamp01((float)muffinCount / 5000f) * 100f, muffinCount);
        }

        if (text.Length > 0 && text2.Length > 0 && !PrefsWriter.GetValue(text + "_POSTED", false))
        {
            PostAchivement(text, text2, 100f, muffinCount);
            PopUpPostedAchivements();
        }
    }

    /// <summary>
    /// Only the levels listed here have a highscore achievement. Level 10 needs a score of 1000,
    /// and every other listed level needs 50. A highscore of 0 or below does nothing.
    /// </summary>
    public static void AchLevelHighscoreCheck(int lvlNr, int highscore)
    {
        string text = string.Empty;
        string text2 = string.Empty;
        switch (lvlNr)
        {
            case 3:
                text = "1196712";
                text2 = "Forest Ranger";
                break;
            case 8:
                text = "1430542";
                text2 = "Ho Ho Ho";
                break;
            case 4:
                text = "1295242";
                text2 = "Trick or Treat";
                break;
            case 5:
                text = "1196722";
                text2 = "Blowing in the Wind";
                break;
            case 6:
                text = "1196732";
                text2 = "Castle Crasher";
                break;
            case 7:
                text = "1196742";
                text2 = "Ghost Buster";
                break;
            case 10:
                text = "1430552";
                text2 = "Night Sky";
                break;
        }

        if (text.Length > 0 && text2.Length > 0 && !PrefsWriter.GetValue(text + "_POSTED", false) && highscore > 0)
        {
            if (lvlNr != 10)
            {
                if (highscore >= 50)
                {
                    PostAchivement(text, text2, 100f, highscore);
                    PopUpPostedAchivements();
                }
                else
                {
                    // For example, a highscore of 25 on a threshold of 50 caches 50 percent.
                    CacheAchivement(text, Mathf.Clamp01((float)highscore / 50f) * 100f, highscore);
                }
            }
            else if (highscore >= 1000)
            {
                PostAchivement(text, text2, 100f, highscore);
                PopUpPostedAchivements();
            }
            else
            {
                CacheAchivement(text, Mathf.Clamp01((float)highscore / 1000f) * 100f, highscore);
            }
        }
    }

    /// <summary>
    /// partialkillCount is added to the persisted ACH_TOTAL_KILL total. A value of zero or less
    /// changes nothing and persists nothing. Only the highest tier reached is posted, and lower
    /// unposted tiers are cached at their clamped percent.
    /// </summary>
    public static void AchTotalKillCount(int partialkillCount)
    {
        string text = string.Empty;
        string text2 = string.Empty;
        // The new total is computed here but written back only at the end of the method, after the
        // tiers have been checked against it.
        int num = PrefsWriter.GetValue("ACH_TOTAL_KILL", 0) + partialkillCount;
        if (partialkillCount > 0)
        {
            // The tiers are 2000, 3000 and 10000. For example, a total of 3500 posts The Big Hunt,
            // caches Weekend Hunter at 100 and Heavy Industry at 35.
            if (num >= 2000 && num < 3000)
            {
                text = "1196792";
                text2 = "Weekend Hunter";
            }
            else if (num >= 3000 && num < 10000)
            {
                text = "1196802";
                text2 = "The Big Hunt";
            }
            else if (num >= 10000)
            {
                text = "1196812";
                text2 = "Heavy Industry";
            }

            if (text.Length > 0 && text2.Length > 0 && !PrefsWriter.GetValue(text + "_POSTED", false))
            {
                PostAchivement(text, text2, 100f, num);
                PopUpPostedAchivements();
            }

            if (!PrefsWriter.GetValue("1196792_POSTED", false))
            {
                CacheAchivement("1196792", Mathf.Clamp01((float)num / 2000f) * 100f, num);
            }

            if (!PrefsWriter.GetValue("1196802_POSTED", false))
            {
                CacheAchivement("1196802", Mathf.Clamp01((float)num / 3000f) * 100f, num);
            }

            if (!PrefsWriter.GetValue("1196812_POSTED", false))
            {
                CacheAchivement("1196812", Mathf.Clamp01((float)num / 10000f) * 100f, num);
            }

            PrefsWriter.SetValue("ACH_TOTAL_KILL", num);
        }
    }

    /// <summary>
    /// A one-shot achievement with no counter, posted on the first call.
    /// </summary>
    public static void AchLavabossDead()
    {
        string text = "1196752";
        string name = "Lord of Destruction";
        if (!PrefsWriter.GetValue(text + "_POSTED", false))
        {
            PostAchivement(text, name, 0);
            PopUpPostedAchivements();
        }
    }

    /// <summary>
    /// Three independent counters, fed by the small, large and flying enemy death counts, with
    /// thresholds of 1000, 500 and 200. The pop-up is shown once at the end for whichever of them
    /// posted.
    /// </summary>
    public static void AchKillSpecificEnemy()
    {
        int num = 0;
        string text = "1196822";
        string name = "Serial Killer";
        if (!PrefsWriter.GetValue(text + "_POSTED", false) && STATS_DEAD_COUNT_ENEMY_SMALL > 0)
        {
            num = PrefsWriter.GetValue(text, 0) + STATS_DEAD_COUNT_ENEMY_SMALL;
            if (num >= 1000)
            {
                // The counter is stored under the achievement id even after posting, so it stays
                // available to ForceRepostAllAchievemnts.
                PostAchivement(text, name, num);
                PrefsWriter.SetValue(text, num);
            }
            else
            {
                PrefsWriter.SetValue(text, num);
                CacheAchivement(text, Mathf.Clamp01((float)num / 1000f) * 100f, num);
            }
        }

        num = 0;
        text = "1196842";
        name = "Bloody Mary";
        if (!PrefsWriter.GetValue(text + "_POSTED", false) && STATS_DEAD_COUNT_ENEMY_LARGE > 0)
        {
            num = PrefsWriter.GetValue(text, 0) + STATS_DEAD_COUNT_ENEMY_LARGE;
            if (num >= 500)
            {
                PostAchivement(text, name, num);
                PrefsWriter.SetValue(text, num);
            }
            else
            {
                PrefsWriter.SetValue(text, num);
                CacheAchivement(text, Mathf.Clamp01((float)num / 500f) * 100f, num);
            }
        }

        num = 0;
        text = "1196832";
        name = "Airstrike";
        if (!PrefsWriter.GetValue(text + "_POSTED", false) && STATS_DEAD_COUNT_ENEMY_FLYING > 0)
        {
            num = PrefsWriter.GetValue(text, 0) + STATS_DEAD_COUNT_ENEMY_FLYING;
            if (num >= 200)
            {
                PostAchivement(text, name, num);
                PrefsWriter.SetValue(text, num);
            }
            else
            {
                PrefsWriter.SetValue(text, num);
                CacheAchivement(text, Mathf.Clamp01((float)num / 200f) * 100f, num);
            }
        }

        PopUpPostedAchivements();
    }

    public static void AchPrestigeCheck()
    {
        string text = "1196882";
        string name = "Dynasty";
        if (!PrefsWriter.GetValue(text + "_POSTED", false))
        {
            PostAchivement(text, name, 0);
            PopUpPostedAchivements();
        }
    }

    /// <summary>
    /// The threshold is player level 40. The display name here is the id string itself, so that is
    /// what the pop-up and analytics show.
    /// </summary>
    public static void AchPlayerLvlNrCheck(int currentPlayerLevel)
    {
        string text = "1196872";
        string name = "1196872";
        if (!PrefsWriter.GetValue(text + "_POSTED", false))
        {
            if (currentPlayerLevel >= 40)
            {
                DebugMuffin.LogSelneren("Plevel: " + currentPlayerLevel);
                PostAchivement(text, name, currentPlayerLevel);
                PopUpPostedAchivements();
            }
            else
            {
                CacheAchivement(text, Mathf.Clamp01((float)currentPlayerLevel / 40f) * 100f, currentPlayerLevel);
            }
        }
    }

    /// <summary>
    /// Posts only when every character type from 0 to 18, other than Health, PerkSlots and Unknown,
    /// has the stored value 2 under the current PlayerMode. The first character without it stops
    /// the check.
    /// </summary>
    public static void AchCheckFullHouse(ObjectPool<CharacterCard> characterUpgradeMenus)
    {
        string text = "1196862";
        string name = "Full House";
        if (!PrefsWriter.GetValue(text + "_POSTED", false))
        {
            bool flag = true;
            int valueCS = PrefsWriter.GetValueCS("PlayerMode", 0);
            // The upper bound 18 is tied to the current CharacterType enum layout. New character
            // types would need this bound changed.
            for (int i = 0; i <= 18; i++)
            {
                PlayerType.CharacterType characterType = (PlayerType.CharacterType)i;
                if (!characterType.Equals(PlayerType.CharacterType.Health) && !characterType.Equals(PlayerType.CharacterType.PerkSlots) && !characterType.Equals(PlayerType.CharacterType.Unknown) && PrefsWriter.GetValueCSPM(characterType.ToString(), 0, valueCS) != 2)
                {
                    flag = false;
                    break;
                }
            }

            if (flag)
            {
                PostAchivement(text, name, 0);
                PopUpPostedAchivements();
            }
        }
    }

    /// <summary>
    /// Accumulates deadCountL into a counter persisted under the id, and posts at 100.
    /// </summary>
    public static void AchFeltInFireCheck(int deadCountL)
    {
        string text = "1196892";
        string name = "Consolation Prize";
        if (!PrefsWriter.GetValue(text + "_POSTED", false) && deadCountL > 0)
        {
            int num = PrefsWriter.GetValue(text, 0) + deadCountL;
            if (num >= 100)
            {
                PostAchivement(text, name, 100f, num);
                PrefsWriter.SetValue(text, num);
                PopUpPostedAchivements();
            }
            else
            {
                PrefsWriter.SetValue(text, num);
                CacheAchivement(text, Mathf.Clamp01((float)num / 100f) * 100f, num);
            }
        }
    }

    /// <summary>
    /// Accumulates p into a counter persisted under the id, and posts at 100.
    /// </summary>
    public static void AchMonsterHopperKillCheck(int p)
    {
        string text = "1196662";
        string name = "It's a me";
        if (!PrefsWriter.GetValue(text + "_POSTED", false) && p > 0)
        {
            int num = PrefsWriter.GetValue(text, 0) + p;
            if (num >= 100)
            {
                PostAchivement(text, name, 100f, num);
                PrefsWriter.SetValue(text, num);
                PopUpPostedAchivements();
            }
            else
            {
                PrefsWriter.SetValue(text, num);
                CacheAchivement(text, Mathf.Clamp01((float)num / 100f) * 100f, num);
            }
        }
    }

    /// <summary>
    /// "In one" checks compare a single event's kill count with a threshold. Nothing is accumulated
    /// and no progress is cached. This one needs 5 kills.
    /// </summary>
    internal static void AchBlackHoleKillsInOneCheck(int kills)
    {
        string text = "1196672";
        string name = "Other Realm";
        if (!PrefsWriter.GetValue(text + "_POSTED", false) && kills >= 5)
        {
            PostAchivement(text, name, 100f, kills);
            PopUpPostedAchivements();
        }
    }

    /// <summary>
    /// Needs 6 kills in one event.
    /// </summary>
    internal static void AchPumpkinKillsInOneCheck(int kills)
    {
        string text = "1290812";
        string name = "Rollin";
        if (!PrefsWriter.GetValue(text + "_POSTED", false) && kills >= 6)
        {
            PostAchivement(text, name, kills);
            PopUpPostedAchivements();
        }
    }

    /// <summary>
    /// Needs 4 kills in one event.
    /// </summary>
    public static void AchTongueKillInOneCheck(int kills)
    {
        string text = "1196682";
        string name = "Quad Prey";
        if (!PrefsWriter.GetValue(text + "_POSTED", false) && kills >= 4)
        {
            PostAchivement(text, name, 100f, kills);
            PopUpPostedAchivements();
        }
    }

    /// <summary>
    /// Needs 5 kills in one event.
    /// </summary>
    public static void AchPoopKillInOneCheck(int kills)
    {
        string text = "1196692";
        string name = "Stinky Business";
        if (!PrefsWriter.GetValue(text + "_POSTED", false) && kills >= 5)
        {
            PostAchivement(text, name, 100f, kills);
            PopUpPostedAchivements();
        }
    }

    /// <summary>
    /// Needs 10 kills in one event.
    /// </summary>
    public static void AchNukeKillInOne(int kills)
    {
        string text = "1196702";
        string name = "Pyrotechnics";
        if (!PrefsWriter.GetValue(text + "_POSTED", false) && kills >= 10)
        {
            PostAchivement(text, name, 100f, kills);
            PopUpPostedAchivements();
        }
    }

    /// <summary>
    /// Needs 10 muffins gathered, checked against the value passed in. No progress is cached.
    /// </summary>
    public static void AchMuffinsWihoutKillsCheck(int muffinsGathered)
    {
        string text = "1196912";
        string name = "Flawless Victory";
        if (!PrefsWriter.GetValue(text + "_POSTED", false) && muffinsGathered >= 10)
        {
            PostAchivement(text, name, 100f, muffinsGathered);
            PopUpPostedAchivements();
        }
    }

    /// <summary>
    /// Jumps accumulate under the id. The counter is saved before posting, and the post happens at
    /// 500.
    /// </summary>
    public static void AchDoubleJumpCountCheck(int jumps)
    {
        string text = "1196932";
        string name = "JackRabbit";
        if (!PrefsWriter.GetValue(text + "_POSTED", false) && jumps > 0)
        {
            int num = PrefsWriter.GetValue(text, 0) + jumps;
            if (num >= 500)
            {
                PrefsWriter.SetValue(text, num);
                PostAchivement(text, name, 100f, num);
                PopUpPostedAchivements();
            }
            else
            {
                PrefsWriter.SetValue(text, num);
                CacheAchivement(text, Mathf.Clamp01((float)num / 500f) * 100f, num);
            }
        }
    }

    public static void AchDropPoopCheck()
    {
        string text = "1196902";
        string name = "Death from Above";
        if (!PrefsWriter.GetValue(text + "_POSTED", false))
        {
            PostAchivement(text, name, 0);
            PopUpPostedAchivements();
        }
    }

    /// <summary>
    /// The counter is stored under the key "0" and posts at 10 wins. No percent is cached, so
    /// partial progress is never reported. AchConsecutiveVersusCheckReset sets it back to 0.
    /// </summary>
    public static void AchConsecutiveVersusCheck(int wins)
    {
        string text = "0";
        string name = "Hard to Kill";
        if (!PrefsWriter.GetValue(text + "_POSTED", false))
        {
            int num = PrefsWriter.GetValue(text, 0) + wins;
            if (num >= 10)
            {
                PostAchivement(text, name, num);
                PrefsWriter.SetValue(text, num);
                PopUpPostedAchivements();
            }
            else
            {
                PrefsWriter.SetValue(text, num);
            }
        }
    }

    /// <summary>
    /// The running win total is always persisted and returned, even after the achievement has
    /// posted, so callers can use it as a plain statistic.
    /// </summary>
    public static int AchTotalVersusCheck(int wins)
    {
        string text = "1196852";
        string name = "King of the Hill";
        int num = PrefsWriter.GetValue(text, 0) + wins;
        PrefsWriter.SetValue(text, num);
        if (!PrefsWriter.GetValue(text + "_POSTED", false))
        {
            if (num >= 100)
            {
                PostAchivement(text, name, num);
                PrefsWriter.SetValue(text, num);
                PopUpPostedAchivements();
            }
            else
            {
                PrefsWriter.SetValue(text, num);
                CacheAchivement(text, Mathf.Clamp01((float)num / 100f) * 100f, num);
            }
        }

        return num;
    }

    /// <summary>
    /// The counter is stored under the key "5" and posts at 300 plays.
    /// </summary>
    public static void AchTotalOnlineCheck(int plays)
    {
        string text = "5";
        string name = "Mercenary";
        if (!PrefsWriter.GetValue(text + "_POSTED", false))
        {
            int num = PrefsWriter.GetValue(text, 0) + plays;
            if (num >= 300)
            {
                PostAchivement(text, name, num);
                PopUpPostedAchivements();
                PrefsWriter.SetValue(text, num);
            }
            else
            {
                PrefsWriter.SetValue(text, num);
                CacheAchivement(text, Mathf.Clamp01((float)num / 300f) * 100f, num);
            }
        }
    }

    public static void AchFirstMuffinVersusCheck()
    {
        string text = "1196922";
        string name = "First Blood";
        if (!PrefsWriter.GetValue(text + "_POSTED", false))
        {
            PostAchivement(text, name, 0);
            PopUpPostedAchivements();
        }
    }

    /// <summary>
    /// Clears the consecutive-win counter used by AchConsecutiveVersusCheck.
    /// </summary>
    public static void AchConsecutiveVersusCheckReset()
    {
        PrefsWriter.SetValue("0", 0);
    }

    /// <summary>
    /// Sends every cached entry above 1 percent and moves it into sentAchivements to wait for a
    /// reply. The whole cache is then cleared, so entries at 1 percent or below are dropped, not
    /// kept for later.
    /// </summary>
    public static void SendCachedAchivements()
    {
        foreach (KeyValuePair<string, KeyValuePair<float, int>> cachedAchivement in cachedAchivements)
        {
            // A percent of 1 or less, including 0, is not reported.
            if (!(cachedAchivement.Value.Key > 1f))
            {
                continue;
            }

            Achievements.PostAchievement(cachedAchivement.Key, cachedAchivement.Value.Key, cachedAchivement.Value.Value);
            if (sentAchivements.ContainsKey(cachedAchivement.Key))
            {
                sentAchivements[cachedAchivement.Key] = cachedAchivement.Value;
            }
            else
            {
                sentAchivements.Add(cachedAchivement.Key, cachedAchivement.Value);
            }
        }

        cachedAchivements.Clear();
    }

    /// <summary>
    /// Keeps only the latest progress per id. The map is recreated if it is null.
    /// </summary>
    private static void CacheAchivement(string id, float percent, int counter)
    {
        if (cachedAchivements == null)
        {
            cachedAchivements = new Dictionary<string, KeyValuePair<float, int>>();
        }

        KeyValuePair<float, int> keyValuePair = new KeyValuePair<float, int>(percent, counter);
        if (cachedAchivements.ContainsKey(id))
        {
            cachedAchivements[id] = keyValuePair;
        }
        else
        {
            cachedAchivements.Add(id, keyValuePair);
        }
    }

    /// <summary>
    /// Reports the post to the service, queues the name for the next pop-up, sets the persisted
    /// _POSTED flag and drops any cached progress for the id. The flag is set straight away, not on
    /// success, so a failed post is retried only through the sent/cache path.
    /// </summary>
    private static void PostAchivement(string id, string name, float percent, int counter)
    {
        if (postedArchivementsNames == null)
        {
            postedArchivementsNames = new List<string>();
        }

        if (sentAchivements == null)
        {
            sentAchivements = new Dictionary<string, KeyValuePair<float, int>>();
        }

        // The send happens before the flag is written. Callers check the flag beforehand, and that
        // check is what prevents duplicates.
        Achievements.PostAchievement(id, percent, counter);
        sentAchivements[id] = new KeyValuePair<float, int>(percent, counter);
        postedArchivementsNames.Add(name);
        PrefsWriter.SetValue(id + "_POSTED", true);
        if (cachedAchivements.ContainsKey(id))
        {
            cachedAchivements.Remove(id);
        }

        PostToGAnalytics(name);
    }

    /// <summary>
    /// Overload that always reports 100 percent.
    /// </summary>
    private static void PostAchivement(string id, string name, int counter)
    {
        PostAchivement(id, name, 100f, counter);
    }

    private static void PostToGAnalytics(string name)
    {
        Analytics.logPageView("ACHIVEMENT", name);
    }

    /// <summary>
    /// Pop-ups are shown only when GConst.Use3rdPartyAppStores is false. When it is true, the names
    /// are neither shown nor cleared here.
    /// </summary>
    private static void PopUpPostedAchivements()
    {
        if (!GConst.Use3rdPartyAppStores)
        {
            foreach (string postedArchivementsName in postedArchivementsNames)
            {
                GamePlayController.Instance.popUpSystem.AddAchivementMessage(Language.Instance.GetText("ACHIVEMENT_UNLOCKED") + "\n" + postedArchivementsName);
            }

            GamePlayController.Instance.popUpSystem.ShowAllAchievementMessages();
            postedArchivementsNames.Clear();
        }
    }

    public static void SaveCachedToPrefs()
    {
    }

    private static void LoadAchFromPrefs()
    {
    }

    /// <summary>
    /// An instance method that re-posts every counter-based achievement whose stored value meets
    /// its threshold. It does not check the _POSTED flags. It clears the pop-up queue at the end,
    /// so re-posts never show pop-ups.
    /// </summary>
    public void ForceRepostAllAchievemnts()
    {
        string id = "1196512";
        string name = "Champion";
        int value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1196522";
        name = "BattleMage";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1196532";
        name = "Home-made Shotgun";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1196542";
        name = "Robbing Hood";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1196552";
        name = "Killer Look";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1196562";
        name = "NinjaStyle";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1196572";
        name = "Barbeque";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1196582";
        name = "Mad in the Jungle";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1196592";
        name = "Candy Mountains";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1196602";
        name = "Candy Rivers";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1196612";
        name = "The Chopper";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1196622";
        name = "Mighty Eggs";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1196632";
        name = "Swamp Thing";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1196642";
        name = "HappyLand";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1196652";
        name = "El Toro";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1290802";
        name = "Bowler";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1322332";
        name = "Wrestlemania";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = "1397872";
        name = "Frosty";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        // The muffin tiers read TOTAL_COUNT through GetValueCSPM rather than a plain prefs key.
        int valueCSPM = PrefsWriter.GetValueCSPM("TOTAL_COUNT", 0);
        id = "1196762";
        name = "Kitchen Helper";
        if (valueCSPM >= 1000)
        {
            PostAchivement(id, name, valueCSPM);
        }

        id = "1196772";
        name = "Master Chef";
        if (valueCSPM >= 3000)
        {
            PostAchivement(id, name, valueCSPM);
        }

        id = "1196782";
        name = "Hardcore Cook";
        if (valueCSPM >= 5000)
        {
            PostAchivement(id, name, valueCSPM);
        }

        value = PrefsWriter.GetValue("ACH_TOTAL_KILL", 0);
        id = "1196792";
        name = "Weekend Hunter";
        if (value >= 2000)
        {
            PostAchivement(id, name, value);
        }

        id = "1196802";
        name = "The Big Hunt";
        if (value >= 3000)
        {
            PostAchivement(id, name, value);
        }

        id = "1196812";
        name = "Heavy Industry";
        if (value >= 10000)
        {
            PostAchivement(id, name, value);
        }

        id = "1196882";
        name = "Dynasty";
        if (PrefsWriter.GetValueCS("PrestigeMode", 0) > 0)
        {
            PostAchivement(id, name, PrefsWriter.GetValueCS("PrestigeMode", 0));
        }

        id = "1196822";
        name = "Serial Killer";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 1000)
        {
            PostAchivement(id, name, value);
        }

        id = "1196842";
        name = "Bloody Mary";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 500)
        {
            PostAchivement(id, name, value);
        }

        id = "1196832";
        name = "Airstrike";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 200)
        {
            PostAchivement(id, name, value);
        }

        id = "1196752";
        name = "Lord of Destruction";
        if (PrefsWriter.GetValueCS("R.I.P.", false))
        {
            PostAchivement(id, name, 1);
        }

        id = "1196872";
        name = "1196872";
        if (PrefsWriter.GetValueCSPM("PLAYER_LEVEL", 0) >= 40)
        {
            PostAchivement(id, name, PrefsWriter.GetValueCSPM("PLAYER_LEVEL", 0));
        }

        id = "1196932";
        name = "JackRabbit";
        int value2 = PrefsWriter.GetValue(id, 0);
        if (value2 >= 500)
        {
            PostAchivement(id, name, value2);
        }

        postedArchivementsNames.Clear();
    }

    /// <summary>
    /// Maps the loaded level (shifted down by one) to monster type indices for the small, large and
    /// flying slots. An index of -1 means that slot is skipped. Levels not listed update no tips
    /// but still reset the counters.
    /// </summary>
    public static void EnemyLoadingTipsUpdate()
    {
        int monstersS = -1;
        int monstersL = -1;
        int monstersF = -1;
        switch (GamePlayController.Instance.LEVEL_ACTUALLY_LOADED - 1)
        {
            case 1:
                monstersS = 0;
                monstersL = 1;
                break;
            case 2:
                monstersS = 2;
                monstersL = 3;
                break;
            case 3:
                monstersS = 5;
                monstersL = 6;
                break;
            case 4:
                monstersS = 9;
                monstersL = 7;
                monstersF = 8;
                break;
            case 5:
                monstersS = 10;
                monstersF = 4;
                break;
            case 6:
                monstersL = 11;
                monstersF = 12;
                break;
        }

        WriteTipsToPrefs(monstersS, monstersL, monstersF);
    }

    /// <summary>
    /// KilledBy stores non-angry deaths, meaning total deaths minus angry deaths. For example, 7
    /// deaths including 2 angry add 5 to KilledBy and 2 to DyingWithAnger.
    /// </summary>
    private static void WriteTipsToPrefs(int monstersS, int monstersL, int monstersF)
    {
        if (monstersS != -1)
        {
            int valueCSPM = PrefsWriter.GetValueCSPM("KilledBy_" + (MonsterType)monstersS, 0);
            int valueCSPM2 = PrefsWriter.GetValueCSPM("DyingWithAnger_" + (MonsterType)monstersS, 0);
            int valueCSPM3 = PrefsWriter.GetValueCSPM("OwnedIt_" + (MonsterType)monstersS, 0);
            PrefsWriter.SetValueCSPM("KilledBy_" + (MonsterType)monstersS, valueCSPM + STATS_DEAD_COUNT_ENEMY_SMALL - STATS_DEAD_COUNT_ENEMY_SMALL_ANGRY);
            PrefsWriter.SetValueCSPM("DyingWithAnger_" + (MonsterType)monstersS, valueCSPM2 + STATS_DEAD_COUNT_ENEMY_SMALL_ANGRY);
            PrefsWriter.SetValueCSPM("OwnedIt_" + (MonsterType)monstersS, valueCSPM3 + STATS_KILL_COUNT_ENEMY_SMALL);
        }

        if (monstersL != -1)
        {
            int valueCSPM4 = PrefsWriter.GetValueCSPM("KilledBy_" + (MonsterType)monstersL, 0);
            int valueCSPM5 = PrefsWriter.GetValueCSPM("DyingWithAnger_" + (MonsterType)monstersL, 0);
            int valueCSPM6 = PrefsWriter.GetValueCSPM("OwnedIt_" + (MonsterType)monstersL, 0);
            PrefsWriter.SetValueCSPM("KilledBy_" + (MonsterType)monstersL, valueCSPM4 + STATS_DEAD_COUNT_ENEMY_LARGE - STATS_DEAD_COUNT_ENEMY_LARGE_ANGRY);
            PrefsWriter.SetValueCSPM("DyingWithAnger_" + (MonsterType)monstersL, valueCSPM5 + STATS_DEAD_COUNT_ENEMY_LARGE_ANGRY);
            PrefsWriter.SetValueCSPM("OwnedIt_" + (MonsterType)monstersL, valueCSPM6 + STATS_KILL_COUNT_ENEMY_LARGE);
        }

        if (monstersF != -1)
        {
            int valueCSPM7 = PrefsWriter.GetValueCSPM("KilledBy_" + (MonsterType)monstersF, 0);
            int valueCSPM8 = PrefsWriter.GetValueCSPM("DyingWithAnger_" + (MonsterType)monstersF, 0);
            int valueCSPM9 = PrefsWriter.GetValueCSPM("OwnedIt_" + (MonsterType)monstersF, 0);
            PrefsWriter.SetValueCSPM("KilledBy_" + (MonsterType)monstersF, valueCSPM7 + STATS_DEAD_COUNT_ENEMY_FLYING - STATS_DEAD_COUNT_ENEMY_FLYING_ANGRY);
            PrefsWriter.SetValueCSPM("DyingWithAnger_" + (MonsterType)monstersF, valueCSPM8 + STATS_DEAD_COUNT_ENEMY_FLYING_ANGRY);
            PrefsWriter.SetValueCSPM("OwnedIt_" + (MonsterType)monstersF, valueCSPM9 + STATS_KILL_COUNT_ENEMY_FlYING);
        }

        // The reset runs even when all three slots are -1, so that session's angry and kill counts
        // are lost.
        STATS_DEAD_COUNT_ENEMY_SMALL_ANGRY = 0;
        STATS_DEAD_COUNT_ENEMY_LARGE_ANGRY = 0;
        STATS_DEAD_COUNT_ENEMY_FLYING_ANGRY = 0;
        STATS_KILL_COUNT_ENEMY_SMALL = 0;
        STATS_KILL_COUNT_ENEMY_LARGE = 0;
        STATS_KILL_COUNT_ENEMY_FlYING = 0;
    }

    /// <summary>
    /// Adds one death for the character. GConst.CHARACTER_NAMES is indexed by the CharacterType
    /// value.
    /// </summary>
    public static void PlayerDeadLoadingTipsUpdate(PlayerType pt)
    {
        int valueCSPM = PrefsWriter.GetValueCSPM("deadManWalking_" + GConst.CHARACTER_NAMES[(int)pt.PlayerCharacterType], 0);
        PrefsWriter.SetValueCSPM("deadManWalking_" + GConst.CHARACTER_NAMES[(int)pt.PlayerCharacterType], valueCSPM + 1);
    }

    public static void PlayerUsedLoadingTipsUpdate(PlayerType pt)
    {
        int valueCSPM = PrefsWriter.GetValueCSPM("UserUsed_" + GConst.CHARACTER_NAMES[(int)pt.PlayerCharacterType], 0);
        PrefsWriter.SetValueCSPM("UserUsed_" + GConst.CHARACTER_NAMES[(int)pt.PlayerCharacterType], valueCSPM + 1);
    }

    /// <summary>
    /// Adds the character's kill count to the tip total, so calling it twice for one run counts
    /// those kills twice.
    /// </summary>
    public static void PlayerKillLoadingTipsUpdate(PlayerType pt)
    {
        int valueCSPM = PrefsWriter.GetValueCSPM("KillerOnTheRoad_" + GConst.CHARACTER_NAMES[(int)pt.PlayerCharacterType], 0);
        PrefsWriter.SetValueCSPM("KillerOnTheRoad_" + GConst.CHARACTER_NAMES[(int)pt.PlayerCharacterType], valueCSPM + pt.STATS_KILL_COUNT);
    }
}
