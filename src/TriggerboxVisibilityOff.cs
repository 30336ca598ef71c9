/*
 * Removes the renderer and mesh filter on Awake, which hides the trigger box while leaving its
 * collider in place.
 */
using UnityEngine;

public class TriggerboxVisibilityOff : MonoBehaviour
{
	void Awake()
	{
		Destroy(renderer);
		Destroy(GetComponent<MeshFilter>());
	}
}
