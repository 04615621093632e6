// Stand-in for the Facebook SDK's app events (Facebook.Unity.FB): there is no backend, so init,
// activate and each event log one line.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Marks the SDK initialized and calls onInitComplete before returning, whereas the real
        /// SDK finishes initializing asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            Debug.Log("Facebook: initialized");
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("Facebook: app activated");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            var parts = new List<string> { "Facebook: event " + logEvent };
            if (valueToSum.HasValue)
            {
                parts.Add("valueToSum=" + valueToSum.Value);
            }
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> pair in parameters)
                {
                    parts.Add(pair.Key + "=" + pair.Value);
                }
            }
            Debug.Log(string.Join(" ", parts));
        }
    }
}
