// Stand-in for PoolManager's SpawnPool (PathologicalGames): spawns instances of prefabs, reusing a
// despawned (inactive) instance of the same prefab before making a new one.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        private readonly Dictionary<GameObject, List<Transform>> _instances = new Dictionary<GameObject, List<Transform>>();

        /// <summary>
        /// Spawns under the pool's own transform.
        /// </summary>
        public Transform Spawn(GameObject prefab)
        {
            return Spawn(prefab, transform);
        }

        /// <summary>
        /// The instance starts at the world origin with no rotation, under the given parent, and is
        /// activated last so its OnEnable sees it in place.
        /// </summary>
        public Transform Spawn(GameObject prefab, Transform parent)
        {
            List<Transform> list;
            if (!_instances.TryGetValue(prefab, out list))
            {
                list = new List<Transform>();
                _instances[prefab] = list;
            }
            list.RemoveAll(t => t == null);
            Transform instance = list.Find(t => !t.gameObject.activeSelf);
            if (instance == null)
            {
                instance = Instantiate(prefab, parent).transform;
                list.Add(instance);
            }
            else
            {
                instance.SetParent(parent);
            }
            instance.position = Vector3.zero;
            instance.rotation = Quaternion.identity;
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
        }

        public void DespawnAll()
        {
            // A snapshot, since an OnDisable may spawn while this runs.
            var all = new List<Transform>();
            foreach (List<Transform> list in _instances.Values)
            {
                all.AddRange(list);
            }
            foreach (Transform instance in all)
            {
                if (instance != null && instance.gameObject.activeSelf)
                {
                    Despawn(instance);
                }
            }
        }
    }
}
