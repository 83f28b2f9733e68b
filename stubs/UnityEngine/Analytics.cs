// Stand-in for the Unity Analytics service (UnityEngine.Analytics): it is not rebuilt; the events
// sent to it are kept in a list that the host can read.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static List<(string name, IDictionary<string, object> data)> SentEvents { get; } = new List<(string, IDictionary<string, object>)>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            SentEvents.Add((customEventName, eventData));
            Debug.Log($"analytics: {customEventName}");
            return AnalyticsResult.Ok;
        }
    }
}
