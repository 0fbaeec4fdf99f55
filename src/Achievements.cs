/*
 * Sends the game's achievement unlocks, achievement progress and leaderboard scores to the
 * OpenFeint service through OpenFeintController. A caller names an achievement by one of the
 * numeric-string ID constants. PostAchievement matches it to its Game Center key and display name,
 * and PostAchievementByID then submits either a full unlock or a progress percentage; on a full
 * unlock it also stores a persistent flag through EPP. SocialNetworkRefreshAchievements later
 * reads that same flag to resubmit a fixed list of completed achievements. Leaderboard scores
 * follow a parallel route from the Leaderboard enum through PostLeaderboardResult to
 * PostLeaderboardResultByID, and every submission first checks GConst.UseOpenfeint.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

/// <summary>
/// Every member is const or static and the class keeps no per-instance state, so callers use it as
/// Achievements.PostAchievement(...) without creating an instance.
/// </summary>
public class Achievements
{
	/// <summary>
	/// Achievement IDs used on the OpenFeint side. Each one serves as a case label in
	/// PostAchievement and, once it reaches PostAchievementByID or TryToRePostAchievement, goes
	/// through int.Parse. Any new ID must therefore be a decimal integer string within int range,
	/// and it must differ from every other ID_ constant used as a case label, because C# rejects
	/// duplicate constant case labels at compile time.
	/// </summary>
	public const string ID_KILL_NR_KNIGHT = "1196512";
	public const string ID_KILL_NR_MAGE = "1196522";
	public const string ID_KILL_NR_GNOME = "1196532";
	public const string ID_KILL_NR_ARCHER = "1196542";
	public const string ID_KILL_NR_CYCLOPS = "1196552";
	public const string ID_KILL_NR_NINJAKITTY = "1196562";
	public const string ID_KILL_NR_DRAGON = "1196572";
	public const string ID_KILL_NR_MONKEY = "1196582";
	public const string ID_KILL_NR_UNICORN = "1196592";
	public const string ID_KILL_NR_ZOMBIE = "1196602";
	public const string ID_KILL_NR_GRIZZLY = "1196612";
	public const string ID_KILL_NR_BIRD = "1196622";
	public const string ID_KILL_NR_FROG = "1196632";
	public const string ID_KILL_NR_RAINBOWMAN = "1196642";
	public const string ID_KILL_NR_BULL = "1196652";
	/// <summary>
	/// Like every ID here, this value is compared as an exact, case-sensitive string in
	/// PostAchievement, so a caller must pass the constant itself rather than a rebuilt string that
	/// differs in any character.
	/// </summary>
	public const string ID_KILL_NR_PUMPKING = "1290802";
	public const string ID_KILL_NR_PANDA = "1322332";
	public const string ID_FREEZE_NR_YETI = "1397872";
	public const string ID_KILL_NR_MONSTERHOPPER = "1196662";
	public const string ID_SUCK_NR_BALCKHOLE = "1196672";
	public const string ID_KILL_NR_FROGTONGUE = "1196682";
	public const string ID_KILL_NR_PUMPKIN_STRIKE = "1290812";
	public const string ID_KILL_NR_UNICRONPOOP = "1196692";
	public const string ID_KILL_NR_NUKE = "1196702";
	public const string ID_COLLECT_NR_MUFFIN_FOREST = "1196712";
	public const string ID_COLLECT_NR_MUFFIN_WINDMILL = "1196722";
	public const string ID_COLLECT_NR_MUFFIN_CASTLE = "1196732";
	public const string ID_COLLECT_NR_MUFFIN_GHOSTTOWN = "1196742";
	public const string ID_COLLECT_NR_MUFFIN_GRAVEYARD = "1295242";
	public const string ID_COLLECT_NR_MUFFIN_CHRISTMAS = "1430542";
	public const string ID_REACH_NIGHTSKY_HEIGHT_BEANSTALK = "1430552";
	public const string ID_BEAT_DIABLO = "1196752";
	
	/// <summary>
	/// The three tiers are separate achievements, each with its own ID and its own case in
	/// PostAchievement. This class posts each tier on its own and does not work out one tier's
	/// progress from another's.
	/// </summary>
	public const string ID_COLLECT_NR_MUFFINS_TOTAL_L1 = "1196762";
	public const string ID_COLLECT_NR_MUFFINS_TOTAL_L2 = "1196772";
	public const string ID_COLLECT_NR_MUFFINS_TOTAL_L3 = "1196782";
	
	/// <summary>
	/// These monster-total tiers are handled the same way as the muffin tiers above: three
	/// independent IDs, each dispatched and submitted separately.
	/// </summary>
	public const string ID_KILL_NR_MONSTERS_TOTAL_L1 = "1196792";
	public const string ID_KILL_NR_MONSTERS_TOTAL_L2 = "1196802";
	public const string ID_KILL_NR_MONSTERS_TOTAL_L3 = "1196812";
	
	public const string ID_KILL_NR_SMALL_MONSTERS = "1196822";
	public const string ID_KILL_NR_FLYING_MONSTER = "1196832";
	public const string ID_KILL_NR_LARGE_MONSTER = "1196842";
    /// <summary>
    /// This value has a different form from its neighbours, but it is used in the same two ways: as
    /// a case label in PostAchievement and as int.Parse input. It has to stay distinct from the
    /// other ID_ constants and parse as an integer.
    /// </summary>
    public const string ID_WIN_NR_CONSECUTIVE_ONLINE_VERSUS = "0";
	public const string ID_WIN_NR_ONLINE_VERSUS_TOTAL = "1196852";
	public const string ID_COLLECT_NR_MUFFINS_IN_ONE_COOP = "1";
	public const string ID_COLLECT_NR_MUFFINS_IN_COOP_TOTAL = "2";
    public const string ID_PLAY_NR_ONLINE_MATCHES = "5";
	/// <summary>
	/// This ID is also in the resubmission list in SocialNetworkRefreshAchievements, so once it has
	/// been fully unlocked it is posted again whenever that refresh runs.
	/// </summary>
	public const string ID_UPGRADE_ALL_CHARACTERS = "1196862";
	public const string ID_REACH_CHARACTERLEVEL_NR = "1196872";
	public const string ID_PRESTIGE_MODE = "1196882";
	public const string ID_DIE_NR_IN_FIRE = "1196892";
    public const string ID_REVIVE_NR_COOP = "3";
	public const string ID_DROP_POOP_ENEMY_HEAD = "1196902";
	public const string ID_COLLECT_NR_MUFFINS_WITHOUT_ENEMY_KILLS = "1196912";
	public const string ID_GET_FIRST_MUFFIN_IN_ONLINE_VERSUS = "1196922";
	public const string ID_DO_NR_DOUBLE_JUMPS = "1196932";
	
	//IDs for achievements on Game Center
	public const string ID_KILL_NR_KNIGHT_GC = "Champion";
	/// <summary>
	/// Game Center keys. Each one is paired with its numeric ID by name in PostAchievement's cases
	/// and in SocialNetworkRefreshAchievements' calls. Renaming or adding a key means editing those
	/// pairings by hand, because nothing links the two constants automatically.
	/// </summary>
	public const string ID_KILL_NR_MAGE_GC = "BattleMage";
	public const string ID_KILL_NR_GNOME_GC = "HomeMade";
	public const string ID_KILL_NR_ARCHER_GC = "RobbingHood";
	public const string ID_KILL_NR_CYCLOPS_GC = "KillerLook";
	public const string ID_KILL_NR_NINJAKITTY_GC = "NinjaStyle";
	public const string ID_KILL_NR_DRAGON_GC = "Barbeque";
	public const string ID_KILL_NR_MONKEY_GC = "MadJungle";
	public const string ID_KILL_NR_UNICORN_GC = "CandyMountains";
	public const string ID_KILL_NR_ZOMBIE_GC = "CandyRivers";
	public const string ID_KILL_NR_GRIZZLY_GC = "TheChopper";
	public const string ID_KILL_NR_BIRD_GC = "MightyEggs";
	public const string ID_KILL_NR_FROG_GC = "SwampThing";
	public const string ID_KILL_NR_RAINBOWMAN_GC = "HappyLand";
	public const string ID_KILL_NR_BULL_GC = "ElToro";
	public const string ID_KILL_NR_PUMPKING_GC = "Bowler";
	public const string ID_KILL_NR_PANDA_GC = "Wrestlemania";
	public const string ID_FREEZE_NR_YETI_GC = "Frosty";
	public const string ID_KILL_NR_MONSTERHOPPER_GC = "ItsAMe";
	public const string ID_SUCK_NR_BALCKHOLE_GC = "OtherRealm";
	public const string ID_KILL_NR_FROGTONGUE_GC = "QuadPrey";
	public const string ID_KILL_NR_PUMPKIN_STRIKE_GC = "Rollin";
	public const string ID_KILL_NR_UNICRONPOOP_GC = "StinkyBusiness";
	public const string ID_KILL_NR_NUKE_GC = "Pyrotechnics";
	public const string ID_COLLECT_NR_MUFFIN_FOREST_GC = "ForestRanger";
	public const string ID_COLLECT_NR_MUFFIN_WINDMILL_GC = "BlowingWind";
	public const string ID_COLLECT_NR_MUFFIN_CASTLE_GC = "CastleCrasher";
	public const string ID_COLLECT_NR_MUFFIN_GHOSTTOWN_GC = "GhostBuster";
	public const string ID_COLLECT_NR_MUFFIN_GRAVEYARD_GC = "TrickOrTreat";
	public const string ID_COLLECT_NR_MUFFIN_CHRISTMAS_GC = "HoHoHo";
	public const string ID_REACH_NIGHTSKY_HEIGHT_BEANSTALK_GC = "NightSky";
	public const string ID_BEAT_DIABLO_GC = "LordDestruction";
	public const string ID_COLLECT_NR_MUFFINS_TOTAL_L1_GC = "KitchenHelper";
	public const string ID_COLLECT_NR_MUFFINS_TOTAL_L2_GC = "MasterChef";
	public const string ID_COLLECT_NR_MUFFINS_TOTAL_L3_GC = "HardcoreCook";
	public const string ID_KILL_NR_MONSTERS_TOTAL_L1_GC = "WeekendHunter";
	public const string ID_KILL_NR_MONSTERS_TOTAL_L2_GC = "TheBigHunt";
	public const string ID_KILL_NR_MONSTERS_TOTAL_L3_GC = "HeavyIndustry";
	public const string ID_KILL_NR_SMALL_MONSTERS_GC = "SerialKiller";
	public const string ID_KILL_NR_FLYING_MONSTER_GC = "Airstrike";
	public const string ID_KILL_NR_LARGE_MONSTER_GC = "BloodyMary";
    public const string ID_WIN_NR_CONSECUTIVE_ONLINE_VERSUS_GC = "HardKill";
	public const string ID_WIN_NR_ONLINE_VERSUS_TOTAL_GC = "KingHill";
	public const string ID_COLLECT_NR_MUFFINS_IN_ONE_COOP_GC = "TagTeam";
	public const string ID_COLLECT_NR_MUFFINS_IN_COOP_TOTAL_GC = "DivisionLabor";
    public const string ID_PLAY_NR_ONLINE_MATCHES_GC = "Mercenary";
	public const string ID_UPGRADE_ALL_CHARACTERS_GC = "FullHouse";
	public const string ID_REACH_CHARACTERLEVEL_NR_GC = "Legend";
	public const string ID_PRESTIGE_MODE_GC = "Dynasty";
	public const string ID_DIE_NR_IN_FIRE_GC = "ConsolationPrize";
    public const string ID_REVIVE_NR_COOP_GC = "PlayDoctor";
	public const string ID_DROP_POOP_ENEMY_HEAD_GC = "DeathFromAbove";
	public const string ID_COLLECT_NR_MUFFINS_WITHOUT_ENEMY_KILLS_GC = "FlawlessVictory";
	public const string ID_GET_FIRST_MUFFIN_IN_ONLINE_VERSUS_GC = "FirstBlood";
	public const string ID_DO_NR_DOUBLE_JUMPS_GC = "JackRabbit";
	
	
	/// <summary>
	/// Display titles, handed to PostAchievementByID as achievementName together with the matching
	/// ID. Several of these differ from their _GC key only in spacing or punctuation, so the two
	/// are not interchangeable.
	/// </summary>
	public const string NAME_KILL_NR_KNIGHT = "Champion";
	public const string NAME_KILL_NR_MAGE = "BattleMage";
	public const string NAME_KILL_NR_GNOME = "Home-made Shotgun";
	public const string NAME_KILL_NR_ARCHER = "Robbing Hood";
	public const string NAME_KILL_NR_CYCLOPS = "Killer Look";
	public const string NAME_KILL_NR_NINJAKITTY = "NinjaStyle";
	public const string NAME_KILL_NR_DRAGON = "Barbeque";
	public const string NAME_KILL_NR_MONKEY = "Mad in the Jungle";
	public const string NAME_KILL_NR_UNICORN = "Candy Mountains";
	public const string NAME_KILL_NR_ZOMBIE = "Candy Rivers";
	public const string NAME_KILL_NR_GRIZZLY = "The Chopper";
	public const string NAME_KILL_NR_BIRD = "Mighty Eggs";
	public const string NAME_KILL_NR_FROG = "Swamp Thing";
	public const string NAME_KILL_NR_RAINBOWMAN = "HappyLand";
	public const string NAME_KILL_NR_BULL = "El Toro";
	public const string NAME_KILL_NR_PUMPKING = "Bowler";
	public const string NAME_KILL_NR_PANDA = "Wrestlemania";
	public const string NAME_FREEZE_NR_YETI = "Frosty";
	public const string NAME_KILL_NR_MONSTERHOPPER = "It's a me";
	public const string NAME_SUCK_NR_BALCKHOLE = "Other Realm";
	public const string NAME_KILL_NR_FROGTONGUE = "Quad Prey";
	public const string NAME_KILL_NR_PUMPKIN_STRIKE = "Rollin";
	public const string NAME_KILL_NR_UNICRONPOOP = "Stinky Business";
	public const string NAME_KILL_NR_NUKE = "Pyrotechnics";
	public const string NAME_COLLECT_NR_MUFFIN_FOREST = "Forest Ranger";
	public const string NAME_COLLECT_NR_MUFFIN_WINDMILL = "Blowing in the Wind";
	public const string NAME_COLLECT_NR_MUFFIN_CASTLE = "Castle Crasher";
	public const string NAME_COLLECT_NR_MUFFIN_GHOSTTOWN = "Ghost Buster";
	public const string NAME_COLLECT_NR_MUFFIN_GRAVEYARD = "Trick or Treat";
	public const string NAME_COLLECT_NR_MUFFIN_CHRISTMAS = "Ho Ho Ho";
	public const string NAME_REACH_NIGHTSKY_HEIGHT_BEANSTALK = "Night Sky";
	public const string NAME_BEAT_DIABLO = "Lord of Destruction";
	public const string NAME_COLLECT_NR_MUFFINS_TOTAL_L1 = "Kitchen Helper";
	public const string NAME_COLLECT_NR_MUFFINS_TOTAL_L2 = "Master Chef";
	public const string NAME_COLLECT_NR_MUFFINS_TOTAL_L3 = "Hardcore Cook";
	public const string NAME_KILL_NR_MONSTERS_TOTAL_L1 = "Weekend Hunter";
	public const string NAME_KILL_NR_MONSTERS_TOTAL_L2 = "The Big Hunt";
	public const string NAME_KILL_NR_MONSTERS_TOTAL_L3 = "Heavy Industry";
	public const string NAME_KILL_NR_SMALL_MONSTERS = "Serial Killer";
	public const string NAME_KILL_NR_FLYING_MONSTER = "Airstrike";
	public const string NAME_KILL_NR_LARGE_MONSTER = "Bloody Mary";
    public const string NAME_WIN_NR_CONSECUTIVE_ONLINE_VERSUS = "Hard to Kill";
	public const string NAME_WIN_NR_ONLINE_VERSUS_TOTAL = "King of the Hill";
	public const string NAME_COLLECT_NR_MUFFINS_IN_ONE_COOP = "Tag Team";
	public const string NAME_COLLECT_NR_MUFFINS_IN_COOP_TOTAL = "Divisionof Labor";
    public const string NAME_PLAY_NR_ONLINE_MATCHES = "Mercenary";
	public const string NAME_UPGRADE_ALL_CHARACTERS = "Full House";
	public const string NAME_REACH_CHARACTERLEVEL_NR = "Legend";
	public const string NAME_PRESTIGE_MODE = "Dynasty";
	public const string NAME_DIE_NR_IN_FIRE = "Consolation Prize";
    public const string NAME_REVIVE_NR_COOP = "Play Doctor";
	public const string NAME_DROP_POOP_ENEMY_HEAD = "Death from Above";
	public const string NAME_COLLECT_NR_MUFFINS_WITHOUT_ENEMY_KILLS = "Flawless Victory";
	public const string NAME_GET_FIRST_MUFFIN_IN_ONLINE_VERSUS = "First Blood";
	public const string NAME_DO_NR_DOUBLE_JUMPS = "JackRabbit";
	
	
	
	
	private const string NAME_UNLOCK_LEVEL_FOREST = "UnlockLevelForest";
	private const string NAME_UNLOCK_LEVEL_WIND_MILL = "UnlockLevelWindMill";
	private const string NAME_UNLOCK_LEVEL_CASTLE = "UnlockLevelCastle";
	private const string NAME_UNLOCK_LEVEL_GHOST_TOWN = "UnlockLevelGhostTown";
	private const string NAME_UNLOCK_LEVEL_LAVA_PIT = "UnlockLevelLavaPit";
	
	//IDs for Leaderboards on OpenFeint
    private const string ID_LEADERBOARD_TOTAL_ONLINE_VERSUS_MATCHES_WON = "4";

    /// <summary>
    /// OpenFeint leaderboard IDs. PostLeaderboardResultByID passes them to SubmitScore as strings
    /// without parsing, unlike achievement IDs, which are converted with int.Parse.
    /// </summary>
    private const string ID_LEADERBOARD_TOTAL_MUFFINS = "885957";
    private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_BRIDGE = "885887";
    private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_FOREST = "885897";
    private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_WIND_MILL = "885907";
    private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_CASTLE = "885917";
    private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_GHOST_TOWN = "885927";
    private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_GRAVEYARD = "945826";
    private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_LAVA_PIT = "885937";
	private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_BEANSTALK = "1005957";
	private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_CHRISTMAS = "1025347";
	
	//IDs for Leaderboards on Game Center
	private const string ID_LEADERBOARD_TOTAL_ONLINE_VERSUS_MATCHES_WON_GC = "OnlineMatchesWon";

    /// <summary>
    /// Game Center leaderboard keys. LeaderboardIDForLevel returns the per-level ones, with a
    /// suffix added in demo builds, and PostLeaderboardResult passes them along beside the
    /// OpenFeint IDs.
    /// </summary>
    private const string ID_LEADERBOARD_TOTAL_MUFFINS_GC = "MuffinsTotal";
    private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_BRIDGE_GC = "BridgeMuffins";
    private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_FOREST_GC = "ForestMuffins";
    private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_WIND_MILL_GC = "WindmillMuffins";
    private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_CASTLE_GC = "CastleMuffins";
    private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_GHOST_TOWN_GC = "GhostTownMuffins";
    private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_GRAVEYARD_GC = "GraveyardMuffins";
    private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_LAVA_PIT_GC = "LavaMuffins";
	private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_BEANSTALK_GC = "BeanstalkMuffins";
	private const string ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_CHRISTMAS_GC = "SantaVille";
	
	/// <summary>
	/// Values run from 0 (TotalMuffins) to 10 (TotalOnlineVersusWins) in declaration order. The
	/// per-level order here is not the level index order used by LeaderboardIDForLevel: Forest is
	/// enum value 2 but level 1, and Christmas is enum value 9 but level 2. Casting between the two
	/// picks the wrong board.
	/// </summary>
	public enum Leaderboard{
        TotalMuffins,
        TotalMuffinsOnLevelBridge,
        TotalMuffinsOnLevelForest,
        TotalMuffinsOnLevelWindMill,
        TotalMuffinsOnLevelCastle,
        TotalMuffinsOnLevelGhostTown,
        TotalMuffinsOnLevelGraveyard,
        TotalMuffinsOnLevelLavaPit,
		TotalMuffinsOnLevelBeanstalk,
		TotalMuffinsOnLevelChristmas,
		
        TotalOnlineVersusWins
    }
	
	private static Dictionary<string, int> kx;

		
	/// <summary>
	/// Turns a level index into its per-level muffin leaderboard key by returning one of the _GC
	/// strings, not an OpenFeint ID. It does not read or change any state. The only input besides
	/// level is GConst.DemoBuild, which decides the suffix.
	/// </summary>
	public static string LeaderboardIDForLevel(int level)
	{
		string result;

        // Levels 0 to 8 map to Bridge, Forest, Christmas, Graveyard, WindMill, Castle, GhostTown,
        // LavaPit and Beanstalk in that order. Reordering the cases changes which board every
        // existing level reports to.
        switch (level) {
        case 0:
			result = ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_BRIDGE_GC;
			break;
        case 1:
            result = ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_FOREST_GC;
            break;
		case 2:
            // Level 2 is Christmas and WindMill only comes at level 4, so this table cannot be
            // rebuilt by sorting the Leaderboard enum.
            result = ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_CHRISTMAS_GC;
            break;
        case 3:
            result = ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_GRAVEYARD_GC;
            break;
        case 4:
            result = ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_WIND_MILL_GC;
            break;
        case 5:
            result = ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_CASTLE_GC;
            break;
        case 6:
            result = ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_GHOST_TOWN_GC;
            break;
        case 7:
            result = ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_LAVA_PIT_GC;
            break;
		case 8:
            result = ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_BEANSTALK_GC;
            break;
        // Any level outside 0 to 8, negatives included, falls back to the Bridge board. For
        // example, level 9 or -1 returns "BridgeMuffins", so an out-of-range index never throws
        // and is not reported as an error.
        default:
            result = ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_BRIDGE_GC;
            break;
        }

        // The suffix is added after the switch, so it also applies to the default fallback. In a
        // demo build, level 3 gives "GraveyardMuffinsFREE" and level 42 gives "BridgeMuffinsFREE".
        if (GConst.DemoBuild) {
            result += "FREE";
        }

        return result;
	}
	
	/// <summary>
	/// Resubmits one achievement as a full unlock, but only when PostAchievementByID has stored its
	/// persistent flag earlier. Achievements that never reached 100 percent are skipped without any
	/// effect.
	/// </summary>
	private static void TryToRePostAchievement(string achievementID, string achievementIDGC)
	{
		// The key must be built exactly as in PostAchievementByID: the same prefix followed by the
		// raw ID string. A change to either side alone means the refresh never finds the stored
		// flag. The default of 0 means a missing key counts as not unlocked, and only a stored
		// value of exactly 1 triggers the resubmission.
		if (EPP.GetInt("PP_AchievementUnlocked_For_Real" + achievementID, 0) == 1 && GConst.UseOpenfeint) {
			// re post the achievement
			OpenFeintController.Instance.SubmitAchievement(int.Parse(achievementID));
		}
	}
	
	/// <summary>
	/// Walks a fixed list of 19 achievements and calls TryToRePostAchievement for each one. Each
	/// call reads and acts on its own flag, so one achievement's state never affects another's.
	/// Achievements missing from this list, such as the per-monster kill ones, are not resubmitted
	/// here even if their flag is stored.
	/// </summary>
	public static void SocialNetworkRefreshAchievements ()
	{
		TryToRePostAchievement(Achievements.ID_SUCK_NR_BALCKHOLE, Achievements.ID_SUCK_NR_BALCKHOLE_GC);
		TryToRePostAchievement(Achievements.ID_KILL_NR_FROGTONGUE, Achievements.ID_KILL_NR_FROGTONGUE_GC);
		TryToRePostAchievement(Achievements.ID_KILL_NR_PUMPKIN_STRIKE, Achievements.ID_KILL_NR_PUMPKIN_STRIKE_GC);
		TryToRePostAchievement(Achievements.ID_KILL_NR_UNICRONPOOP, Achievements.ID_KILL_NR_UNICRONPOOP_GC);
		TryToRePostAchievement(Achievements.ID_KILL_NR_NUKE, Achievements.ID_KILL_NR_NUKE_GC);
		
		TryToRePostAchievement(Achievements.ID_COLLECT_NR_MUFFIN_FOREST, Achievements.ID_COLLECT_NR_MUFFIN_FOREST_GC);
		TryToRePostAchievement(Achievements.ID_COLLECT_NR_MUFFIN_WINDMILL, Achievements.ID_COLLECT_NR_MUFFIN_WINDMILL_GC);
		TryToRePostAchievement(Achievements.ID_COLLECT_NR_MUFFIN_CASTLE, Achievements.ID_COLLECT_NR_MUFFIN_CASTLE_GC);
		TryToRePostAchievement(Achievements.ID_COLLECT_NR_MUFFIN_GHOSTTOWN, Achievements.ID_COLLECT_NR_MUFFIN_GHOSTTOWN_GC);
		TryToRePostAchievement(Achievements.ID_COLLECT_NR_MUFFIN_GRAVEYARD, Achievements.ID_COLLECT_NR_MUFFIN_GRAVEYARD_GC);
		TryToRePostAchievement(Achievements.ID_COLLECT_NR_MUFFIN_CHRISTMAS, Achievements.ID_COLLECT_NR_MUFFIN_CHRISTMAS_GC);
		
		// This entry and the next one are passed through int.Parse like the rest when their flag
		// is set. Adding a new entry with an ID that cannot be parsed would throw here once that
		// achievement has been unlocked.
		TryToRePostAchievement(Achievements.ID_WIN_NR_CONSECUTIVE_ONLINE_VERSUS, Achievements.ID_WIN_NR_CONSECUTIVE_ONLINE_VERSUS_GC);
		TryToRePostAchievement(Achievements.ID_REACH_CHARACTERLEVEL_NR, Achievements.ID_REACH_CHARACTERLEVEL_NR_GC);
		
		// These calls only resubmit the unlock. No progress percentage is sent, because
		// TryToRePostAchievement always uses the single-argument SubmitAchievement form.
		TryToRePostAchievement(Achievements.ID_DROP_POOP_ENEMY_HEAD, Achievements.ID_DROP_POOP_ENEMY_HEAD_GC);
		TryToRePostAchievement(Achievements.ID_COLLECT_NR_MUFFINS_WITHOUT_ENEMY_KILLS, Achievements.ID_COLLECT_NR_MUFFINS_WITHOUT_ENEMY_KILLS_GC);
		TryToRePostAchievement(Achievements.ID_GET_FIRST_MUFFIN_IN_ONLINE_VERSUS, Achievements.ID_GET_FIRST_MUFFIN_IN_ONLINE_VERSUS_GC);
		
		TryToRePostAchievement(Achievements.ID_BEAT_DIABLO, Achievements.ID_BEAT_DIABLO_GC);
		TryToRePostAchievement(Achievements.ID_PRESTIGE_MODE, Achievements.ID_PRESTIGE_MODE_GC);
		TryToRePostAchievement(Achievements.ID_UPGRADE_ALL_CHARACTERS, Achievements.ID_UPGRADE_ALL_CHARACTERS_GC);
	}
	
	/// <summary>
	/// Performs the actual submission for one achievement. A percentage of exactly 100 is sent as a
	/// full unlock and recorded persistently, and any other value is sent as progress. Nothing
	/// happens when the controller is unavailable or OpenFeint is switched off in GConst.
	/// </summary>
	private static void PostAchievementByID(string achievementID, string achievementIDGC, string achievementName, float achievementPercentCompleted, int counter)
	{
		// Both conditions must hold. If the controller instance tests false or GConst.UseOpenfeint
		// is off, the method returns without submitting anything and without writing the flag, so
		// a later refresh has nothing to resubmit.
		if(OpenFeintController.Instance && GConst.UseOpenfeint){
			// This is an exact float comparison. The one-argument PostAchievement overload passes
			// 100f and so always lands here. A computed value such as 99.99 or 100.0001 takes the
			// progress branch instead, and no flag is stored.
			if (achievementPercentCompleted == 100) {
				// int.Parse turns the numeric string into the integer the controller expects, for
				// example "1196752" becomes 1196752. A non-numeric ID would throw a
				// FormatException at this point.
				OpenFeintController.Instance.SubmitAchievement(int.Parse(achievementID));
				// The flag is written as soon as the submit call returns, and no result from it is
				// checked. Repeated unlocks just write 1 again, so posting the same unlock twice
				// leaves the stored state unchanged.
				EPP.SetInt("PP_AchievementUnlocked_For_Real" + achievementID, 1);
			} else {
				// Progress is forwarded as given, with no clamping. Values below 0 or above 100,
				// apart from exactly 100, reach the service unchanged.
				OpenFeintController.Instance.SubmitAchievement(int.Parse(achievementID), achievementPercentCompleted);
			}
		}
	
	}
	
	/// <summary>
	/// Matches achievementID against the known ID constants and forwards the matching Game Center
	/// key and display name, along with the unchanged percentage and counter, to
	/// PostAchievementByID. There is no default case, so an ID string that matches no constant,
	/// including null, does nothing at all.
	/// </summary>
	public static void PostAchievement(string achievementID, float achievementPercentCompleted, int counter)
	{
		// A C# string switch compares the value exactly and case-sensitively against each constant
		// label. Because every label is a distinct constant, the order of the cases has no effect
		// on which one runs.
		switch (achievementID){

		case Achievements.ID_BEAT_DIABLO:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_BEAT_DIABLO_GC, 
				Achievements.NAME_BEAT_DIABLO,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_COLLECT_NR_MUFFIN_CASTLE:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_COLLECT_NR_MUFFIN_CASTLE_GC, 
				Achievements.NAME_COLLECT_NR_MUFFIN_CASTLE,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_COLLECT_NR_MUFFIN_FOREST:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_COLLECT_NR_MUFFIN_FOREST_GC, 
				Achievements.NAME_COLLECT_NR_MUFFIN_FOREST,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_COLLECT_NR_MUFFIN_GHOSTTOWN:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_COLLECT_NR_MUFFIN_GHOSTTOWN_GC, 
				Achievements.NAME_COLLECT_NR_MUFFIN_GHOSTTOWN,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_COLLECT_NR_MUFFIN_GRAVEYARD:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_COLLECT_NR_MUFFIN_GRAVEYARD_GC, 
				Achievements.NAME_COLLECT_NR_MUFFIN_GRAVEYARD,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_COLLECT_NR_MUFFIN_CHRISTMAS:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_COLLECT_NR_MUFFIN_CHRISTMAS_GC, 
				Achievements.NAME_COLLECT_NR_MUFFIN_CHRISTMAS,
				achievementPercentCompleted, 
				counter
			);
			break;
		// Every case has the same shape: the incoming ID is forwarded as is, and only the _GC key
		// and NAME_ title are picked for this specific achievement. A new achievement needs a
		// matching case here, or posts for it are silently dropped.
		case Achievements.ID_REACH_NIGHTSKY_HEIGHT_BEANSTALK:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_REACH_NIGHTSKY_HEIGHT_BEANSTALK_GC, 
				Achievements.NAME_REACH_NIGHTSKY_HEIGHT_BEANSTALK,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_COLLECT_NR_MUFFIN_WINDMILL:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_COLLECT_NR_MUFFIN_WINDMILL_GC, 
				Achievements.NAME_COLLECT_NR_MUFFIN_WINDMILL,
				achievementPercentCompleted, 
				counter
			);
			break;
		// This case and the next dispatch IDs with the short form noted at their declarations.
		// They still reach int.Parse inside PostAchievementByID, like every other case.
		case Achievements.ID_COLLECT_NR_MUFFINS_IN_COOP_TOTAL:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_COLLECT_NR_MUFFINS_IN_COOP_TOTAL_GC, 
				Achievements.NAME_COLLECT_NR_MUFFINS_IN_COOP_TOTAL,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_COLLECT_NR_MUFFINS_IN_ONE_COOP:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_COLLECT_NR_MUFFINS_IN_ONE_COOP_GC, 
				Achievements.NAME_COLLECT_NR_MUFFINS_IN_ONE_COOP,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L1:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L1_GC, 
				Achievements.NAME_COLLECT_NR_MUFFINS_TOTAL_L1,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L2:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L2_GC, 
				Achievements.NAME_COLLECT_NR_MUFFINS_TOTAL_L2,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L3:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_COLLECT_NR_MUFFINS_TOTAL_L3_GC, 
				Achievements.NAME_COLLECT_NR_MUFFINS_TOTAL_L3,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_COLLECT_NR_MUFFINS_WITHOUT_ENEMY_KILLS:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_COLLECT_NR_MUFFINS_WITHOUT_ENEMY_KILLS_GC, 
				Achievements.NAME_COLLECT_NR_MUFFINS_WITHOUT_ENEMY_KILLS,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_DIE_NR_IN_FIRE:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_DIE_NR_IN_FIRE_GC, 
				Achievements.NAME_DIE_NR_IN_FIRE,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_DO_NR_DOUBLE_JUMPS:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_DO_NR_DOUBLE_JUMPS_GC, 
				Achievements.NAME_DO_NR_DOUBLE_JUMPS,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_DROP_POOP_ENEMY_HEAD:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_DROP_POOP_ENEMY_HEAD_GC, 
				Achievements.NAME_DROP_POOP_ENEMY_HEAD,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_GET_FIRST_MUFFIN_IN_ONLINE_VERSUS:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_GET_FIRST_MUFFIN_IN_ONLINE_VERSUS_GC, 
				Achievements.NAME_GET_FIRST_MUFFIN_IN_ONLINE_VERSUS,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_ARCHER:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_ARCHER_GC, 
				Achievements.NAME_KILL_NR_ARCHER,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_BIRD:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_BIRD_GC, 
				Achievements.NAME_KILL_NR_BIRD,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_BULL:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_BULL_GC, 
				Achievements.NAME_KILL_NR_BULL,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_CYCLOPS:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_CYCLOPS_GC, 
				Achievements.NAME_KILL_NR_CYCLOPS,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_PUMPKING:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_PUMPKING_GC, 
				Achievements.NAME_KILL_NR_PUMPKING,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_PANDA:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_PANDA_GC, 
				Achievements.NAME_KILL_NR_PANDA,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_FREEZE_NR_YETI:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_FREEZE_NR_YETI_GC, 
				Achievements.NAME_FREEZE_NR_YETI,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_DRAGON:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_DRAGON_GC, 
				Achievements.NAME_KILL_NR_DRAGON,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_FLYING_MONSTER:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_FLYING_MONSTER_GC, 
				Achievements.NAME_KILL_NR_FLYING_MONSTER,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_FROG:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_FROG_GC, 
				Achievements.NAME_KILL_NR_FROG,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_FROGTONGUE:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_FROGTONGUE_GC, 
				Achievements.NAME_KILL_NR_FROGTONGUE,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_PUMPKIN_STRIKE:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_PUMPKIN_STRIKE_GC, 
				Achievements.NAME_KILL_NR_PUMPKIN_STRIKE,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_GNOME:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_GNOME_GC, 
				Achievements.NAME_KILL_NR_GNOME,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_GRIZZLY:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_GRIZZLY_GC, 
				Achievements.NAME_KILL_NR_GRIZZLY,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_KNIGHT:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_KNIGHT_GC, 
				Achievements.NAME_KILL_NR_KNIGHT,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_LARGE_MONSTER:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_LARGE_MONSTER_GC, 
				Achievements.NAME_KILL_NR_LARGE_MONSTER,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_MAGE:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_MAGE_GC, 
				Achievements.NAME_KILL_NR_MAGE,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_MONKEY:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_MONKEY_GC, 
				Achievements.NAME_KILL_NR_MONKEY,
				achievementPercentCompleted, 
				counter
			);
			break;
		// The three monster-total tiers have three separate cases. Posting to one tier never posts
		// to the others, so a caller that wants all tiers updated must call PostAchievement once
		// per tier.
		case Achievements.ID_KILL_NR_MONSTERS_TOTAL_L1:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_MONSTERS_TOTAL_L1_GC, 
				Achievements.NAME_KILL_NR_MONSTERS_TOTAL_L1,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_MONSTERS_TOTAL_L2:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_MONSTERS_TOTAL_L2_GC, 
				Achievements.NAME_KILL_NR_MONSTERS_TOTAL_L2,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_MONSTERS_TOTAL_L3:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_MONSTERS_TOTAL_L3_GC, 
				Achievements.NAME_KILL_NR_MONSTERS_TOTAL_L3,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_MONSTERHOPPER:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_MONSTERHOPPER_GC, 
				Achievements.NAME_KILL_NR_MONSTERHOPPER,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_NINJAKITTY:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_NINJAKITTY_GC, 
				Achievements.NAME_KILL_NR_NINJAKITTY,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_NUKE:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_NUKE_GC, 
				Achievements.NAME_KILL_NR_NUKE,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_RAINBOWMAN:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_RAINBOWMAN_GC, 
				Achievements.NAME_KILL_NR_RAINBOWMAN,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_SMALL_MONSTERS:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_SMALL_MONSTERS_GC, 
				Achievements.NAME_KILL_NR_SMALL_MONSTERS,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_UNICORN:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_UNICORN_GC, 
				Achievements.NAME_KILL_NR_UNICORN,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_UNICRONPOOP:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_UNICRONPOOP_GC, 
				Achievements.NAME_KILL_NR_UNICRONPOOP,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_KILL_NR_ZOMBIE:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_KILL_NR_ZOMBIE_GC, 
				Achievements.NAME_KILL_NR_ZOMBIE,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_PLAY_NR_ONLINE_MATCHES:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_PLAY_NR_ONLINE_MATCHES_GC, 
				Achievements.NAME_PLAY_NR_ONLINE_MATCHES,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_PRESTIGE_MODE:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_PRESTIGE_MODE_GC, 
				Achievements.NAME_PRESTIGE_MODE,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_REACH_CHARACTERLEVEL_NR:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_REACH_CHARACTERLEVEL_NR_GC, 
				Achievements.NAME_REACH_CHARACTERLEVEL_NR,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_REVIVE_NR_COOP:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_REVIVE_NR_COOP_GC, 
				Achievements.NAME_REVIVE_NR_COOP,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_SUCK_NR_BALCKHOLE:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_SUCK_NR_BALCKHOLE_GC, 
				Achievements.NAME_SUCK_NR_BALCKHOLE,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_UPGRADE_ALL_CHARACTERS:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_UPGRADE_ALL_CHARACTERS_GC, 
				Achievements.NAME_UPGRADE_ALL_CHARACTERS,
				achievementPercentCompleted, 
				counter
			);
			break;
		// A full unlock of this ID through PostAchievementByID stores the flag that
		// SocialNetworkRefreshAchievements looks for, because this ID is one of the entries in
		// that list.
		case Achievements.ID_WIN_NR_CONSECUTIVE_ONLINE_VERSUS:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_WIN_NR_CONSECUTIVE_ONLINE_VERSUS_GC, 
				Achievements.NAME_WIN_NR_CONSECUTIVE_ONLINE_VERSUS,
				achievementPercentCompleted, 
				counter
			);
			break;
		case Achievements.ID_WIN_NR_ONLINE_VERSUS_TOTAL:
			Achievements.PostAchievementByID(
				achievementID, 
				Achievements.ID_WIN_NR_ONLINE_VERSUS_TOTAL_GC, 
				Achievements.NAME_WIN_NR_ONLINE_VERSUS_TOTAL,
				achievementPercentCompleted, 
				counter
			);
			break;
		}
	}
	
	
	/// <summary>
	/// Convenience overload that posts a full unlock. It passes exactly 100f, which takes the
	/// unlock-and-flag branch in PostAchievementByID, and a counter of 0.
	/// </summary>
	public static void PostAchievement(string achievementID)
	{
		PostAchievement(achievementID, 100f, 0);
	}
	
	/// <summary>
	/// Opens the OpenFeint dashboard under the same two-part guard as submissions. When the
	/// controller instance tests false or OpenFeint is switched off, the call does nothing.
	/// </summary>
	public static void SocialNetworkShowAchievements ()
	{
		if (OpenFeintController.Instance && GConst.UseOpenfeint)
		{
			OpenFeintController.Instance.OpenDashboard();
		}
	}
	
	public static void SocialNetworkShowLeaderboards ()
	{

	}

	/// <summary>
	/// Reports network reachability only, read from ConditionalCompile.IsNetworkReachable. It
	/// checks neither GConst.UseOpenfeint nor the controller instance, so a true result does not
	/// mean a later submission will be sent.
	/// </summary>
	public static bool SocialNetworkIsAvailable ()
	{
		return ConditionalCompile.IsNetworkReachable;
	}
	
	public static void SocialNetworkInitialize ()
	{
	}


	/// <summary>
	/// Submits one score to a leaderboard using the OpenFeint string ID under the same guard as
	/// achievements. Unlike achievements, nothing is stored through EPP, so scores are never
	/// resubmitted by this class.
	/// </summary>
	private static void PostLeaderboardResultByID(string leaderboardID, string leaderboardIDGC, int score)
	{
		if(OpenFeintController.Instance && GConst.UseOpenfeint){
			// The score goes to SubmitScore unchanged. Negative or zero scores are not filtered
			// here.
			OpenFeintController.Instance.SubmitScore(leaderboardID, score);
		}
	}
	
	
    /// <summary>
    /// Chooses the OpenFeint ID and Game Center key for a Leaderboard value and forwards them with
    /// the score to PostLeaderboardResultByID. All 11 enum members have a case. There is no
    /// default, so an integer cast to Leaderboard outside 0 to 10 is ignored without any error.
    /// </summary>
    public static void PostLeaderboardResult (Achievements.Leaderboard leaderboard, int score)
	{
		// The cases are not listed in enum order, which does not matter for a switch. To check
		// coverage after adding an enum member, compare by name, not by position.
		switch (leaderboard) {
			
		case Achievements.Leaderboard.TotalMuffins:
			PostLeaderboardResultByID( 
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS,
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_GC,
				score
			);
			break;
		case Achievements.Leaderboard.TotalMuffinsOnLevelBridge:
			PostLeaderboardResultByID( 
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_BRIDGE,
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_BRIDGE_GC,
				score
			);
			break;
		case Achievements.Leaderboard.TotalOnlineVersusWins:
			PostLeaderboardResultByID( 
				Achievements.ID_LEADERBOARD_TOTAL_ONLINE_VERSUS_MATCHES_WON,
				Achievements.ID_LEADERBOARD_TOTAL_ONLINE_VERSUS_MATCHES_WON_GC,
				score
			);
			break;
		case Achievements.Leaderboard.TotalMuffinsOnLevelCastle:
			PostLeaderboardResultByID( 
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_CASTLE,
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_CASTLE_GC,
				score
			);
			break;
		case Achievements.Leaderboard.TotalMuffinsOnLevelForest:
			PostLeaderboardResultByID( 
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_FOREST,
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_FOREST_GC,
				score
			);
			break;
		case Achievements.Leaderboard.TotalMuffinsOnLevelGhostTown:
			PostLeaderboardResultByID( 
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_GHOST_TOWN,
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_GHOST_TOWN_GC,
				score
			);
			break;
		case Achievements.Leaderboard.TotalMuffinsOnLevelGraveyard:
			PostLeaderboardResultByID( 
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_GRAVEYARD,
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_GRAVEYARD_GC,
				score
			);
			break;
		case Achievements.Leaderboard.TotalMuffinsOnLevelLavaPit:
			PostLeaderboardResultByID( 
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_LAVA_PIT,
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_LAVA_PIT_GC,
				score
			);
			break;
		case Achievements.Leaderboard.TotalMuffinsOnLevelWindMill:
			PostLeaderboardResultByID( 
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_WIND_MILL,
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_WIND_MILL_GC,
				score
			);
			break;
		case Achievements.Leaderboard.TotalMuffinsOnLevelBeanstalk:
			PostLeaderboardResultByID( 
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_BEANSTALK,
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_BEANSTALK_GC,
				score
			);
			break;
		// The Christmas board is the last enum member with a case. If a new Leaderboard member has
		// no case here, its scores are dropped without any error.
		case Achievements.Leaderboard.TotalMuffinsOnLevelChristmas:
			PostLeaderboardResultByID( 
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_CHRISTMAS,
				Achievements.ID_LEADERBOARD_TOTAL_MUFFINS_ON_LEVEL_CHRISTMAS_GC,
				score
			);
			break;
		}
    
	}


}
