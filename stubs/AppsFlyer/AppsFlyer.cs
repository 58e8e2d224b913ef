// Stand-in for the AppsFlyer SDK's AppsFlyer class: logs each call it is given.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
        Debug.Log("[AppsFlyer] setAppsFlyerKey " + key);
    }

    public static void setAppID(string appId)
    {
        Debug.Log("[AppsFlyer] setAppID " + appId);
    }

    public static void init(string devKey, string callbackObject)
    {
        Debug.Log("[AppsFlyer] init " + devKey + " " + callbackObject);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("[AppsFlyer] trackRichEvent " + eventName + " " + string.Join(" ", eventValues.Select(e => e.Key + "=" + e.Value)));
    }

    public static string getAppsFlyerId()
    {
        Debug.Log("[AppsFlyer] getAppsFlyerId");
        // A fixed id here, where the SDK answers the AppsFlyer id it keeps for this install.
        return "local-appsflyer-id";
    }
}
