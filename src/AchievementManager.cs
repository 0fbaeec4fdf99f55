/*
 * Tracks game progress toward platform achievements and stores the counters behind them. Each Ach*
 * check reads a running total from PrefsWriter and adds the new amount. It then either posts the
 * achievement through PostAchivement once a threshold is met, or stores partial progress with
 * CacheAchivement. Posted entries sit in sentAchivements until a GameCenterManager callback,
 * registered in InitAchManager, clears them on success or moves them into cachedAchivements on
 * failure; SendCachedAchivements later pushes that cache out. Names of newly posted achievements
 * queue up until PopUpPostedAchivements shows them, and a separate group of methods keeps
 * per-level monster and per-character statistics in prefs for loading tips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager
{
    /// <summary>
    /// Per-run enemy counters written from outside this class. The plain dead counts feed
    /// AchKillSpecificEnemy. Together with the _ANGRY counts they also feed WriteTipsToPrefs, which
    /// subtracts the angry share to get the ordinary deaths.
    /// </summary>
    public static int STATS_DEAD_COUNT_ENEMY_SMALL = 0;

    public static int STATS_DEAD_COUNT_ENEMY_LARGE = 0;

    public static int STATS_DEAD_COUNT_ENEMY_FLYING = 0;

    public static int STATS_DEAD_COUNT_ENEMY_SMALL_ANGRY = 0;

    public static int STATS_DEAD_COUNT_ENEMY_LARGE_ANGRY = 0;

    public static int STATS_DEAD_COUNT_ENEMY_FLYING_ANGRY = 0;

    /// <summary>
    /// Enemy kill counts per size class; WriteTipsToPrefs adds them to the OwnedIt_ tip keys and
    /// sets them back to zero.
    /// </summary>
    public static int STATS_KILL_COUNT_ENEMY_SMALL = 0;

    public static int STATS_KILL_COUNT_ENEMY_LARGE = 0;

    public static int STATS_KILL_COUNT_ENEMY_FlYING = 0;

    /// <summary>
    /// Display names of achievements posted since the last popup. PostAchivement appends to it;
    /// PopUpPostedAchivements or ForceRepostAllAchievemnts empties it.
    /// </summary>
    private static List<string> postedArchivementsNames = new List<string>();

    /// <summary>
    /// Maps an achievement id to the (percent, counter) pair that was sent and is still waiting for
    /// a send result. The failure callback uses this pair to put the progress back into the cache.
    /// </summary>
    private static Dictionary<string, KeyValuePair<float, int>> sentAchivements = new Dictionary<string, KeyValuePair<float, int>>();

    /// <summary>
    /// Partial progress by id that has not been sent yet. Later writes for the same id overwrite
    /// earlier ones, so only the newest percent and counter remain until SendCachedAchivements
    /// flushes the map.
    /// </summary>
    private static Dictionary<string, KeyValuePair<float, int>> cachedAchivements = new Dictionary<string, KeyValuePair<float, int>>();

    /// <summary>
    /// Guards the one-time event subscription so that repeated InitAchManager calls do not attach
    /// the handlers again.
    /// </summary>
    private static bool initialized = false;

    public static void InitAchManager()
    {
        // Subscribing twice would run each handler twice per result. The guard also means the
        // three collections are recreated only on the first call, so later calls keep any pending
        // entries.
        if (!initialized)
        {
            GameCenterManager.reportAchievementFailed += OnSendFailed;
            GameCenterManager.reportAchievementFinished += OnSendSuccessfull;
            sentAchivements = new Dictionary<string, KeyValuePair<float, int>>();
            cachedAchivements = new Dictionary<string, KeyValuePair<float, int>>();
            postedArchivementsNames = new List<string>();
            initialized = true;
        }

        LoadAchFromPrefs();
    }

    private static void OnSendSuccessfull(string message)
    {
        DebugMuffin.LogSelneren("SUCCESSFULL: " + message);
        // The message is used as the achievement id key. A success ends tracking for that id in
        // both maps, so a stale cached copy is not sent again.
        if (sentAchivements.ContainsKey(message))
        {
            sentAchivements.Remove(message);
        }

        if (cachedAchivements.ContainsKey(message))
        {
            cachedAchivements.Remove(message);
        }
    }

    private static void OnSendFailed(string message)
    {
        DebugMuffin.LogSelneren("FAILED: " + message);
        // Only ids that PostAchivement or SendCachedAchivements put into sentAchivements can be
        // recovered here. An existing cache entry for the id is kept rather than overwritten by
        // the sent pair.
        if (sentAchivements != null && sentAchivements.ContainsKey(message))
        {
            if (!cachedAchivements.ContainsKey(message))
            {
                cachedAchivements.Add(message, sentAchivements[message]);
            }

            sentAchivements.Remove(message);
        }
    }

    public static void UpdateCharacterStats(PlayerController aPc)
    {
        // Runs the per-character kill check for each character of the controller. Each call also
        // adds that character's kills to the overall total through AchTotalKillCount.
        foreach (PlayerType character in aPc.characters)
        {
            AchCharacterKillCheck(character);
        }
    }

    public static void AchCharacterKillCheck(PlayerType pt)
    {
        // The overall kill total is updated first and independently of the per-character branch
        // below, so characters with no case in the switch still count toward it.
        AchTotalKillCount(pt.STATS_KILL_COUNT);
        int killCount = 0;
        string id = string.Empty;
        string name = string.Empty;
        // Maps the character type to its per-character achievement id and display name. Types with
        // no case leave both strings empty, and the guard below then skips the per-character
        // counter.
        switch (pt.PlayerCharacterType)
        {
            case PlayerType.CharacterType.Knight:
                id = Achievements.ID_KILL_NR_KNIGHT;
                name = "Champion";
                break;
            case PlayerType.CharacterType.Mage:
                id = Achievements.ID_KILL_NR_MAGE;
                name = "BattleMage";
                break;
            case PlayerType.CharacterType.Gnome:
                id = Achievements.ID_KILL_NR_GNOME;
                name = "Home-made Shotgun";
                break;
            case PlayerType.CharacterType.Archer:
                id = Achievements.ID_KILL_NR_ARCHER;
                name = "Robbing Hood";
                break;
            case PlayerType.CharacterType.Cyclops:
                id = Achievements.ID_KILL_NR_CYCLOPS;
                name = "Killer Look";
                break;
            case PlayerType.CharacterType.NinjaKitty:
                id = Achievements.ID_KILL_NR_NINJAKITTY;
                name = "NinjaStyle";
                break;
            case PlayerType.CharacterType.Dragon:
                id = Achievements.ID_KILL_NR_DRAGON;
                name = "Barbeque";
                break;
            case PlayerType.CharacterType.Monkey:
                id = Achievements.ID_KILL_NR_MONKEY;
                name = "Mad in the Jungle";
                break;
            case PlayerType.CharacterType.Unicorn:
                id = Achievements.ID_KILL_NR_UNICORN;
                name = "Candy Mountains";
                break;
            case PlayerType.CharacterType.Zombie:
                id = Achievements.ID_KILL_NR_ZOMBIE;
                name = "Candy Rivers";
                break;
            case PlayerType.CharacterType.Grizzly:
                id = Achievements.ID_KILL_NR_GRIZZLY;
                name = "The Chopper";
                break;
            case PlayerType.CharacterType.Bird:
                id = Achievements.ID_KILL_NR_BIRD;
                name = "Mighty Eggs";
                break;
            case PlayerType.CharacterType.Frog:
                id = Achievements.ID_KILL_NR_FROG;
                name = "Swamp Thing";
                break;
            case PlayerType.CharacterType.RainbowMan:
                id = Achievements.ID_KILL_NR_RAINBOWMAN;
                name = "HappyLand";
                break;
            case PlayerType.CharacterType.Bull:
                id = Achievements.ID_KILL_NR_BULL;
                name = "El Toro";
                break;
            case PlayerType.CharacterType.PumpKing:
                id = Achievements.ID_KILL_NR_PUMPKING;
                name = "Bowler";
                break;
            case PlayerType.CharacterType.Panda:
                id = Achievements.ID_KILL_NR_PANDA;
                name = "Wrestlemania";
                break;
            case PlayerType.CharacterType.Yeti:
                id = Achievements.ID_FREEZE_NR_YETI;
                name = "Frosty";
                break;
        }

        // Once the _POSTED flag is set, the stored per-character counter stops growing. A kill
        // count of zero skips the prefs write entirely.
        if (id.Length > 0 && name.Length > 0 && pt.STATS_KILL_COUNT > 0 && !PrefsWriter.GetValue(id + "_POSTED", false))
        {
            // The running total is the value stored under the id plus this character's kills.
            // Example: stored 80 plus 25 new kills gives 105, which posts at 100 percent and
            // stores 105.
            killCount = PrefsWriter.GetValue(id, 0) + pt.STATS_KILL_COUNT;
            if (killCount >= 100)
            {
                PostAchivement(id, name, 100f, killCount);
                PrefsWriter.SetValue(id, killCount);
                PopUpPostedAchivements();
            }
            else
            {
                PrefsWriter.SetValue(id, killCount);
                // Below the threshold, the percent is killCount / 100, clamped to 0..1 and scaled
                // to 0..100; 37 kills cache 37 percent.
                CacheAchivement(id, Mathf.Clamp01(killCount / 100f) * 100f, killCount);
            }
        }
    }

    public static void AchTotalMuffinsCollected(int muffinCount)
    {
        string id = string.Empty;
        string name = string.Empty;
        // Picks the single tier whose range holds the count: 1000 to 2999 is tier 1, 3000 to 4999
        // is tier 2, and 5000 and up is tier 3. Below 1000 no tier is chosen.
        if (muffinCount >= 1000 && muffinCount < 3000)
        {
            id = Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L1;
            name = "Kitchen Helper";
        }
        else if (muffinCount >= 3000 && muffinCount < 5000)
        {
            id = Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L2;
            name = "Master Chef";
        }
        else if (muffinCount >= 5000)
        {
            id = Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L3;
            name = "Hardcore Cook";
        }

        // Every unposted tier gets cached progress on each call, each measured against its own
        // threshold. Example: 3500 muffins caches tier 1 at 100, tier 2 at 100 (3500 / 3000 clamps
        // to 1) and tier 3 at 70.
        if (!PrefsWriter.GetValue(Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L1 + "_POSTED", false))
        {
            CacheAchivement(Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L1, Mathf.Clamp01(muffinCount / 1000f) * 100f, muffinCount);
        }

        if (!PrefsWriter.GetValue(Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L2 + "_POSTED", false))
        {
            CacheAchivement(Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L2, Mathf.Clamp01(muffinCount / 3000f) * 100f, muffinCount);
        }

        if (!PrefsWriter.GetValue(Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L3 + "_POSTED", false))
        {
            CacheAchivement(Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L3, Mathf.Clamp01(muffinCount / 5000f) * 100f, muffinCount);
        }

        // Only the chosen tier is posted here, and PostAchivement removes the cache entry made for
        // it above. A lower unposted tier that the count has passed stays cached at 100 percent
        // and goes out with SendCachedAchivements instead.
        if (id.Length > 0 && name.Length > 0 && !PrefsWriter.GetValue(id + "_POSTED", false))
        {
            PostAchivement(id, name, 100f, muffinCount);
            PopUpPostedAchivements();
        }
    }

    public static void AchLevelHighscoreCheck(int lvlNr, int highscore)
    {
        string id = string.Empty;
        string name = string.Empty;
        // Only the listed level numbers have an achievement. Any other level leaves id empty, and
        // the method then does nothing.
        switch (lvlNr)
        {
            case 3:
                id = Achievements.ID_COLLECT_NR_MUFFIN_FOREST;
                name = "Forest Ranger";
                break;
            case 8:
                id = Achievements.ID_COLLECT_NR_MUFFIN_CHRISTMAS;
                name = "Ho Ho Ho";
                break;
            case 4:
                id = Achievements.ID_COLLECT_NR_MUFFIN_GRAVEYARD;
                name = "Trick or Treat";
                break;
            case 5:
                id = Achievements.ID_COLLECT_NR_MUFFIN_WINDMILL;
                name = "Blowing in the Wind";
                break;
            case 6:
                id = Achievements.ID_COLLECT_NR_MUFFIN_CASTLE;
                name = "Castle Crasher";
                break;
            case 7:
                id = Achievements.ID_COLLECT_NR_MUFFIN_GHOSTTOWN;
                name = "Ghost Buster";
                break;
            case 10:
                id = Achievements.ID_REACH_NIGHTSKY_HEIGHT_BEANSTALK;
                name = "Night Sky";
                break;
        }

        // The highscore is compared as given, not added to a stored total, and no prefs counter is
        // written for these ids.
        if (id.Length > 0 && name.Length > 0 && !PrefsWriter.GetValue(id + "_POSTED", false) && highscore > 0)
        {
            // Level 10 uses a threshold of 1000; every other listed level uses 50. Example: a
            // highscore of 20 on level 3 caches 40 percent, and 600 on level 10 caches 60 percent.
            if (lvlNr != 10)
            {
                if (highscore >= 50)
                {
                    PostAchivement(id, name, 100f, highscore);
                    PopUpPostedAchivements();
                }
                else
                {
                    CacheAchivement(id, Mathf.Clamp01(highscore / 50f) * 100f, highscore);
                }
            }
            else if (highscore >= 1000)
            {
                PostAchivement(id, name, 100f, highscore);
                PopUpPostedAchivements();
            }
            else
            {
                CacheAchivement(id, Mathf.Clamp01(highscore / 1000f) * 100f, highscore);
            }
        }
    }

    public static void AchTotalKillCount(int partialkillCount)
    {
        string id = string.Empty;
        string name = string.Empty;
        // The stored total plus the new kills. It is read even when partialkillCount is zero, but
        // only written back at the end when partialkillCount is positive.
        int killCount = PrefsWriter.GetValue("ACH_TOTAL_KILL", 0) + partialkillCount;
        if (partialkillCount > 0)
        {
            // Tier ranges: 2000 to 2999 is tier 1, 3000 to 9999 is tier 2, and 10000 and up is
            // tier 3.
            if (killCount >= 2000 && killCount < 3000)
            {
                id = Achievements.ID_KILL_NR_MONSTERS_TOTAL_L1;
                name = "Weekend Hunter";
            }
            else if (killCount >= 3000 && killCount < 10000)
            {
                id = Achievements.ID_KILL_NR_MONSTERS_TOTAL_L2;
                name = "The Big Hunt";
            }
            else if (killCount >= 10000)
            {
                id = Achievements.ID_KILL_NR_MONSTERS_TOTAL_L3;
                name = "Heavy Industry";
            }

            // Posting happens before the caching steps below, and PostAchivement sets the _POSTED
            // flag at once. The tier just posted therefore fails its own check below and is not
            // cached again.
            if (id.Length > 0 && name.Length > 0 && !PrefsWriter.GetValue(id + "_POSTED", false))
            {
                PostAchivement(id, name, 100f, killCount);
                PopUpPostedAchivements();
            }

            // Each still-unposted tier caches its percent against its own threshold. Example: a
            // total of 2500 with nothing posted posts tier 1, then caches tier 2 at 83.33 and tier
            // 3 at 25.
            if (!PrefsWriter.GetValue(Achievements.ID_KILL_NR_MONSTERS_TOTAL_L1 + "_POSTED", false))
            {
                CacheAchivement(Achievements.ID_KILL_NR_MONSTERS_TOTAL_L1, Mathf.Clamp01(killCount / 2000f) * 100f, killCount);
            }

            if (!PrefsWriter.GetValue(Achievements.ID_KILL_NR_MONSTERS_TOTAL_L2 + "_POSTED", false))
            {
                CacheAchivement(Achievements.ID_KILL_NR_MONSTERS_TOTAL_L2, Mathf.Clamp01(killCount / 3000f) * 100f, killCount);
            }

            if (!PrefsWriter.GetValue(Achievements.ID_KILL_NR_MONSTERS_TOTAL_L3 + "_POSTED", false))
            {
                CacheAchivement(Achievements.ID_KILL_NR_MONSTERS_TOTAL_L3, Mathf.Clamp01(killCount / 10000f) * 100f, killCount);
            }

            // Stores the new total even when all three tiers are already posted.
            PrefsWriter.SetValue("ACH_TOTAL_KILL", killCount);
        }
    }

    public static void AchLavabossDead()
    {
        string id = Achievements.ID_BEAT_DIABLO;
        string name = "Lord of Destruction";
        // A one-off event: it is posted once at full percent with a zero counter, and the _POSTED
        // flag blocks it afterwards.
        if (!PrefsWriter.GetValue(id + "_POSTED", false))
        {
            PostAchivement(id, name, 0);
            PopUpPostedAchivements();
        }
    }

    public static void AchKillSpecificEnemy()
    {
        int killCount = 0;
        string id = Achievements.ID_KILL_NR_SMALL_MONSTERS;
        string name = "Serial Killer";
        // Three independent blocks, one per enemy size, each add the matching static dead count to
        // a stored total. Small posts at 1000, large at 500 and flying at 200. Example: a stored
        // 450 for large plus 60 gives 510 and posts Bloody Mary.
        if (!PrefsWriter.GetValue(id + "_POSTED", false) && STATS_DEAD_COUNT_ENEMY_SMALL > 0)
        {
            killCount = PrefsWriter.GetValue(id, 0) + STATS_DEAD_COUNT_ENEMY_SMALL;
            // The stored counter is written in both branches, so the total survives whether or not
            // the achievement fires.
            if (killCount >= 1000)
            {
                PostAchivement(id, name, killCount);
                PrefsWriter.SetValue(id, killCount);
            }
            else
            {
                PrefsWriter.SetValue(id, killCount);
                CacheAchivement(id, Mathf.Clamp01(killCount / 1000f) * 100f, killCount);
            }
        }

        killCount = 0;
        id = Achievements.ID_KILL_NR_LARGE_MONSTER;
        name = "Bloody Mary";
        if (!PrefsWriter.GetValue(id + "_POSTED", false) && STATS_DEAD_COUNT_ENEMY_LARGE > 0)
        {
            killCount = PrefsWriter.GetValue(id, 0) + STATS_DEAD_COUNT_ENEMY_LARGE;
            if (killCount >= 500)
            {
                PostAchivement(id, name, killCount);
                PrefsWriter.SetValue(id, killCount);
            }
            else
            {
                PrefsWriter.SetValue(id, killCount);
                CacheAchivement(id, Mathf.Clamp01(killCount / 500f) * 100f, killCount);
            }
        }

        killCount = 0;
        id = Achievements.ID_KILL_NR_FLYING_MONSTER;
        name = "Airstrike";
        if (!PrefsWriter.GetValue(id + "_POSTED", false) && STATS_DEAD_COUNT_ENEMY_FLYING > 0)
        {
            killCount = PrefsWriter.GetValue(id, 0) + STATS_DEAD_COUNT_ENEMY_FLYING;
            if (killCount >= 200)
            {
                PostAchivement(id, name, killCount);
                PrefsWriter.SetValue(id, killCount);
            }
            else
            {
                PrefsWriter.SetValue(id, killCount);
                CacheAchivement(id, Mathf.Clamp01(killCount / 200f) * 100f, killCount);
            }
        }

        // A single popup call covers whatever the three blocks posted. If nothing was posted, the
        // list is empty and only ShowAllAchievementMessages runs.
        PopUpPostedAchivements();
    }

    public static void AchPrestigeCheck()
    {
        string id = Achievements.ID_PRESTIGE_MODE;
        string name = "Dynasty";
        // Same one-off pattern as the boss check: full percent, zero counter, then blocked by the
        // flag.
        if (!PrefsWriter.GetValue(id + "_POSTED", false))
        {
            PostAchivement(id, name, 0);
            PopUpPostedAchivements();
        }
    }

    public static void AchPlayerLvlNrCheck(int currentPlayerLevel)
    {
        string id = Achievements.ID_REACH_CHARACTERLEVEL_NR;
        string name = "1196872";
        if (!PrefsWriter.GetValue(id + "_POSTED", false))
        {
            // The level is compared as given, not summed, against a threshold of 40; level 30
            // caches 75 percent.
            if (currentPlayerLevel >= 40)
            {
                DebugMuffin.LogSelneren("Plevel: " + currentPlayerLevel);
                PostAchivement(id, name, currentPlayerLevel);
                PopUpPostedAchivements();
            }
            else
            {
                CacheAchivement(id, Mathf.Clamp01(currentPlayerLevel / 40f) * 100f, currentPlayerLevel);
            }
        }
    }

    public static void AchCheckFullHouse(ObjectPool<CharacterCard> characterUpgradeMenus)
    {
        string id = Achievements.ID_UPGRADE_ALL_CHARACTERS;
        string name = "Full House";
        if (!PrefsWriter.GetValue(id + "_POSTED", false))
        {
            bool allUpgraded = true;
            // Upgrade states are read per player mode, taken from the stored PlayerMode value.
            int playerMode = PrefsWriter.GetValueCS("PlayerMode", 0);
            // Casts each integer from 0 to 18 to a character type and skips Health, PerkSlots and
            // Unknown. Every other type must have a stored value of exactly 2; the first one that
            // does not ends the loop with allUpgraded false.
            for (int i = 0; i <= 18; i++)
            {
                PlayerType.CharacterType characterType = (PlayerType.CharacterType)i;
                if (!characterType.Equals(PlayerType.CharacterType.Health) && !characterType.Equals(PlayerType.CharacterType.PerkSlots) && !characterType.Equals(PlayerType.CharacterType.Unknown) && PrefsWriter.GetValueCSPM(characterType.ToString(), 0, playerMode) != 2)
                {
                    allUpgraded = false;
                    break;
                }
            }

            if (allUpgraded)
            {
                PostAchivement(id, name, 0);
                PopUpPostedAchivements();
            }
        }
    }

    public static void AchFeltInFireCheck(int deadCountL)
    {
        string id = Achievements.ID_DIE_NR_IN_FIRE;
        string name = "Consolation Prize";
        // Adds the new deaths to a stored counter that stops growing once the achievement is
        // posted. It posts at 100; for example, a stored 98 plus 3 gives 101.
        if (!PrefsWriter.GetValue(id + "_POSTED", false) && deadCountL > 0)
        {
            int deadCount = PrefsWriter.GetValue(id, 0) + deadCountL;
            if (deadCount >= 100)
            {
                PostAchivement(id, name, 100f, deadCount);
                PrefsWriter.SetValue(id, deadCount);
                PopUpPostedAchivements();
            }
            else
            {
                PrefsWriter.SetValue(id, deadCount);
                CacheAchivement(id, Mathf.Clamp01(deadCount / 100f) * 100f, deadCount);
            }
        }
    }

    /// <summary>
    /// Accumulates kills into a counter persisted under the id, and posts at 100.
    /// </summary>
    public static void AchMonsterHopperKillCheck(int kills)
    {
        string id = Achievements.ID_KILL_NR_MONSTERHOPPER;
        string name = "It's a me";
        // Zero or negative kills skip the prefs write, and after posting the stored counter is no
        // longer updated. Example: a stored 95 plus 7 gives 102 and posts.
        if (!PrefsWriter.GetValue(id + "_POSTED", false) && kills > 0)
        {
            int killCount = PrefsWriter.GetValue(id, 0) + kills;
            if (killCount >= 100)
            {
                PostAchivement(id, name, 100f, killCount);
                PrefsWriter.SetValue(id, killCount);
                PopUpPostedAchivements();
            }
            else
            {
                PrefsWriter.SetValue(id, killCount);
                CacheAchivement(id, Mathf.Clamp01(killCount / 100f) * 100f, killCount);
            }
        }
    }

    internal static void AchBlackHoleKillsInOneCheck(int kills)
    {
        string id = Achievements.ID_SUCK_NR_BALCKHOLE;
        string name = "Other Realm";
        // Checks a single burst rather than a running total. At least 5 in one call posts; fewer
        // does nothing and caches no progress.
        if (!PrefsWriter.GetValue(id + "_POSTED", false) && kills >= 5)
        {
            PostAchivement(id, name, 100f, kills);
            PopUpPostedAchivements();
        }
    }

    internal static void AchPumpkinKillsInOneCheck(int kills)
    {
        string id = Achievements.ID_KILL_NR_PUMPKIN_STRIKE;
        string name = "Rollin";
        // Same single-burst check with a threshold of 6; this overload also posts at 100 percent.
        if (!PrefsWriter.GetValue(id + "_POSTED", false) && kills >= 6)
        {
            PostAchivement(id, name, kills);
            PopUpPostedAchivements();
        }
    }

    public static void AchTongueKillInOneCheck(int kills)
    {
        string id = Achievements.ID_KILL_NR_FROGTONGUE;
        string name = "Quad Prey";
        // Single-burst threshold of 4 kills; the kill count is sent as the counter.
        if (!PrefsWriter.GetValue(id + "_POSTED", false) && kills >= 4)
        {
            PostAchivement(id, name, 100f, kills);
            PopUpPostedAchivements();
        }
    }

    public static void AchPoopKillInOneCheck(int kills)
    {
        string id = Achievements.ID_KILL_NR_UNICRONPOOP;
        string name = "Stinky Business";
        // Single-burst threshold of 5; nothing carries over between calls.
        if (!PrefsWriter.GetValue(id + "_POSTED", false) && kills >= 5)
        {
            PostAchivement(id, name, 100f, kills);
            PopUpPostedAchivements();
        }
    }

    public static void AchNukeKillInOne(int kills)
    {
        string id = Achievements.ID_KILL_NR_NUKE;
        string name = "Pyrotechnics";
        // Needs at least 10 kills passed in one call.
        if (!PrefsWriter.GetValue(id + "_POSTED", false) && kills >= 10)
        {
            PostAchivement(id, name, 100f, kills);
            PopUpPostedAchivements();
        }
    }

    public static void AchMuffinsWihoutKillsCheck(int muffinsGathered)
    {
        string id = Achievements.ID_COLLECT_NR_MUFFINS_WITHOUT_ENEMY_KILLS;
        string name = "Flawless Victory";
        // Needs at least 10 muffins in the passed amount; nothing accumulates between calls.
        if (!PrefsWriter.GetValue(id + "_POSTED", false) && muffinsGathered >= 10)
        {
            PostAchivement(id, name, 100f, muffinsGathered);
            PopUpPostedAchivements();
        }
    }

    public static void AchDoubleJumpCountCheck(int jumps)
    {
        string id = Achievements.ID_DO_NR_DOUBLE_JUMPS;
        string name = "JackRabbit";
        if (!PrefsWriter.GetValue(id + "_POSTED", false) && jumps > 0)
        {
            // Jumps accumulate under the id and post at 500. Here the counter is stored before
            // posting, the reverse of the other accumulators, which leaves the same stored value
            // either way.
            int jumpCount = PrefsWriter.GetValue(id, 0) + jumps;
            if (jumpCount >= 500)
            {
                PrefsWriter.SetValue(id, jumpCount);
                PostAchivement(id, name, 100f, jumpCount);
                PopUpPostedAchivements();
            }
            else
            {
                PrefsWriter.SetValue(id, jumpCount);
                CacheAchivement(id, Mathf.Clamp01(jumpCount / 500f) * 100f, jumpCount);
            }
        }
    }

    public static void AchDropPoopCheck()
    {
        string id = Achievements.ID_DROP_POOP_ENEMY_HEAD;
        string name = "Death from Above";
        if (!PrefsWriter.GetValue(id + "_POSTED", false))
        {
            PostAchivement(id, name, 0);
            PopUpPostedAchivements();
        }
    }

    public static void AchConsecutiveVersusCheck(int wins)
    {
        string id = Achievements.ID_WIN_NR_CONSECUTIVE_ONLINE_VERSUS;
        string name = "Hard to Kill";
        if (!PrefsWriter.GetValue(id + "_POSTED", false))
        {
            // Adds wins to the stored streak counter, which AchConsecutiveVersusCheckReset sets
            // back to 0. It posts at 10, and no progress is cached, so nothing partial is sent.
            int winCount = PrefsWriter.GetValue(id, 0) + wins;
            if (winCount >= 10)
            {
                PostAchivement(id, name, winCount);
                PrefsWriter.SetValue(id, winCount);
                PopUpPostedAchivements();
            }
            else
            {
                PrefsWriter.SetValue(id, winCount);
            }
        }
    }

    public static int AchTotalVersusCheck(int wins)
    {
        string id = Achievements.ID_WIN_NR_ONLINE_VERSUS_TOTAL;
        string name = "King of the Hill";
        // The total is stored and returned even after the achievement is posted, so callers always
        // receive the lifetime win count.
        int winCount = PrefsWriter.GetValue(id, 0) + wins;
        PrefsWriter.SetValue(id, winCount);
        if (!PrefsWriter.GetValue(id + "_POSTED", false))
        {
            if (winCount >= 100)
            {
                PostAchivement(id, name, winCount);
                PrefsWriter.SetValue(id, winCount);
                PopUpPostedAchivements();
            }
            else
            {
                PrefsWriter.SetValue(id, winCount);
                CacheAchivement(id, Mathf.Clamp01(winCount / 100f) * 100f, winCount);
            }
        }

        return winCount;
    }

    public static void AchTotalOnlineCheck(int plays)
    {
        string id = Achievements.ID_PLAY_NR_ONLINE_MATCHES;
        string name = "Mercenary";
        if (!PrefsWriter.GetValue(id + "_POSTED", false))
        {
            // The stored play count plus plays; it posts at 300, and 150 caches 50 percent.
            int playCount = PrefsWriter.GetValue(id, 0) + plays;
            if (playCount >= 300)
            {
                PostAchivement(id, name, playCount);
                PopUpPostedAchivements();
                PrefsWriter.SetValue(id, playCount);
            }
            else
            {
                PrefsWriter.SetValue(id, playCount);
                CacheAchivement(id, Mathf.Clamp01(playCount / 300f) * 100f, playCount);
            }
        }
    }

    public static void AchFirstMuffinVersusCheck()
    {
        string id = Achievements.ID_GET_FIRST_MUFFIN_IN_ONLINE_VERSUS;
        string name = "First Blood";
        if (!PrefsWriter.GetValue(id + "_POSTED", false))
        {
            PostAchivement(id, name, 0);
            PopUpPostedAchivements();
        }
    }

    public static void AchConsecutiveVersusCheckReset()
    {
        // Clears the streak counter used by AchConsecutiveVersusCheck; the achievement's _POSTED
        // flag is not touched.
        PrefsWriter.SetValue(Achievements.ID_WIN_NR_CONSECUTIVE_ONLINE_VERSUS, 0);
    }

    public static void SendCachedAchivements()
    {
        foreach (KeyValuePair<string, KeyValuePair<float, int>> cachedAchivement in cachedAchivements)
        {
            // Only entries above 1 percent are sent. Entries at or below it are still dropped by
            // the Clear below; for example, 5 small kills cache 0.5 percent and are discarded.
            if (!(cachedAchivement.Value.Key > 1f))
            {
                continue;
            }

            // Each sent entry moves to sentAchivements so that a failure callback can return it to
            // the cache.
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

        // The dictionary is emptied after the loop rather than during it, because removing entries
        // while enumerating a Dictionary throws.
        cachedAchivements.Clear();
    }

    private static void CacheAchivement(string id, float percent, int counter)
    {
        // Recreates the map when it is null, so the method can run before InitAchManager.
        if (cachedAchivements == null)
        {
            cachedAchivements = new Dictionary<string, KeyValuePair<float, int>>();
        }

        KeyValuePair<float, int> progress = new KeyValuePair<float, int>(percent, counter);
        // Overwrites an existing entry, so repeated calls keep only the latest percent and
        // counter.
        if (cachedAchivements.ContainsKey(id))
        {
            cachedAchivements[id] = progress;
        }
        else
        {
            cachedAchivements.Add(id, progress);
        }
    }

    private static void PostAchivement(string id, string name, float percent, int counter)
    {
        // Lazy creation lets posting work even when InitAchManager has not run.
        if (postedArchivementsNames == null)
        {
            postedArchivementsNames = new List<string>();
        }

        if (sentAchivements == null)
        {
            sentAchivements = new Dictionary<string, KeyValuePair<float, int>>();
        }

        // Sends first, then records the pair in sentAchivements for the result callbacks, queues
        // the display name and stores the _POSTED flag. The flag is written right away, so local
        // checks stop re-posting while the send result is still unknown, and a failed send is
        // retried only through the cache.
        Achievements.PostAchievement(id, percent, counter);
        sentAchivements[id] = new KeyValuePair<float, int>(percent, counter);
        postedArchivementsNames.Add(name);
        PrefsWriter.SetValue(id + "_POSTED", true);
        if (cachedAchivements.ContainsKey(id))
        {
            // Drops any cached partial progress for the id so that SendCachedAchivements does not
            // send a lower percent after the full one.
            cachedAchivements.Remove(id);
        }

        PostToGAnalytics(name);
    }

    private static void PostAchivement(string id, string name, int counter)
    {
        // Posts at a full 100 percent; used for one-off events and for counters where only the
        // count is passed.
        PostAchivement(id, name, 100f, counter);
    }

    private static void PostToGAnalytics(string name)
    {
        // Logs each posted achievement name as a page view under the ACHIVEMENT category.
        Analytics.logPageView("ACHIVEMENT", name);
    }

    private static void PopUpPostedAchivements()
    {
        // When GConst.Use3rdPartyAppStores is set, nothing is shown and the queued names are not
        // cleared, so they stay in the list.
        if (!GConst.Use3rdPartyAppStores)
        {
            foreach (string postedArchivementsName in postedArchivementsNames)
            {
                // Each name gets the localized unlocked text above it and is added to the popup
                // system before a single call shows them all.
                GamePlayController.Instance.popUpSystem.AddAchivementMessage(Language.Instance.GetText("ACHIVEMENT_UNLOCKED") + "\n" + postedArchivementsName);
            }

            GamePlayController.Instance.popUpSystem.ShowAllAchievementMessages();
            // Clearing after display keeps the next call from showing the same names again.
            postedArchivementsNames.Clear();
        }
    }

    public static void SaveCachedToPrefs()
    {
    }

    private static void LoadAchFromPrefs()
    {
    }

    public void ForceRepostAllAchievemnts()
    {
        // Reposts every achievement whose stored counter or flag already meets its threshold. It
        // calls PostAchivement directly without checking _POSTED, so each qualifying entry is sent
        // again, its flag is set and any cached progress for it is removed.
        string id = Achievements.ID_KILL_NR_KNIGHT;
        string name = "Champion";
        int value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_MAGE;
        name = "BattleMage";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_GNOME;
        name = "Home-made Shotgun";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_ARCHER;
        name = "Robbing Hood";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_CYCLOPS;
        name = "Killer Look";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_NINJAKITTY;
        name = "NinjaStyle";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_DRAGON;
        name = "Barbeque";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_MONKEY;
        name = "Mad in the Jungle";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_UNICORN;
        name = "Candy Mountains";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_ZOMBIE;
        name = "Candy Rivers";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_GRIZZLY;
        name = "The Chopper";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_BIRD;
        name = "Mighty Eggs";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_FROG;
        name = "Swamp Thing";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_RAINBOWMAN;
        name = "HappyLand";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_BULL;
        name = "El Toro";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_PUMPKING;
        name = "Bowler";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_PANDA;
        name = "Wrestlemania";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_FREEZE_NR_YETI;
        name = "Frosty";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 100)
        {
            PostAchivement(id, name, value);
        }

        // The muffin tiers read a per-player-mode total. Unlike AchTotalMuffinsCollected, this
        // posts every tier the count has reached, not only the highest one.
        int muffinCount = PrefsWriter.GetValueCSPM("TOTAL_COUNT", 0);
        id = Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L1;
        name = "Kitchen Helper";
        if (muffinCount >= 1000)
        {
            PostAchivement(id, name, muffinCount);
        }

        id = Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L2;
        name = "Master Chef";
        if (muffinCount >= 3000)
        {
            PostAchivement(id, name, muffinCount);
        }

        id = Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L3;
        name = "Hardcore Cook";
        if (muffinCount >= 5000)
        {
            PostAchivement(id, name, muffinCount);
        }

        // The overall kill tiers reuse the ACH_TOTAL_KILL total kept by AchTotalKillCount.
        value = PrefsWriter.GetValue("ACH_TOTAL_KILL", 0);
        id = Achievements.ID_KILL_NR_MONSTERS_TOTAL_L1;
        name = "Weekend Hunter";
        if (value >= 2000)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_MONSTERS_TOTAL_L2;
        name = "The Big Hunt";
        if (value >= 3000)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_MONSTERS_TOTAL_L3;
        name = "Heavy Industry";
        if (value >= 10000)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_PRESTIGE_MODE;
        name = "Dynasty";
        // Prestige and the boss flag below come from the CS-scoped values rather than from the
        // id-keyed counters.
        if (PrefsWriter.GetValueCS("PrestigeMode", 0) > 0)
        {
            PostAchivement(id, name, PrefsWriter.GetValueCS("PrestigeMode", 0));
        }

        id = Achievements.ID_KILL_NR_SMALL_MONSTERS;
        name = "Serial Killer";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 1000)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_LARGE_MONSTER;
        name = "Bloody Mary";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 500)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_KILL_NR_FLYING_MONSTER;
        name = "Airstrike";
        value = PrefsWriter.GetValue(id, 0);
        if (value >= 200)
        {
            PostAchivement(id, name, value);
        }

        id = Achievements.ID_BEAT_DIABLO;
        name = "Lord of Destruction";
        if (PrefsWriter.GetValueCS("R.I.P.", false))
        {
            PostAchivement(id, name, 1);
        }

        id = Achievements.ID_REACH_CHARACTERLEVEL_NR;
        name = "1196872";
        // Player level is read per player mode and reposted at 40 or more.
        if (PrefsWriter.GetValueCSPM("PLAYER_LEVEL", 0) >= 40)
        {
            PostAchivement(id, name, PrefsWriter.GetValueCSPM("PLAYER_LEVEL", 0));
        }

        id = Achievements.ID_DO_NR_DOUBLE_JUMPS;
        name = "JackRabbit";
        int jumpCount = PrefsWriter.GetValue(id, 0);
        if (jumpCount >= 500)
        {
            PostAchivement(id, name, jumpCount);
        }

        // The names queued by the reposts are discarded without a popup.
        postedArchivementsNames.Clear();
    }

    public static void EnemyLoadingTipsUpdate()
    {
        // -1 marks a size class with no monster on this level; WriteTipsToPrefs skips it.
        int monstersS = -1;
        int monstersL = -1;
        int monstersF = -1;
        // Keys on the loaded level minus one. Example: loaded level 5 gives case 4, which sets
        // small 9, large 7 and flying 8 as MonsterType values. Levels with no case leave all three
        // at -1.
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

    private static void WriteTipsToPrefs(int monstersS, int monstersL, int monstersF)
    {
        if (monstersS != -1)
        {
            // Keys are the prefix joined with the MonsterType name of the cast index. Each value
            // is read, increased and written back per player mode.
            int killedBy = PrefsWriter.GetValueCSPM("KilledBy_" + (MonsterType)monstersS, 0);
            int dyingWithAnger = PrefsWriter.GetValueCSPM("DyingWithAnger_" + (MonsterType)monstersS, 0);
            int ownedIt = PrefsWriter.GetValueCSPM("OwnedIt_" + (MonsterType)monstersS, 0);
            // KilledBy counts only the ordinary deaths, meaning the dead count minus its angry
            // part. Example: 7 small deaths with 2 angry add 5 here and 2 to DyingWithAnger.
            PrefsWriter.SetValueCSPM("KilledBy_" + (MonsterType)monstersS, killedBy + STATS_DEAD_COUNT_ENEMY_SMALL - STATS_DEAD_COUNT_ENEMY_SMALL_ANGRY);
            PrefsWriter.SetValueCSPM("DyingWithAnger_" + (MonsterType)monstersS, dyingWithAnger + STATS_DEAD_COUNT_ENEMY_SMALL_ANGRY);
            PrefsWriter.SetValueCSPM("OwnedIt_" + (MonsterType)monstersS, ownedIt + STATS_KILL_COUNT_ENEMY_SMALL);
        }

        if (monstersL != -1)
        {
            int killedBy = PrefsWriter.GetValueCSPM("KilledBy_" + (MonsterType)monstersL, 0);
            int dyingWithAnger = PrefsWriter.GetValueCSPM("DyingWithAnger_" + (MonsterType)monstersL, 0);
            int ownedIt = PrefsWriter.GetValueCSPM("OwnedIt_" + (MonsterType)monstersL, 0);
            PrefsWriter.SetValueCSPM("KilledBy_" + (MonsterType)monstersL, killedBy + STATS_DEAD_COUNT_ENEMY_LARGE - STATS_DEAD_COUNT_ENEMY_LARGE_ANGRY);
            PrefsWriter.SetValueCSPM("DyingWithAnger_" + (MonsterType)monstersL, dyingWithAnger + STATS_DEAD_COUNT_ENEMY_LARGE_ANGRY);
            PrefsWriter.SetValueCSPM("OwnedIt_" + (MonsterType)monstersL, ownedIt + STATS_KILL_COUNT_ENEMY_LARGE);
        }

        if (monstersF != -1)
        {
            int killedBy = PrefsWriter.GetValueCSPM("KilledBy_" + (MonsterType)monstersF, 0);
            int dyingWithAnger = PrefsWriter.GetValueCSPM("DyingWithAnger_" + (MonsterType)monstersF, 0);
            int ownedIt = PrefsWriter.GetValueCSPM("OwnedIt_" + (MonsterType)monstersF, 0);
            PrefsWriter.SetValueCSPM("KilledBy_" + (MonsterType)monstersF, killedBy + STATS_DEAD_COUNT_ENEMY_FLYING - STATS_DEAD_COUNT_ENEMY_FLYING_ANGRY);
            PrefsWriter.SetValueCSPM("DyingWithAnger_" + (MonsterType)monstersF, dyingWithAnger + STATS_DEAD_COUNT_ENEMY_FLYING_ANGRY);
            PrefsWriter.SetValueCSPM("OwnedIt_" + (MonsterType)monstersF, ownedIt + STATS_KILL_COUNT_ENEMY_FlYING);
        }

        // Angry and kill counters are zeroed even for size classes that were -1 and not written.
        // The three plain dead counts are left as they are.
        STATS_DEAD_COUNT_ENEMY_SMALL_ANGRY = 0;
        STATS_DEAD_COUNT_ENEMY_LARGE_ANGRY = 0;
        STATS_DEAD_COUNT_ENEMY_FLYING_ANGRY = 0;
        STATS_KILL_COUNT_ENEMY_SMALL = 0;
        STATS_KILL_COUNT_ENEMY_LARGE = 0;
        STATS_KILL_COUNT_ENEMY_FlYING = 0;
    }

    public static void PlayerDeadLoadingTipsUpdate(PlayerType pt)
    {
        // Increments a per-character death counter whose key uses the character name at the type's
        // index in GConst.CHARACTER_NAMES.
        int deadCount = PrefsWriter.GetValueCSPM("deadManWalking_" + GConst.CHARACTER_NAMES[(int)pt.PlayerCharacterType], 0);
        PrefsWriter.SetValueCSPM("deadManWalking_" + GConst.CHARACTER_NAMES[(int)pt.PlayerCharacterType], deadCount + 1);
    }

    public static void PlayerUsedLoadingTipsUpdate(PlayerType pt)
    {
        // Adds one use per call, with keys built the same way as the death counter.
        int usedCount = PrefsWriter.GetValueCSPM("UserUsed_" + GConst.CHARACTER_NAMES[(int)pt.PlayerCharacterType], 0);
        PrefsWriter.SetValueCSPM("UserUsed_" + GConst.CHARACTER_NAMES[(int)pt.PlayerCharacterType], usedCount + 1);
    }

    public static void PlayerKillLoadingTipsUpdate(PlayerType pt)
    {
        // Adds the character's whole STATS_KILL_COUNT, not one, to its running kill tip total.
        int killCount = PrefsWriter.GetValueCSPM("KillerOnTheRoad_" + GConst.CHARACTER_NAMES[(int)pt.PlayerCharacterType], 0);
        PrefsWriter.SetValueCSPM("KillerOnTheRoad_" + GConst.CHARACTER_NAMES[(int)pt.PlayerCharacterType], killCount + pt.STATS_KILL_COUNT);
    }
}
