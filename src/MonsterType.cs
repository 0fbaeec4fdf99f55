/// <summary>
/// The enemies, by the level they appear in (see AchievementManager.EnemyLoadingTipsUpdate).
/// </summary>
public enum MonsterType
{
	Goblin,		// forest, small
	Troll,		// forest, large
	Skeleton,	// graveyard, small
	Ghoul,		// graveyard, large
	Crow,		// ghost town, flying
	Rat,		// windmill, small
	Scarecrow,	// windmill, large
	Ogre,		// castle, large
	Bat,		// castle, flying
	Imp,		// castle, small
	Ghost,		// ghost town, small
	SnowGiant,	// Christmas, large
	Reindeer	// Christmas, flying
}
