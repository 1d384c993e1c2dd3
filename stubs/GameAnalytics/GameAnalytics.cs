// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): not the package. Sends nothing; logs each
// call through Debug.Log.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Debug.Log("[GameAnalytics] initialized");
        }

        public static void NewDesignEvent(string _EventName)
        {
            Debug.Log("[GameAnalytics] design event: " + _EventName);
        }

        public static void NewDesignEvent(string _EventName, float _EventValue)
        {
            Debug.Log("[GameAnalytics] design event: " + _EventName + " " + _EventValue);
        }
    }
}
