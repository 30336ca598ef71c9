using System;
using System.Linq;
using UnityEngine;

public class TrackPoolManager : MonoBehaviour
{
	public string poolNameTrack = "TrackPool ";

	private ObjectPool[] trackpools;

	public int trackpoolsLength;

	/// <summary>
	/// Prefabs are sorted by their TrackRoot lane and split into one pool per run of equal lanes,
	/// each pool at its lane's index.
	/// </summary>
	public void InitPool(GameObject[] prefabArray, int objectCountPerPool)
	{
		GameObject[] array = Array.ConvertAll(prefabArray, (GameObject go) => go.gameObject);
		// A single prefab needs no sort, but it still needs a TrackRoot because the grouping loop
		// reads it.
		if (array.Length > 1)
		{
			array = (from vec in array
			orderby vec.gameObject.GetComponent<TrackRoot>().lanePosition
			select vec).ToArray();
		}
		// Sized by the enum count, so there can be at most three lane groups; a fourth distinct
		// lane would overrun the array.
		trackpools = new ObjectPool[Enum.GetNames(typeof(Lane.LaneType)).Length];
		// The first prefab always starts a group, whatever its lane.
		Lane.LaneType lanePosition = Lane.LaneType.right;
		System.Collections.Generic.List<System.Collections.Generic.List<GameObject>> list = new System.Collections.Generic.List<System.Collections.Generic.List<GameObject>>();
		System.Collections.Generic.List<GameObject> list2 = null;
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = array[i];
			TrackRoot component = gameObject.GetComponent<TrackRoot>();
			if (list2 == null || component.lanePosition != lanePosition)
			{
				list2 = new System.Collections.Generic.List<GameObject>();
				list.Add(list2);
			}
			list2.Add(gameObject);
			lanePosition = component.lanePosition;
		}
		int num = 0;
		foreach (System.Collections.Generic.List<GameObject> item in list)
		{
			num = (int)item[0].GetComponent<TrackRoot>().lanePosition;
			ObjectPool objectPool = InstantiatePoolObject(num, poolNameTrack);
			objectPool.Init(item.ToArray(), objectCountPerPool, false);
			trackpools[num] = objectPool;
			num++;
		}
		// This is always the enum count, not the number of pools filled; slots for lanes with no
		// prefabs stay null.
		trackpoolsLength = trackpools.Length;
	}

	private ObjectPool InstantiatePoolObject(int index, string name)
	{
		return new GameObject
		{
			name = name + index,
			transform = 
			{
				parent = base.transform
			}
		}.AddComponent<ObjectPool>();
	}

	/// <summary>
	/// The lane number indexes the pools directly, so it must name a lane that had prefabs.
	/// </summary>
	public GameObject PoolTrackByLane(int lanenumber)
	{
		return trackpools[lanenumber].GetObject();
	}

	/// <summary>
	/// A lane with no prefabs leaves a null entry, which is skipped.
	/// </summary>
	public void ResetAllPools()
	{
		ObjectPool[] array = trackpools;
		foreach (ObjectPool objectPool in array)
		{
			if (objectPool != null)
				objectPool.Reset();
		}
	}
}
