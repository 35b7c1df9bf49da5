// Stand-in for the GameAnalytics SDK (GA, GA_Settings): design and error events go to the log.
using UnityEngine;

public static class GA
{
    public static readonly GA_API API = new GA_API();
}

public class GA_API
{
    public readonly GA_Design Design = new GA_Design();
    public readonly GA_Error Error = new GA_Error();
}

public class GA_Design
{
    public void NewEvent(string eventName)
    {
        Debug.Log("GA event: " + eventName);
    }

    public void NewEvent(string eventName, float eventValue)
    {
        Debug.Log("GA event: " + eventName + " = " + eventValue);
    }
}

public class GA_Error
{
    public enum SeverityType { error, info }

    public void NewEvent(SeverityType severity, string message)
    {
        Debug.Log("GA event: error (" + severity + "): " + message);
    }
}

/// The GameAnalytics settings asset (Resources/GameAnalytics/GA_Settings): switches for the ad
/// networks it tracks.
public class GA_Settings : Object
{
    public bool IAD_enabled = true;
    public bool CB_enabled = true;
}
