/*
 * Starts AppsFlyer tracking with the dev key and app ID, naming AppsFlyerTrackerCallbacks as the
 * callback receiver, then sends one rich event with a single parameter. TestAppsflyer writes the
 * AppsFlyer ID to the log and to the game's debug text.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyerAnalytics : MonoBehaviour
{
  public void Init()
  {
    AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
    AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
    AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");

    Dictionary<string, string> eventValue = new Dictionary<string, string>();
    eventValue.Add("af_dummy", "1");
    AppsFlyer.trackRichEvent("af_initialized_8_2", eventValue);
  }

  public void TestAppsflyer()
  {
    Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! " + AppsFlyer.getAppsFlyerId());
    GameController.instance.debugText.gameObject.SetActive(true);
    GameController.instance.debugText.text = "AppsFlyer.getAppsFlyerId() =  " + AppsFlyer.getAppsFlyerId();
  }
}
