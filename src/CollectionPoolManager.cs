/*
 * Creates one child ObjectPool for each prefab and stores them by prefab order, so a caller
 * fetches an instance by pool index. Init must run before ExtendPool, which appends new pools
 * after the existing ones and so leaves earlier indices unchanged. Every pool has
 * repoolActiveObjects off, so GetObjectPool returns null when that pool's next slot is still
 * active.
 */
using UnityEngine;

public class CollectionPoolManager : MonoBehaviour {
    public string poolName = "Pool ";
    private ObjectPool[] pools;
    public void Init (GameObject[] prefabArray, int objectCountPerPool)
	{
		int len = prefabArray.Length;
		pools = new ObjectPool[len];
		for (int i = 0; i < len; i ++) {
			GameObject prefab = prefabArray [i];
			ObjectPool pool = InstantiatePoolObject(i);
			pool.Init (prefab, objectCountPerPool);
            pool.repoolActiveObjects = false;
			pools [i] = pool;
		}

	}
    public void ExtendPool(GameObject[] prefabArray, int objectCountPerPool)
    {
        int extendlen = prefabArray.Length;
        int len = pools.Length;
        // Resize keeps the existing pools, and new ones fill from the old length; with 3 pools,
        // extending by 2 adds indices 3 and 4, named "Pool 3" and "Pool 4".
        System.Array.Resize(ref pools, pools.Length + extendlen);
        for (int i = 0; i < extendlen; i++)
        {
            GameObject prefab = prefabArray[i];
            ObjectPool pool = InstantiatePoolObject(len);
            pool.Init(prefab, objectCountPerPool);
            pool.repoolActiveObjects = false;
            pools[len] = pool;
            len++;
        }
    }
    public GameObject GetObjectPool(int requestedpool)
	{
		return pools [requestedpool].GetObject ();
	}
	public void ResetAllPools()
	{
		foreach (ObjectPool pool in pools) {
			pool.Reset();
		}
	}
    ObjectPool InstantiatePoolObject(int index)
    {
        GameObject pool = new GameObject() { name = poolName + index, transform = { parent = this.transform} };
        return pool.AddComponent<ObjectPool>();
    }
}
