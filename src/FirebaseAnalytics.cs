/*
 * Checks Firebase dependencies asynchronously and subscribes OnDynamicLink to incoming dynamic
 * links only if they are available. Each received link is logged, sets isDynamicLinkReceived and
 * sends a share_link_received event through AnalyticsManager.
 */
using UnityEngine;
using Firebase.Analytics;
using Firebase.DynamicLinks;
using System;
using Firebase;

public class FirebaseAnalytics : MonoBehaviour
{
    public bool isDynamicLinkReceived = false;
    public void Init()
	{
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            Firebase.DependencyStatus dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                DynamicLinks.DynamicLinkReceived += OnDynamicLink;
            }
            else
            {
                UnityEngine.Debug.LogError(System.String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                // Firebase Unity SDK is not safe to use here.
            }
        });        
	}

    void OnDynamicLink(object sender, EventArgs args)
    {
        // The handler casts its arguments to ReceivedDynamicLinkEventArgs before reading the link;
        // the flag stays true once set.
        var dynamicLinkEventArgs = args as ReceivedDynamicLinkEventArgs;
        Debug.LogFormat("Received dynamic link {0}",dynamicLinkEventArgs.ReceivedDynamicLink.Url.OriginalString);
        isDynamicLinkReceived = true;
        AnalyticsManager.instance.LogEvent("share_link_received");
    }
}
