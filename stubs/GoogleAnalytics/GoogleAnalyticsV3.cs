// Stand-in for the Google Analytics plugin's GoogleAnalyticsV3 component: it keeps every hit it is
// given and sends (prints) them only when dryRun is off; hits given on a dry run are dropped.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public bool dryRun;
    public readonly List<string> hits = new List<string>();
    int dispatched;

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        hit("event " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
    }

    public void LogScreen(string title) { hit("screen " + title); }

    public void StartSession() { hit("session start"); }

    public void DispatchHits()
    {
        for (; dispatched < hits.Count; dispatched++)
            if (!dryRun) Debug.Log("Analytics hit sent: " + hits[dispatched]);
    }

    void hit(string text)
    {
        hits.Add(text);
        DispatchHits();
    }
}
