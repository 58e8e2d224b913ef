// Stand-in for Unity Ads' UnityEngine.Monetization API: the rewarded placement shows and finishes at the next frame; STUB_ADS_FAIL=all (read at each show) makes it fail.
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
            ShowResult result = Environment.GetEnvironmentVariable("STUB_ADS_FAIL") == "all" ? ShowResult.Failed : ShowResult.Finished;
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

        // Always hands back the placement (never null), so a show without an ad reports Failed.
        public static PlacementContent GetPlacementContent(string placementId)
        {
            return new ShowAdPlacementContent { placementId = placementId };
        }
    }
}
