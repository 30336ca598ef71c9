/*
 * Invisible trigger that ends the level for any Player found on the root of the entering collider.
 */
using UnityEngine;

public class TriggerLevelEnd : TriggerboxVisibilityOff
{
	void OnTriggerEnter(Collider col)
	{
		Player player = col.transform.root.GetComponent<Player>();
		if (player != null)
		{
			player.TriggerPlayerEnd();
		}
	}
}
