using System.Collections.Generic;
using UnityEngine;

// Hands out scene objects by Resources path, reusing the ones PoolObject.Push put back.
public class PoolController
{
    public static PoolController Instance { get; } = new PoolController();

    Dictionary<string, ObjectPool> pools = new Dictionary<string, ObjectPool>();

    public void Initialize()
    {
        pools = new Dictionary<string, ObjectPool>();
    }

    // Destroys the objects lying in the pools; objects still handed out are left to their users.
    public void DestroyPools()
    {
        foreach (var pool in pools.Values)
            foreach (var go in pool.Objects)
                if (go != null) Object.Destroy(go);
        pools.Clear();
    }

    public GameObject GetObject(string resourcePath)
    {
        if (!pools.TryGetValue(resourcePath, out var pool))
            pools[resourcePath] = pool = new ObjectPool();

        GameObject go = null;
        // A pushed object destroyed with its parent since is skipped.
        while (go == null && pool.Objects.Count > 0)
            go = pool.Objects.Pop();
        if (go == null)
        {
            var prefab = Resources.Load(resourcePath, typeof(GameObject));
            if (prefab == null) return null;
            go = (GameObject)Object.Instantiate(prefab);
        }

        var poolObject = go.GetComponent<PoolObject>();
        if (poolObject == null) poolObject = go.AddComponent<PoolObject>();
        poolObject.Pool = pool;
        poolObject.Pushed = false;
        go.SetActive(true);
        return go;
    }
}
