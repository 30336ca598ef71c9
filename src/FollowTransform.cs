using UnityEngine;

/// <summary>
/// Keeps this object at the target's position each frame.
/// </summary>
public class FollowTransform : MonoBehaviour {

	public Transform target;

	void LateUpdate () {
		if (target != null) {
			transform.position = target.position;
		}
	}
}
