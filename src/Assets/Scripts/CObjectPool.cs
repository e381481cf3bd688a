/*
 * Keeps deactivated instances per prefab for reuse. GetObject hands back the most recently pooled
 * instance of a prefab, or instantiates one and records which prefab it came from; the name
 * overload first looks the prefab up in the serialized list. PoolObject deactivates an instance
 * and files it under that recorded prefab. _current is set in Awake, so callers reach the pool
 * through it only after that.
 */
using System.Collections.Generic;
using UnityEngine;

public class CObjectPool : MonoBehaviour
{
    public static CObjectPool _current;

    //이름으로 찾는 프리팹 (BlockType 이름 등)
    [SerializeField]
    private List<GameObject> poolPrefabs = new List<GameObject>();

    private Dictionary<GameObject, List<GameObject>> pool = new Dictionary<GameObject, List<GameObject>>();
    private Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

    void Awake()
    {
        _current = this;
    }

    public GameObject GetObject(GameObject prefab)
    {
        List<GameObject> list;
        if (pool.TryGetValue(prefab, out list) && list.Count > 0)
        {
            GameObject reuse = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            reuse.SetActive(true);
            return reuse;
        }
        GameObject go = Instantiate(prefab);
        prefabOf.Add(go, prefab);
        go.SetActive(true);
        return go;
    }

    public GameObject GetObject(string name)
    {
        for (int i = 0; i < poolPrefabs.Count; i++)
        {
            if (poolPrefabs[i].name == name)
            {
                return GetObject(poolPrefabs[i]);
            }
        }
        return null;
    }

    public void PoolObject(GameObject go)
    {
        go.SetActive(false);
        GameObject prefab;
        // An object this pool didn't instantiate is only deactivated, never reused.
        if (prefabOf.TryGetValue(go, out prefab))
        {
            if (!pool.ContainsKey(prefab))
            {
                pool.Add(prefab, new List<GameObject>());
            }
            if (!pool[prefab].Contains(go))
            {
                pool[prefab].Add(go);
            }
        }
    }
}
