namespace AFramework
{
    /// <summary>
    /// Plain class singleton, made the first time I is read.
    /// </summary>
    public class Singleton<T> where T : new()
    {
        static T _instance;

        public static T I
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
                return _instance;
            }
        }
    }
}
