/*
 * Sends each tracking call to every registered IAnalytic backend. Start registers the Facebook
 * backend and initialises it. Until Start runs the list is empty, so earlier events go nowhere.
 * Pause changes are forwarded so the backends can react on resume.
 */
using RalraLia.Analytics;
using System.Collections.Generic;


public class TrackingManager : SingletonMono<TrackingManager>
{
    private List<IAnalytic> Analytics = new List<IAnalytic>();

    #region Life cycle
    // Use this for initialization
    void Start()
    {
        Analytics.Add(new FacebookAnalytics());
        foreach (IAnalytic analytic in Analytics)
        {
            analytic.Init();
        }
    }
    #endregion

    #region Public Methods

    public void TrackEvent(string eventName)
    {
        foreach (IAnalytic analytic in Analytics)
        {
            analytic.TrackEvent(eventName);
        }
    }

    public void TrackEvent(string eventName, Dictionary<string, object> parameters)
    {
        foreach (IAnalytic analytic in Analytics)
        {
            analytic.TrackEvent(eventName, parameters);
        }
    }

    /// <summary>
    /// Wraps one key and string value in a new parameter dictionary and sends it through the
    /// dictionary overload.
    /// </summary>
    public void TrackEvent(string eventName, string Key, string value)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters[Key] = value;

        this.TrackEvent(eventName, parameters);
    }
    #endregion

    void OnApplicationPause(bool pauseStatus)
    {
        foreach (IAnalytic analytic in Analytics)
        {
            analytic.ApplicationOnPause(pauseStatus);
        }
    }
}
