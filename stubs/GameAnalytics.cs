// Stand-in for the GameAnalytics SDK: each event is printed.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) => Debug.Log("analytics " + eventName);
        public static void NewProgressionEvent(GAProgressionStatus status, string progression01) => Debug.Log("analytics " + status + " " + progression01);
    }
}
