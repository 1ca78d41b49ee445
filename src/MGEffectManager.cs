using PathologicalGames;
using UnityEngine;

/// <summary>
/// The hit and explosion effects that the game spawns by name from the pool. Init puts the ones
/// that Resources holds (MG/Effects/name) into the scene's pool, once a pool, so they can be
/// spawned even when the scene's pool does not list them.
/// </summary>
public static class MGEffectManager
{
    private static readonly string[] effectNames = new string[]
    {
        "EffBossHit", "EffHitShield", "EffHitBull7", "EffHitBull8", "EffHitBull10", "EffDie", "Explosion", "FxEnemyBombDestroy"
    };

    private static SpawnPool initedPool;

    public static void Init()
    {
        SpawnPool pool;
        if (!PoolManager.Pools.TryGetValue(PoolUtils.POOL_KEY, out pool) || pool == null || pool == initedPool)
        {
            return;
        }
        initedPool = pool;
        foreach (string effectName in effectNames)
        {
            GameObject prefab = Resources.Load<GameObject>("MG/Effects/" + effectName);
            if (prefab != null)
            {
                PoolUtils.AddToPool(new PrefabPool(prefab.transform));
            }
        }
    }
}
