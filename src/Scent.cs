/*
 * Scent pickup whose particle size, kept in shared statics, doubles as the multiplier flag. When
 * multipliedParticleSize differs from the original size, a pickup plays the x2 sound and counts as
 * 2 scents instead of 1.
 */
using UnityEngine;

public class Scent : Collectible
{
	[HideInInspector]
	public static float originalParticleSize = -1.0f;
	[HideInInspector]
	public static float multipliedParticleSize = -1.0f;

	public ParticleSystem ps;

	void Awake()
	{
		// -1 marks an unrecorded size, so only the first scent to wake records it. Every Awake
		// resets the multiplied size to the original.
		if (originalParticleSize == -1.0f)
			originalParticleSize = ps.startSize;

		multipliedParticleSize = originalParticleSize;
	}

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
		// Only the particle child moves. OnDisable stops the tween and recentres the child, so the
		// next enable starts on the object itself.
		iTween.MoveBy(ps.gameObject, iTween.Hash("x", -10, "y", -7, "z", -8, "time", 4, "oncomplete", "DeactivateScent")); 

		if(GameManager.Instance.audiomanager != null)
		    if(multipliedParticleSize == originalParticleSize)
			    GameManager.Instance.audiomanager.playCollectionSound();
			else GameManager.Instance.audiomanager.playCollectionSoundx2();

		GameManager.Instance.UpdateScents(multipliedParticleSize == originalParticleSize ? 1 : 2);
	}

	public void OnDisable()
	{
		iTween.Stop(ps.gameObject);
		ps.transform.localPosition = Vector3.zero;
	}

	public override void Update()
	{
		// Outside endless mode, or without a collection manager, scents skip the base check and
		// never deactivate themselves.
		if (GameManagerEndless.Instance == null || GameManagerEndless.Instance.collectionmanager == null)
			return;

		base.Update();
	}
}
