// Stand-in for Unity Ads' UnityEngine.Monetization API: the rewarded placement shows and finishes at the next frame; STUB_ADS_FAIL=all (read at each request) leaves no placement ready.
using System;
using CI.HttpClient.Core;

namespace UnityEngine.Monetization
{
    public enum ShowResult
    {
        Finished,
        Skipped,
        Failed
    }

    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class ShowAdCallbacks
    {
        public ShowAdFinishCallback finishCallback;
    }

    public class PlacementContent
    {
        internal string placementId;
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        public void Show(ShowAdCallbacks showAdCallbacks)
        {
            ShowResult result = ShowResult.Finished;
            Debug.Log("[UnityAds] Show " + placementId + ": " + result);
            MainThreadDispatcher.NextFrame(() =>
            {
                if (showAdCallbacks != null && showAdCallbacks.finishCallback != null)
                {
                    showAdCallbacks.finishCallback(result);
                }
            });
        }
    }

    public static class Monetization
    {
        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("[UnityAds] Initialize " + gameId + " testMode=" + testMode);
        }

        // A placement that is not ready is not handed out (null).
        public static PlacementContent GetPlacementContent(string placementId)
        {
            if (Environment.GetEnvironmentVariable("STUB_ADS_FAIL") == "all")
            {
                Debug.Log("[UnityAds] GetPlacementContent " + placementId + ": not ready");
                return null;
            }
            return new ShowAdPlacementContent { placementId = placementId };
        }
    }
}
