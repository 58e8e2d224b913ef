// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api: MobileAds, RewardedAd, AdRequest, Reward and event args): a rewarded ad loads and, when shown, opens, earns its reward and closes; events arrive at the next frame. STUB_ADS_FAIL=admob or all (read at each load and show) makes AdMob have no ad.
using System;
using CI.HttpClient.Core;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Debug.Log("[AdMob] Initialize " + appId);
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdErrorEventArgs : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    // Named by the vendored GoogleMobileAds.Common.IAdLoaderClient.
    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    public class RewardedAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdErrorEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<AdErrorEventArgs> OnAdFailedToShow;
        public event EventHandler<Reward> OnUserEarnedReward;
        public event EventHandler<EventArgs> OnAdClosed;

        readonly string adUnitId;
        bool loaded;

        public RewardedAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        static bool NoAd()
        {
            string fail = Environment.GetEnvironmentVariable("STUB_ADS_FAIL");
            return fail == "admob" || fail == "all";
        }

        /// <summary>
        /// No request is made: whether the ad loads depends only on STUB_ADS_FAIL, and the result
        /// arrives next frame, whereas the SDK loads the ad over the network.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            bool noAd = NoAd();
            Debug.Log("[AdMob] LoadAd " + adUnitId + (noAd ? ": no fill" : ": loaded"));
            MainThreadDispatcher.NextFrame(() =>
            {
                loaded = !noAd;
                if (noAd)
                {
                    OnAdFailedToLoad?.Invoke(this, new AdErrorEventArgs());
                }
                else
                {
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            bool noAd = !loaded || NoAd();
            Debug.Log("[AdMob] Show " + adUnitId + (noAd ? ": failed to show" : ": opened, reward earned, closed"));
            loaded = false;
            // Opening, reward and closing all fire in one frame with no user action, whereas the
            // SDK's ad stays open until the user closes it.
            MainThreadDispatcher.NextFrame(() =>
            {
                if (noAd)
                {
                    OnAdFailedToShow?.Invoke(this, new AdErrorEventArgs());
                    return;
                }
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnUserEarnedReward?.Invoke(this, new Reward());
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
