using System.Collections.Generic;

namespace RalraLia.Analytics
{
    /// <summary>
    /// An analytics backend; TrackingManager sends every event to each one it holds.
    /// </summary>
    public interface IAnalytic
    {
        void Init();

        void ApplicationOnPause(bool Paused);

        void TrackEvent(string eventName);

        void TrackEvent(string eventName, Dictionary<string, object> parameters);
    }
}
