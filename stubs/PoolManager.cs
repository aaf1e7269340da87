// Stand-in for PathologicalGames' PoolManager: named pools of spawned and despawned instances.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    /// <summary>The pools of the loaded scenes by name; a pool whose scene is unloaded has left.</summary>
    public class SpawnPoolsDict
    {
        internal readonly List<SpawnPool> all = new List<SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                all.RemoveAll(p => p == null);
                return all.Find(p => p.poolName == poolName) ?? throw new KeyNotFoundException("No pool named " + poolName);
            }
        }
    }

    /// <summary>A component on a scene object; its name and prefabs are set as a scene would.</summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<Transform> prefabs = new List<Transform>();
        private readonly List<Transform> spawned = new List<Transform>();
        private readonly List<Transform> despawned = new List<Transform>();

        private void Awake() { PoolManager.Pools.all.Add(this); }

        public Transform Spawn(string prefabName)
        {
            Transform prefab = prefabs.Find(p => p.name == prefabName);
            if (prefab == null)
            {
                Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName);
                return null;
            }
            Transform instance = despawned.Find(t => t != null && t.name == prefabName);
            if (instance == null)
            {
                instance = Instantiate(prefab.gameObject).transform;
                instance.SetParent(transform, false);
            }
            despawned.Remove(instance);
            spawned.Add(instance);
            instance.gameObject.SetActive(true);
            instance.gameObject.SendMessage("OnSpawned", this);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance)) return;
            despawned.Add(instance);
            instance.gameObject.SetActive(false);
        }

        public void Despawn(Transform instance, float seconds) { StartCoroutine(DespawnLater(instance, seconds)); }

        private IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Despawn(instance);
        }

        public bool IsSpawned(Transform instance) { return spawned.Contains(instance); }
    }
}
