using System.Collections.Generic;
using UnityEngine;

namespace ObjectPool
{
    /// <summary>
    /// Keeps recycled copies of each prefab for its next Spawn.
    /// </summary>
    public static class Pool
    {
        static Dictionary<GameObject, List<GameObject>> _free = new Dictionary<GameObject, List<GameObject>>();
        static Dictionary<GameObject, GameObject> _prefabOf = new Dictionary<GameObject, GameObject>();

        /// <summary>
        /// A recycled copy of the prefab when one is free, else a new one; placed and active.
        /// </summary>
        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            List<GameObject> free;
            if (_free.TryGetValue(prefab, out free))
            {
                // Copies that went with an unloaded scene are dropped.
                free.RemoveAll(obj => obj == null);
                if (free.Count > 0)
                {
                    GameObject obj = free[free.Count - 1];
                    free.RemoveAt(free.Count - 1);
                    obj.transform.position = position;
                    obj.SetActive(true);
                    return obj;
                }
            }
            GameObject copy = Object.Instantiate(prefab, position, rotation);
            _prefabOf[copy] = prefab;
            return copy;
        }

        /// <summary>
        /// Deactivates a spawned copy and keeps it; an object that no pool spawned is destroyed.
        /// </summary>
        public static void Recycle(GameObject obj)
        {
            GameObject prefab;
            if (!_prefabOf.TryGetValue(obj, out prefab))
            {
                Object.Destroy(obj);
                return;
            }
            if (!_free.ContainsKey(prefab))
            {
                _free[prefab] = new List<GameObject>();
            }
            if (!_free[prefab].Contains(obj))
            {
                obj.SetActive(false);
                _free[prefab].Add(obj);
            }
        }
    }
}

public static class ObjectPoolExtensions
{
    public static GameObject Spawn(this GameObject prefab)
    {
        return ObjectPool.Pool.Spawn(prefab, prefab.transform.position, Quaternion.identity);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return ObjectPool.Pool.Spawn(prefab, position, rotation);
    }

    public static void Recycle(this GameObject obj)
    {
        ObjectPool.Pool.Recycle(obj);
    }
}
