/*
 * Powerup pickup: any trigger contact hands it to the endless collection manager, disables its
 * collider and flies it to just above and ahead of the contacting object, then deactivates it.
 */
using UnityEngine;

public class Powerup : Collectible
{
	public enum PowerupType
	{
		invincible,
		automode, 
		multiplier,
	    magnet
	}
	public PowerupType powerupType;

	void Start()
	{
	}

	public override void Update()
	{
		base.Update();
	}

	void OnTriggerEnter(Collider col)
	{
		GameManagerEndless.Instance.collectionmanager.CollectPowerup(this);
		collider.enabled = false;
		iTween.MoveTo(gameObject, iTween.Hash("position",col.gameObject.transform.position + new Vector3(0,1f,2f), "time", 0.4f, "oncomplete", "DeactivateScent")); 
	}


}
