using UnityEngine;

namespace AFramework
{
    /// <summary>
    /// Singleton for a menu. A hidden menu cannot be found in the scene, so the menu records itself
    /// when it first wakes and the instance stays reachable while the menu is hidden.
    /// </summary>
    public class SingletonUI<T> : MonoBehaviour where T : SingletonUI<T>
    {
        static T _instance;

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

        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = (T)this;
            }
        }
    }
}
