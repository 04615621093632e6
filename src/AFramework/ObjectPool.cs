using System.Collections.Generic;
using UnityEngine;

namespace AFramework
{
    /// <summary>
    /// One pool per prefab: inactive instances wait in the pool and are handed out activated; when
    /// none is left a new one is made.
    /// </summary>
    public class ObjectPool
    {
        /// <summary>
        /// One pool per prefab, shared by every CachePool and GetPool call on it.
        /// </summary>
        static readonly Dictionary<PooledObject, ObjectPool> Pools = new Dictionary<PooledObject, ObjectPool>();

        public PooledObject Prefab;
        readonly List<PooledObject> _free = new List<PooledObject>();

        ObjectPool(PooledObject prefab)
        {
            Prefab = prefab;
        }

        /// <summary>
        /// Makes (or tops up) the prefab's pool with n inactive instances and sets the prefab's Pool.
        /// </summary>
        public static ObjectPool CachePool(PooledObject prefab, int n)
        {
            ObjectPool pool;
            if (!Pools.TryGetValue(prefab, out pool))
            {
                pool = new ObjectPool(prefab);
                Pools[prefab] = pool;
            }
            prefab.Pool = pool;
            // With n = 0 nothing is made; GetPool relies on this to create an empty pool.
            for (int i = 0; i < n; i++)
            {
                PooledObject obj = pool.CreateObject();
                obj.gameObject.SetActive(false);
                pool._free.Add(obj);
            }
            return pool;
        }

        public static ObjectPool GetPool(PooledObject prefab)
        {
            ObjectPool pool;
            if (Pools.TryGetValue(prefab, out pool))
            {
                return pool;
            }
            return CachePool(prefab, 0);
        }

        public PooledObject GetObject()
        {
            // A destroyed instance compares equal to null under Unity's ==. Such entries are
            // dropped, not handed out.
            while (_free.Count > 0)
            {
                PooledObject obj = _free[_free.Count - 1];
                _free.RemoveAt(_free.Count - 1);
                if (obj != null)
                {
                    obj.gameObject.SetActive(true);
                    return obj;
                }
            }
            PooledObject created = CreateObject();
            created.gameObject.SetActive(true);
            return created;
        }

        public void ReturnObject(PooledObject obj)
        {
            obj.gameObject.SetActive(false);
            // The object is detached to the scene root, so destroying its former parent does not
            // destroy it too.
            obj.transform.SetParent(null);
            // A second return of the same object is ignored, so it is never handed out twice.
            if (!_free.Contains(obj))
            {
                _free.Add(obj);
            }
        }

        PooledObject CreateObject()
        {
            PooledObject obj = Object.Instantiate(Prefab);
            obj.Pool = this;
            return obj;
        }
    }
}
