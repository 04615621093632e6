using UnityEngine;

namespace AFramework
{
    /// <summary>
    /// An object handed out by an ObjectPool. Pool is set by the pool itself (on the prefab and on
    /// each instance it makes), never copied by cloning.
    /// </summary>
    public class PooledObject : MonoBehaviour
    {
        [System.NonSerialized]
        public ObjectPool Pool;

        public void ReturnToPool()
        {
            if (Pool != null)
            {
                Pool.ReturnObject(this);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
