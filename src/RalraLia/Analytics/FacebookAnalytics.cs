/*
 * An IAnalytic backed by the Facebook SDK. Init and resuming from pause both activate the app,
 * first initialising the SDK with ActivateApp as its completion callback when needed. Events are
 * passed to FB.LogAppEvent.
 */
using Facebook.Unity;
using System.Collections.Generic;


namespace RalraLia.Analytics
{
    public class FacebookAnalytics : IAnalytic
    {
        public void ApplicationOnPause(bool Paused)
        {
            // Acts only on resume; pausing does nothing.
            if (!Paused)
            {
                if (FB.IsInitialized)
                {
                    FB.ActivateApp();
                }
                else
                {
                    FB.Init(() => { FB.ActivateApp(); }, null, null);
                }
            }
        }

		public void Init()
		{
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                FB.Init(() => { FB.ActivateApp(); }, null, null);
            }
        }

        public void TrackEvent(string eventName)
        {
            FB.LogAppEvent(eventName);
        }

        public void TrackEvent(string eventName, Dictionary<string, object> parameters)
        {
            // The null second argument means no numeric value is logged with the event.
            FB.LogAppEvent(eventName, null, parameters);
        }
    }
}
