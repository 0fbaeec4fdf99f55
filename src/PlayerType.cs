using UnityEngine;

/// <summary>
/// One of the player's characters: a child of the player, shown while it is the current one.
/// </summary>
public class PlayerType : MonoBehaviour
{
	public enum CharacterType
	{
		Knight,
		Mage,
		Gnome,
		Archer,
		Cyclops,
		NinjaKitty,
		Dragon,
		Monkey,
		Unicorn,
		Zombie,
		Grizzly,
		Bird,
		Frog,
		RainbowMan,
		Bull,
		Health,
		PerkSlots,
		Unknown,
		PumpKing,
		Panda,
		Yeti
	}

	public CharacterType PlayerCharacterType;
	public AudioClip soundAppear;
	/// <summary>Kills with this character since the achievements were last checked.</summary>
	public int STATS_KILL_COUNT;
	public string animDie = "Die";

	public int CharacterLevel;

	void Awake()
	{
		RefreshLevel();
	}

	/// <summary>The upgrade level is stored per player mode under the character's name.</summary>
	public void RefreshLevel()
	{
		CharacterLevel = PrefsWriter.GetValueCSPM<int>(PlayerCharacterType.ToString(), 0);
	}

	public void StopAnimDie()
	{
		if (animation)
		{
			animation.Stop();
		}
	}

	public void PlayAnimDie()
	{
		if (animation)
		{
			animation.Play(animDie);
		}
	}
}
