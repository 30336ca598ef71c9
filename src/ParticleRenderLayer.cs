using UnityEngine;

/// <summary>
/// Puts this object's particle renderer on the configured sorting layer and order.
/// </summary>
public class ParticleRenderLayer : MonoBehaviour {
	
	public string layerName;
	public int layerOrder;
	

	void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
		// Set in Start, so the object needs a particle system when it starts.
		particleSystem.renderer.sortingLayerName = layerName;
		particleSystem.renderer.sortingOrder = layerOrder;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
