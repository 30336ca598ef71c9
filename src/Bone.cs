/*
 * Bone pickup: on contact by a player-controlled Player or a non-player collider, it disables its
 * collider, drifts off for four seconds, then deactivates, plays a pickup sound and counts the
 * bone.
 */
using UnityEngine;

public class Bone : Collectible
{
	void OnTriggerEnter(Collider col)
	{
		if (!collider.enabled) return;

		Player player = col.transform.root.GetComponent<Player>();
		if (player != null)
		{
			if (!player.isPlayerControlled)
				return;
		}

		collider.enabled = false;
		iTween.MoveBy(gameObject, iTween.Hash("x", -10, "y", -7, "z", -8, "time", 4, "oncomplete", "DeactivateScent")); 

		if(GameManager.Instance.audiomanager != null)
			GameManager.Instance.audiomanager.playPickUpSound("collectbone");

		GameManager.Instance.UpdateBones();
	}

	public void OnDisable()
	{
		iTween.Stop(gameObject);
	}
}
