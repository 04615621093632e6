namespace AFramework
{
    /// <summary>
    /// Singleton for a menu. A hidden menu cannot be found in the scene, so the menu records itself
    /// when it first wakes and the instance stays reachable while the menu is hidden.
    /// </summary>
    public class SingletonUI<T> : SingletonMono<T> where T : SingletonUI<T>
    {
        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = (T)this;
            }
        }
    }
}
