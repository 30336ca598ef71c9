using UnityEngine;

public class UVScrolling : MonoBehaviour {

	public Vector2 scrollSpeed;
	public Material scrollingMaterial;

	// Use this for initialization
	void Start () {
		
		// This destroys only this component, not the GameObject.
		if(scrollingMaterial == null)
			GameObject.Destroy(this);
	}
	
	
	// Update is called once per frame
	void FixedUpdate () {
	
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep. The offset keeps growing
		// and is never wrapped.
		scrollingMaterial.mainTextureOffset = new Vector2(
			scrollingMaterial.mainTextureOffset.x + scrollSpeed.x * Time.deltaTime,
			scrollingMaterial.mainTextureOffset.y + scrollSpeed.y * Time.deltaTime);
	}
}
