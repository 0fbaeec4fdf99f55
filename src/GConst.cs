using UnityEngine;

/// <summary>
/// The game's build flags and balancing tables. Level tables are indexed by the level's number
/// (its scene index minus 2); character tables by PlayerType.CharacterType.
/// </summary>
public static class GConst
{
	public static bool DemoBuild = false;
	public static bool DemoModeCharacters = false;
	public static bool UseOpenfeint = true;
	public static bool Use3rdPartyAppStores = false;

	public static int DEMO_MAX_UNLOCKED_CHARACTER_ORDER_INDEX = 8;

	public static string[] LEVEL_NAMES = new string[] { "BRIDGE", "FOREST", "GRAVEYARD", "WINDMILL", "CASTLE", "GHOST TOWN", "CHRISTMAS", "LAVA PIT", "BEANSTALK" };

	public static float[] LEVEL_DIFFICULTY_XP_MULTIPLIER = new float[] { 0.5f, 0.8f, 1.0f, 1.0f, 1.2f, 1.4f, 1.2f, 1.6f, 1.0f };

	/// <summary>Prestige ranks 1 to 4 (index 0 to 3).</summary>
	public static float[] PRESTIGE_MODE_MULTIPLIER = new float[] { 1.3f, 1.6f, 2.0f, 2.5f };

	public static string[] CHARACTER_NAMES = new string[] { "Knight", "Mage", "Gnome", "Archer", "Cyclops", "NinjaKitty", "Dragon", "Monkey", "Unicorn", "Zombie", "Grizzly", "Bird", "Frog", "RainbowMan", "Bull", "Health", "PerkSlots", "Unknown", "PumpKing", "Panda", "Yeti" };

	/// <summary>The first four are the starting characters; the rest unlock by lifetime muffins in this order.</summary>
	public static PlayerType.CharacterType[] UNLOCK_ORDER = new PlayerType.CharacterType[] {
		PlayerType.CharacterType.Knight, PlayerType.CharacterType.Mage, PlayerType.CharacterType.Gnome, PlayerType.CharacterType.Archer,
		PlayerType.CharacterType.Cyclops, PlayerType.CharacterType.Health, PlayerType.CharacterType.NinjaKitty, PlayerType.CharacterType.Dragon,
		PlayerType.CharacterType.PerkSlots, PlayerType.CharacterType.Monkey, PlayerType.CharacterType.Bull, PlayerType.CharacterType.Unicorn,
		PlayerType.CharacterType.Zombie, PlayerType.CharacterType.Grizzly, PlayerType.CharacterType.Bird, PlayerType.CharacterType.Frog,
		PlayerType.CharacterType.RainbowMan, PlayerType.CharacterType.PumpKing, PlayerType.CharacterType.Panda, PlayerType.CharacterType.Yeti };
}
