public enum MonsterType
{
}
