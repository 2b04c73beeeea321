// Stand-in for GameAnalytics' GA.API.Design: an event goes to the log; no connection is opened.
using UnityEngine;

public static class GA
{
    public static class API
    {
        public static class Design
        {
            public static void NewEvent(string eventName) => Debug.Log("GA design event: " + eventName);
        }
    }
}
