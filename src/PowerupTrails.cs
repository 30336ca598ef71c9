/*
 * Shows at most one of four trail objects at a time and moves this object onto the target
 * transform each frame. Start hides all four trails. StartTrail hides the current trail, then
 * shows the one for the given code.
 */
using UnityEngine;

public class PowerupTrails : MonoBehaviour 
{
	public GameObject shieldTrail;
	public GameObject moonpathTrail;
	public GameObject supersenseTrail;
	public GameObject multiplierTrail;

	[HideInInspector]
	public GameObject currentTrail;

	[HideInInspector]
	public Transform target;

	void Start()
	{
		shieldTrail.SetActive(false);
		moonpathTrail.SetActive(false);
		supersenseTrail.SetActive(false);
		multiplierTrail.SetActive(false);
	}

	public void StartTrail(int type)
	{
		StopTrail();

		// Codes are 0 shield, 1 moonpath, 2 multiplier and 3 supersense. Any other value shows
		// nothing, yet currentTrail still points at the previous, already hidden trail.
		switch(type)
		{
			case 0: // Shield
				shieldTrail.SetActive(true);
				currentTrail = shieldTrail;
			break;	
			case 1: // Autorun
				moonpathTrail.SetActive(true);
				currentTrail = moonpathTrail;
			break;	
			case 2: // Multiplier
				multiplierTrail.SetActive(true);
				currentTrail = multiplierTrail;
			break;
			case 3: // Supersense
				supersenseTrail.SetActive(true);
				currentTrail = supersenseTrail;
			break;
		}
	}

	void Update()
	{
		if (target == null)
			return;

		gameObject.transform.position = target.position;
	}

	public void StopTrail()
	{
		// currentTrail is never cleared, so calling this again only hides the same object again.
		if (currentTrail == null)
			return;
	
		currentTrail.SetActive(false);
	}
}
