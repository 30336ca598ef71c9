/*
 * Keeps this object at the follow transform's position plus a fixed offset every frame. The Layers
 * enum holds bit masks for layers 28 to 31.
 */
using UnityEngine;

public class ProjectorShadow : MonoBehaviour
{
	public enum Layers
	{
		None = 0,
		Wolf = 1 << 30,
		Track = 1 << 28,
		Collidables = 1 << 29,
		Obstacles = 1 << 31
	}

	public Transform followTransform;
	public Vector3 offset;

	void Awake()
	{
	}

	void Update()
	{
		if(followTransform != null)
		{
			gameObject.transform.position = followTransform.position + offset;
		}
	}
}
