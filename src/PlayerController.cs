using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player: its characters (one shown at a time), lives, immunity and death. What happens to it
/// is reported to the running game mode, which decides.
/// </summary>
public class PlayerController : MonoBehaviour
{
	/// <summary>Indexed by PlayerType.CharacterType.</summary>
	public PlayerType[] characters;
	public AudioClip transformSound;
	public int PlayerID;
	public bool IsRemote;
	public int maxLives = 3;
	public float injuryImmunityTime = 2f;
	public float stunTime = 1f;
	public GameObject immunityEdges;
	public GameObject speedTrail;
	public GameObject santaSack;
	/// <summary>Over Game Center: the glow that tells the two players apart.</summary>
	public GameObject aura;
	/// <summary>The mines this player laid, by PoolIndex.</summary>
	public List<Mine> mines = new List<Mine>();
	public List<PlayerType.CharacterType> unlockedCharacters = new List<PlayerType.CharacterType>();
	public bool controllable = true;
	public bool Alive;
	public bool HadFirstJumped;
	public PlayerType CurrentPlayerType;
	int lives;
	bool godMode;
	bool[] perks = new bool[6];

	public bool IsLocal
	{
		get { return !IsRemote; }
	}

	public int PrestigeModeLevel { get; set; }

	public PlayerType.CharacterType CurrentPlayerCharacterType
	{
		get { return CurrentPlayerType.PlayerCharacterType; }
	}

	public Transform XForm
	{
		get { return transform; }
	}

	public AudioSource AudioSource
	{
		get { return audio; }
	}

	public NetworkView NView
	{
		get { return networkView; }
	}

	public int Lives
	{
		get { return lives; }
	}

	void Awake()
	{
		PrestigeModeLevel = PrefsWriter.GetValueCS<int>("PrestigeMode", 0);
		if (!CurrentPlayerType)
		{
			CurrentPlayerType = characters[0];
		}
		GamePlayController.Handler.OnPlayerHasAwaken(this);
	}

	/// <summary>Back in play with full lives, showing only the current character.</summary>
	public void ShowAndSpawn()
	{
		gameObject.SetActiveRecursively(true);
		foreach (PlayerType character in characters)
		{
			if (character)
			{
				character.gameObject.SetActiveRecursively(character == CurrentPlayerType);
			}
		}
		SetActive(immunityEdges, false);
		SetActive(speedTrail, false);
		SetActive(santaSack, false);
		Alive = true;
		godMode = false;
		controllable = true;
		HadFirstJumped = false;
		lives = maxLives;
		ShowLives();
	}

	public void ActivateGO()
	{
		gameObject.active = true;
	}

	public void Deactivate()
	{
		gameObject.SetActiveRecursively(false);
	}

	public void SetPosition(Vector3 position)
	{
		transform.position = position;
	}

	public void ChangeWeaponLocal(PlayerType.CharacterType newCharacter)
	{
		PlayerType next = characters[(int)newCharacter];
		if (CurrentPlayerType)
		{
			CurrentPlayerType.gameObject.SetActiveRecursively(false);
			// The Bull's rage ends in the character it came from.
			if (next is Bull && next != CurrentPlayerType)
			{
				((Bull)next).PreviousPlayerCharacterType = CurrentPlayerCharacterType;
			}
		}
		CurrentPlayerType = next;
		next.gameObject.SetActiveRecursively(gameObject.active);
		AchievementManager.PlayerUsedLoadingTipsUpdate(next);
	}

	[RPC]
	public void ChangeWeaponRPC(int newCharacter)
	{
		ChangeWeaponLocal((PlayerType.CharacterType)newCharacter);
	}

	public void UpdateCharacterLevelsLocal()
	{
		foreach (PlayerType character in characters)
		{
			if (character)
			{
				character.RefreshLevel();
			}
		}
	}

	public void SetPerkActive(int perk, bool active)
	{
		perks[perk] = active;
	}

	public void Jump()
	{
		if (controllable && Alive)
		{
			HadFirstJumped = true;
			// A character with a power on the jump (the Yeti, the Bird) uses it.
			CurrentPlayerType.SendMessage("OnJump", this);
		}
	}

	/// <summary>An enemy's touch costs a life and gives a moment of immunity; the last life ends the run.</summary>
	public void TouchedByEnemy(EnemyModel enemy)
	{
		if (!Alive || godMode)
		{
			return;
		}
		lives--;
		ShowLives();
		if (lives <= 0)
		{
			enemy.CountKill();
			Kill();
			return;
		}
		GamePlayController.Handler.OnPlayerTurnEdgesRedForImmunity(injuryImmunityTime, PlayerID);
		StopCoroutine("GodModeTimer");
		StartCoroutine("GodModeTimer", injuryImmunityTime);
	}

	/// <summary>A fall into fire costs a life: with lives left the player is put back at respawnPosition.</summary>
	public void FallInFire(Vector3 respawnPosition)
	{
		if (!Alive)
		{
			return;
		}
		lives--;
		ShowLives();
		if (lives > 0)
		{
			GamePlayController.Handler.OnPlayerControllerSurvivedFire(this, respawnPosition);
		}
		else
		{
			AchievementManager.AchFeltInFireCheck(1);
			Kill();
		}
	}

	[RPC]
	public void StartKillPlayerRPC()
	{
		Kill();
	}

	void Kill()
	{
		if (!Alive)
		{
			return;
		}
		Alive = false;
		controllable = false;
		lives = 0;
		CurrentPlayerType.PlayAnimDie();
		GamePlayController.Handler.OnPlayerDied(this);
	}

	IEnumerator GodModeTimer(float seconds)
	{
		godMode = true;
		yield return new WaitForSeconds(seconds);
		godMode = false;
	}

	public bool InGodMode
	{
		get { return godMode; }
	}

	public void TurnEdgesRedForImmunity(float seconds)
	{
		StopCoroutine("ShowImmunityEdges");
		StartCoroutine("ShowImmunityEdges", seconds);
	}

	IEnumerator ShowImmunityEdges(float seconds)
	{
		SetActive(immunityEdges, true);
		yield return new WaitForSeconds(seconds);
		SetActive(immunityEdges, false);
	}

	public void Stun()
	{
		StopCoroutine("StunTimer");
		StartCoroutine("StunTimer");
	}

	IEnumerator StunTimer()
	{
		controllable = false;
		yield return new WaitForSeconds(stunTime);
		controllable = Alive;
	}

	public void SetPlayerSpeedTrailEnabled(bool enabled)
	{
		SetActive(speedTrail, enabled);
	}

	public void ClearParticles()
	{
		SetActive(speedTrail, false);
	}

	public void ShowSantaSack(bool show)
	{
		SetActive(santaSack, show);
	}

	public void ForceExitJapaneseEffect(bool restoreSpeed)
	{
	}

	public void DetonateMine(int poolIndex)
	{
		mines[poolIndex].Explode();
	}

	public void DetonateEggsAndMines()
	{
		foreach (Mine mine in mines)
		{
			if (mine.gameObject.active)
			{
				mine.Explode();
			}
		}
	}

	void ShowLives()
	{
		GameObject[] livesUI = GamePlayController.Instance.playerLivesUI;
		if (IsRemote || livesUI == null)
		{
			return;
		}
		for (int i = 0; i < livesUI.Length; i++)
		{
			livesUI[i].SetActiveRecursively(i < lives);
		}
	}

	static void SetActive(GameObject go, bool active)
	{
		if (go)
		{
			go.SetActiveRecursively(active);
		}
	}
}
