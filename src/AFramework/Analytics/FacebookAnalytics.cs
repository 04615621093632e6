using System.Collections.Generic;
using Facebook.Unity;

namespace AFramework.Analytics
{
    /// <summary>
    /// Sends the events to Facebook app events; the app is activated on init and on each resume.
    /// </summary>
    public class FacebookAnalytics : IAnalytic
    {
        public void Init()
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                // ActivateApp runs from the callback, and only if init took effect.
                FB.Init(OnInitComplete);
            }
        }

        void OnInitComplete()
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
        }

        public void TrackEvent(string eventName)
        {
            FB.LogAppEvent(eventName);
        }

        public void TrackEvent(string eventName, Dictionary<string, object> parameters)
        {
            FB.LogAppEvent(eventName, null, parameters);
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            // Only a resume (pauseStatus false) re-activates; a pause sends nothing.
            if (!pauseStatus && FB.IsInitialized)
            {
                FB.ActivateApp();
            }
        }
    }
}
