/*
 * Wraps PathologicalGames PoolManager so callers spawn and despawn by prefab transform or name
 * without naming a pool. Every call goes to the pool named by POOL_KEY, except the generic
 * name-based Spawn, which can take another pool key.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;

using UnityEngine.UI;
using PathologicalGames;
using DG.Tweening;

public static class PoolUtils
{
    /// <summary>
    /// Public and writable, so changing it redirects every later call in this class.
    /// </summary>
    public static string POOL_KEY = "Pools";
    /// <summary>
    /// Spawns the prefab and returns the requested component from the spawned instance.
    /// </summary>
    public static T Spawn<T>(Transform transform, Vector3 position, Quaternion rotation) where T : Component
    {
        return PoolManager.Pools[POOL_KEY].Spawn(transform, position, rotation).GetComponent<T>();
    }

    /// <summary>
    /// A null poolkey falls back to POOL_KEY.
    /// </summary>
    public static T Spawn<T>(string prefapName, Vector3 position, Quaternion rotation, string poolkey = null) where T : Component
    {
        if (poolkey != null)
        {
            return PoolManager.Pools[poolkey].Spawn(prefapName, position, rotation).GetComponent<T>();
        }
        else
        {
            return PoolManager.Pools[POOL_KEY].Spawn(prefapName, position, rotation).GetComponent<T>();
        }
    }
    public static Transform Spawn(string prefapName, Vector3 position, Quaternion rotation)
    {
        return PoolManager.Pools[POOL_KEY].Spawn(prefapName, position, rotation);
    }
    public static Transform Spawn(Transform transform, Vector3 position, Quaternion rotation)
    {
        return PoolManager.Pools[POOL_KEY].Spawn(transform, position, rotation);
    }
    public static void Despawn(Transform transform, bool resetParent = false)
    {
        // Inactive objects are skipped, so despawning an already despawned (inactive) instance
        // does nothing.
        if (transform.gameObject.activeSelf)
        {
            if (resetParent)
            {
                // Optionally re-parents to the pool's own transform first, so the instance is not
                // left under a parent that may be destroyed.
                transform.parent = PoolManager.Pools[POOL_KEY].transform;
            }
            PoolManager.Pools[POOL_KEY].Despawn(transform);
        }
    }
    public static void Despawn(Transform transform, float time)
    {
        // Delayed despawn after the given time; the same active check applies.
        if (transform.gameObject.activeSelf)
            PoolManager.Pools[POOL_KEY].Despawn(transform, time);
    }
    public static void AddToPool(PrefabPool prefabPool)
    {
        PoolManager.Pools[POOL_KEY].CreatePrefabPool(prefabPool);
    }
}
