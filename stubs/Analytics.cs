// Stand-in for the Google Universal Analytics plug-in, an analytics service that is not
// rebuilt here: each event is written to the log.
using UnityEngine;

public class Analytics
{
    public static GoogleUniversalAnalytics gua = new GoogleUniversalAnalytics();
}

public class GoogleUniversalAnalytics
{
    public void sendEventHit(string eventCategory, string eventAction, string eventLabel, int eventValue)
    {
        Debug.Log("Analytics event: " + eventCategory + " | " + eventAction + " | " + eventLabel + " | " + eventValue);
    }
}
