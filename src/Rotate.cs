using UnityEngine;

//Questa classe, agganciata a un gameobject ne consente la rotazione nello spazio
public class Rotate : MonoBehaviour {

	public Vector3		direction = Vector3.zero;		//la direzione di rotazione e la velocità
	public RelativeTo	relativeTo = RelativeTo.World;
	
	// Update is called once per frame
	void Update () {
		
		// direction is in degrees per second per axis. The cast relies on World and Self being in
		// the same order as Space.
		transform.Rotate( direction * Time.deltaTime, (Space)relativeTo );
	}
	
	public enum RelativeTo {World, Self}
}
