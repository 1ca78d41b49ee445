using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns a boss's minions: one copy of prefab at each spawn point (at the spawner when it has
/// none), beside the boss. The modules of a spawned ship get the boss's health multiplier.
/// </summary>
public class MGSpawner : MonoBehaviour
{
    [HideInInspector]
    public MGBossController owner;
    [HideInInspector]
    public float healthMult = 1f;
    public GameObject prefab;
    public Transform[] spawnPoints = new Transform[0];

    protected readonly List<GameObject> spawned = new List<GameObject>();

    /// <summary>
    /// Called by an animation event of the shot that spawns.
    /// </summary>
    public virtual void Spawn()
    {
        if (prefab == null)
        {
            return;
        }

        Transform parent = owner != null ? owner.transform.parent : transform.parent;

        if (spawnPoints.Length == 0)
        {
            SpawnAt(transform, parent);
        }
        else
        {
            foreach (Transform point in spawnPoints)
            {
                SpawnAt(point, parent);
            }
        }
    }

    void SpawnAt(Transform point, Transform parent)
    {
        GameObject ship = Instantiate(prefab, point.position, point.rotation, parent);

        foreach (MGBaseModule module in ship.GetComponentsInChildren<MGBaseModule>(true))
        {
            module.SetHealthMult(healthMult);
        }

        spawned.Add(ship);
    }

    /// <summary>
    /// How many of the spawned ships are still in play (neither destroyed nor put away).
    /// </summary>
    public int GetAliveShipCount()
    {
        spawned.RemoveAll(ship => ship == null || !ship.activeInHierarchy);
        return spawned.Count;
    }
}
