using UnityEngine;

namespace AFramework
{
    /// <summary>
    /// One scene component reachable through a static instance, looked up in the scene the first
    /// time it is asked for and again once the cached one is destroyed. Subclasses keep their own
    /// Awake.
    /// </summary>
    public class SingletonMono<T> : MonoBehaviour where T : SingletonMono<T>
    {
        protected static T _instance;

        public static T instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                return _instance;
            }
        }
    }
}
