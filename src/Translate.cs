/*
 * Moves the object by direction units per second in world or local space; with delayed set, motion
 * waits a random zero to four seconds.
 */
using UnityEngine;

public class Translate : MonoBehaviour {

	public Vector3					direction = Vector3.zero;
	public RelativeTo				relativeTo = RelativeTo.World;
	public bool						delayed = false;
	private bool					isUpdating = true; 
	
	void Start() {
	
		if (delayed) {
			isUpdating = false;
			Invoke("DelayedUpdate", Random.Range(0f, 4f));
		}
	}
	
	void DelayedUpdate() {
		
		isUpdating = true;
	}
	
	void Update() {
		
		if (!isUpdating)
			return;
		
		transform.Translate( direction * Time.deltaTime, (Space)relativeTo ); 	
	}
	
	/// <summary>
	/// Update casts this to UnityEngine.Space, so World then Self must keep Space's order.
	/// </summary>
	public enum RelativeTo {World, Self}
}
