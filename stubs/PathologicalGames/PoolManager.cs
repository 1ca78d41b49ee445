// Stand-in for PoolManager (PathologicalGames): named spawn pools that hand out copies of the
// prefabs registered with them and take them back deactivated for reuse.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount;
        internal readonly List<Transform> despawned = new List<Transform>();
        public PrefabPool() { }
        public PrefabPool(Transform prefab) { this.prefab = prefab; }
        /// <summary>Readies a pool set up in the inspector (no instances held yet).</summary>
        public void inspectorInstanceConstructor() { despawned.Clear(); }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "Pools";
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();
        readonly Dictionary<Transform, PrefabPool> spawned = new Dictionary<Transform, PrefabPool>();

        void Awake() { PoolManager.Pools[poolName] = this; }
        void OnDestroy() { if (PoolManager.Pools.TryGetValue(poolName, out SpawnPool p) && p == this) PoolManager.Pools.Remove(poolName); }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            prefabPools.Add(prefabPool);
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                Transform t = Instantiate(prefabPool.prefab, transform);
                t.gameObject.SetActive(false);
                prefabPool.despawned.Add(t);
            }
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            PrefabPool pool = prefabPools.FirstOrDefault(p => p.prefab == prefab);
            if (pool == null) { pool = new PrefabPool(prefab); prefabPools.Add(pool); }
            Transform inst = pool.despawned.FirstOrDefault(t => t);
            if (inst != null) pool.despawned.Remove(inst);
            else { inst = Instantiate(prefab, transform); inst.name = prefab.name; }
            inst.position = pos;
            inst.rotation = rot;
            spawned[inst] = pool;
            inst.gameObject.SetActive(true);
            return inst;
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            PrefabPool pool = prefabPools.FirstOrDefault(p => p.prefab.name == prefabName);
            if (pool == null) { Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName); return null; }
            return Spawn(pool.prefab, pos, rot);
        }

        public void Despawn(Transform instance)
        {
            if (!spawned.TryGetValue(instance, out PrefabPool pool)) { Destroy(instance.gameObject); return; }
            spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            pool.despawned.Add(instance);
        }

        public void Despawn(Transform instance, float seconds) { StartCoroutine(DespawnLater(instance, seconds)); }

        IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            if (instance && instance.gameObject.activeSelf) Despawn(instance);
        }
    }
}
