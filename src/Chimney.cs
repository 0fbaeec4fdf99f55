using UnityEngine;

/// <summary>
/// The Christmas level's chimney: a player who carries a gift into it delivers the gift.
/// </summary>
public class Chimney : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		PlayerController pc = other.GetComponent<PlayerController>();
		if (!pc || !pc.Alive)
		{
			return;
		}
		// A carried gift rides on its carrier (OnPlayerTouchedGift).
		SantaGiftScript gift = pc.GetComponentInChildren<SantaGiftScript>();
		if (gift)
		{
			GamePlayController.Handler.OnPlayerDeliveredGift(pc, gift);
		}
	}
}
