/*
 * Places a glass wall at the saved best distance in z, with x at 2 and z at -10 when nothing is
 * saved. Touching it smashes it once and plays a sound.
 */
using UnityEngine;

public class TriggerGlasswall : MonoBehaviour 
{
	public Animation anim;
	
	string playerprefName = "game_bestDistance";
	float bestDistance = -10.0f;
	// Use this for initialization
	void Awake () 
	{
		bestDistance = PlayerPrefs.GetFloat(playerprefName, -10.0f);

		gameObject.transform.position = new Vector3(2.0f, 0.0f, bestDistance);
	}
	
	void OnTriggerEnter(Collider col)
	{
		collider.enabled = false;
		if(anim != null)
		anim.Play("smash");

		if(GameManager.Instance.audiomanager != null)
			GameManager.Instance.audiomanager.playPB();
	}

	public void SaveBestDistance(float currentPosition)
	{
		// bestDistance keeps its Awake value, so later calls in the same session compare against
		// that value, not the last one saved.
		if (bestDistance < currentPosition)
		{
			PlayerPrefs.SetFloat(playerprefName, currentPosition);
		}
	}
}
