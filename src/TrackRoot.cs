/*
 * Runs in edit mode too, snapping x to twice the lane index: 0 for left, 2 for middle and 4 for
 * right.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TrackRoot : MonoBehaviour
{
	public Lane.LaneType lanePosition;

	void Update()
	{
		if (gameObject.transform.position.x != (int)lanePosition)
		{
			gameObject.transform.position = new Vector3((int)lanePosition * 2, gameObject.transform.position.y, gameObject.transform.position.z);
		}
	}
}
