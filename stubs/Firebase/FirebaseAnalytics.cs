// Stand-in for the Firebase SDK's Firebase.Analytics.FirebaseAnalytics: logs each event it is given.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        /// <summary>
        /// Only logs the event; the real SDK records it for Analytics.
        /// </summary>
        public static void LogEvent(string name)
        {
            Debug.Log("[Firebase] LogEvent " + name);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Debug.Log("[Firebase] LogEvent " + name + " " + parameterName + "=" + parameterValue);
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            Debug.Log("[Firebase] LogEvent " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}
