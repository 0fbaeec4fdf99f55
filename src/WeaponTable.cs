/// <summary>
/// Weapon data.
/// </summary>
public class WeaponTable
{
	/// <summary>What a hit carries to the enemy it kills.</summary>
	public class AttackInfo
	{
		public int damage;
		public PlayerController owner;

		public AttackInfo(int damage, PlayerController owner)
		{
			this.damage = damage;
			this.owner = owner;
		}
	}

	// Seconds an enemy stays frozen, by the Yeti's character level.
	public static float[] FROST_LENGTH_YETI = new float[] { 2.0f, 3.0f, 4.0f };
}
