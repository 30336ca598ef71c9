/*
 * Builds the obstacle pools in the index layout that ObstacleManager relies on. Init creates one
 * shuffled pool per single obstacle type from its prefab variants, cycling the variants to fill
 * objectCountPerPool. ExtendPool then appends one pool per group type. Each group variant is
 * assembled as a temporary parent with three children, cloned into the pool, and the temporary
 * parent is destroyed. Init must run before ExtendPool.
 */
using UnityEngine;

public class ObstaclePoolManager : MonoBehaviour {

    public string poolName = "Pool ";
    private ObjectPool[] pools;
    public void Init(ObstacleSingle[] prefabArray, int objectCountPerPool)
	{
		int len = prefabArray.Length;
		pools = new ObjectPool[len];
		for (int i = 0; i < len; i ++) 
		{
            GameObject[] prefabs = prefabArray[i].prefabs;
            foreach (GameObject obj in prefabs)
                obj.layer = ObstacleManager.layer;
            ObjectPool pool = InstantiatePoolObject(i);
            pool.Init(prefabs, objectCountPerPool, true);
            pool.repoolActiveObjects = false;
            pool.name = i + "-" + prefabArray[i].name;
            pools[i] = pool;
		}

	}
    public void ExtendPool(ObstacleGroup[] groupprefabArray, int objectCountPerPool)
    {
        int extendlen = groupprefabArray.Length;
        int len = pools.Length;
        System.Array.Resize(ref pools, pools.Length + extendlen);
        for (int i = 0; i < extendlen; i++)
        {
            ObjectPool pool = InstantiatePoolObject(len);
            pool.repoolActiveObjects = false;
            // Group pools are named by pool index and difficulty, and single pools by index and
            // type name.
            pool.name = len + "-" + groupprefabArray[i].difficulty;
            ObstacleArray[] prefabgroup = groupprefabArray[i].prefabgroup;
            GameObject[] temp = new GameObject[prefabgroup.Length];
            for (int j = 0; j < prefabgroup.Length; j++)
            {
                GameObject tempparent = new GameObject(prefabgroup[j].groupname);
                #region FILLNULLSLOTS
                // An empty slot is filled with a blank GameObject, so each group copy always has
                // three children in slot order and the lane-indexed GetChild lookups find a child.
                if (prefabgroup[j].prefabs[0] == null)
                    prefabgroup[j].prefabs[0] = new GameObject();
                if (prefabgroup[j].prefabs[1] == null)
                    prefabgroup[j].prefabs[1] = new GameObject();
                if (prefabgroup[j].prefabs[2] == null)
                    prefabgroup[j].prefabs[2] = new GameObject();
                #endregion
                ((GameObject)Instantiate(prefabgroup[j].prefabs[0])).transform.parent = tempparent.transform;
                ((GameObject)Instantiate(prefabgroup[j].prefabs[1])).transform.parent = tempparent.transform;
                ((GameObject)Instantiate(prefabgroup[j].prefabs[2])).transform.parent = tempparent.transform;
                temp[j] = tempparent;
            }
            // The pool cycles through this group type's variants and shuffles them.
            pool.Init(temp, objectCountPerPool, true);
            foreach (GameObject childobj in temp)
            {
                // Only the temporary templates are destroyed; the pool keeps its own clones.
                Destroy(childobj);
            }
            temp = null;
            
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
