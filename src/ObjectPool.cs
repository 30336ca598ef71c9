/*
 * Keeps a fixed ring of inactive copies made once by either Init, where any later Init call is
 * ignored. GetObject moves the index one slot around the ring and activates that copy. Reset
 * deactivates every copy but leaves the index where it is.
 */
using UnityEngine;
using System.Linq;
public class ObjectPool : MonoBehaviour 
{
	private int initCount; 
    private GameObject[] objects;
    private int index;
    [HideInInspector]
    public bool repoolActiveObjects = true;
	public void Init(GameObject objectToPool, int objectcount)
	{
		if (objects != null) {
			return;
		}
		initCount = objectcount;
		objects = new GameObject[initCount];
		for (int i = 0; i < initCount; i++) 
		{
			objects[i] = (GameObject)Instantiate(objectToPool);
			objects[i].SetActive(false);
			objects[i].transform.parent = this.transform;
		}
	}
    public void Init(GameObject[] objectsToPool, int objectcount, bool randomize = false)
    {
        if (objects != null || objectsToPool.Length < 1)
        {
            return;
        }
        initCount = objectcount;
        objects = new GameObject[initCount];
        for (int i = 0; i < initCount; i++)
        {
            // The index wraps over the source prefabs, so with 3 prefabs and a count of 8 the
            // copies come from prefabs 0,1,2,0,1,2,0,1.
            objects[i] = (GameObject)Instantiate(objectsToPool[i % objectsToPool.Length]);
            objects[i].SetActive(false);
            objects[i].transform.parent = this.transform;
        }
        if (randomize)
        {
            // Sorting by a fresh random Guid per element shuffles the copies.
            objects = objects.OrderBy(a => System.Guid.NewGuid()).ToArray();
        }
    }
    public GameObject GetObject()
	{
		if (objects == null || objects.Length < 1) 
		{
			return null;
		}
        if (!repoolActiveObjects)
        {
            // Only the single next slot is checked; if it is still active, the call returns null
            // and does not search further or move the index.
            int temp =  (index + 1) % initCount;
            if (objects[temp].activeSelf)
            {
                return null;
            }
        }
		// index starts at 0, so the first call returns objects[1]; with a count of 2 the order is
		// 1, 0, 1, and so on.
		index = (index + 1) % initCount;
		
		objects [index].SetActive (true);

		return objects[index];
	}
	public void Reset()
	{
		// Before Init there is nothing to reset.
		if (objects == null)
			return;
		foreach (GameObject obj in objects) {
			if (obj != null)
			{
				obj.SetActive(false);
			}
		}
	}
}
