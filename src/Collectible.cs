/*
 * Base for pickups. Enabling re-arms the collider, and about every two seconds of smoothed time
 * the pickup deactivates itself once the player is over 10 units past it in z. DeactivateScent is
 * the iTween completion target that subclasses use.
 */
using UnityEngine;

public class Collectible : MonoBehaviour
{
	const float checkFrequency = 2;		// Position check to ensure collectibles get put away
	float elapsedTime;

	public virtual void OnEnable()
	{
		collider.enabled = true;
	}

	public virtual void Update()
	{
		if (GameManager.Instance == null || GameManager.Instance.player == null)
			return;

		if (elapsedTime >= checkFrequency)
		{
			if (GameManager.Instance.player.transform.position.z > gameObject.transform.position.z + 10.0f)
				gameObject.SetActive(false);

			elapsedTime = 0.0f;
		}
		// The timer grows after the check, so the first check comes about two seconds after the
		// pickup starts updating.
		elapsedTime += Time.smoothDeltaTime;
	}

	public void DeactivateScent()
	{
		gameObject.SetActive(false);
	}
}
